/*
 * Fills a card cell in a Unity UI from a tournament card and a rarity index from 0 to 4. Other
 * code sets tournCard and cardRarity, then calls updateCell, which copies the icon, border, title,
 * description and bonus, then picks text colors and the rarity label and watermark tint by rarity.
 */
using UnityEngine;

using UnityEngine.UI;

public class NewCardCell : MonoBehaviour {

    [Header("Card Info")]
    public TournCard tournCard;
    public int cardRarity;

    public RectTransform rectTransform;

    [Header("Cell Contents")]
    public Image iconImage;
    public Image borderImage;

    public Text amtText;
    public Text bonusText;
    public Text rarityText;
    public Text titleText;
    public Text descText;
    public Text watermark;

    /// <summary>
    /// Each rarity has its own tint, and all share an alpha of about 0.2, so the watermark stays
    /// faint.
    /// </summary>
    private static Color colorCommon = new Color(0.9098039f, 0.9098039f, 0.9098039f, 0.19607843f);
    private static Color colorUncommon = new Color(0.14117648f, 0.87058824f, 0.4745098f, 0.19607843f);
    private static Color colorRare = new Color(0.42352942f, 0.81960785f, 0.9882353f, 0.19607843f);
    private static Color colorUltra = new Color(0.42352942f, 0.5568628f, 0.8745098f, 0.19607843f);
    private static Color colorLegendary = new Color(0.007843138f, 0.27450982f, 0.6f, 0.19607843f);

    public void updateCell() {

        iconImage.sprite = tournCard.iconImage;
        // cardRarity is used directly as an index into listCardBorders, so it must be in range
        // there.
        borderImage.sprite = CollectionsManager.Instance.listCardBorders[cardRarity];
        amtText.text = "x" + "1";

        float bon = tournCard.bonusAmt;
        if (tournCard.multBonusAmt) {
            // Example: bonusAmt 5 at rarity 2 gives 5 * 3 = 15.
            bon *= (cardRarity) + 1;
        }
        // useDataType is passed to float.ToString as the format, and the prefix and suffix wrap
        // the result.
        bonusText.text = tournCard.usePrefix + bon.ToString(tournCard.useDataType) + tournCard.useSuffix;

        titleText.text = tournCard.title;
        descText.text = tournCard.desc;

        // Rarities 0 to 3 get black text, and any higher value gets white.
        if (cardRarity < 4) {

            amtText.color = Color.black;
            bonusText.color = Color.black;
            rarityText.color = Color.black;


        } else {


            amtText.color = Color.white;
            bonusText.color = Color.white;
            rarityText.color = Color.white;


        }


        // A rarity outside 0 to 4 leaves the rarity label and watermark as they were before.
        if (cardRarity == 0) {

            rarityText.text = "Common";
            watermark.text = "Common";
            watermark.color = colorCommon;

        } else if (cardRarity == 1) {

            rarityText.text = "Uncommon";
            watermark.text = "Uncommon";
            watermark.color = colorUncommon;


        } else if (cardRarity == 2) {

            rarityText.text = "Rare";
            watermark.text = "Rare";
            watermark.color = colorRare;

        } else if (cardRarity == 3) {

            rarityText.text = "Ultra-Rare";
            watermark.text = "Ultra-Rare";
            watermark.color = colorUltra;

        } else if (cardRarity == 4) {

            rarityText.text = "Legendary";
            watermark.text = "Legendary";
            watermark.color = colorLegendary;

        }

    }

}
