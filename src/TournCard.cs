using UnityEngine;

/// <summary>
/// Data of one tournament card kind, shown by NewCardCell.
/// </summary>
public class TournCard : MonoBehaviour
{
    public Sprite iconImage;
    public float bonusAmt;
    public bool multBonusAmt; //Bonus grows with the card's rarity
    public string usePrefix;
    public string useSuffix;
    public string useDataType; //Number format of the bonus
    public string title;
    public string desc;
}
