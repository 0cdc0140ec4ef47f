/*
 * One cell in a tower list, bound to a Tower assigned in the Inspector. Start fills the parts that
 * never change, namely icon, name, speed and spell, and does so once. OnEnable runs on each
 * activation and shows the locked or unlocked panel and, for normal towers, the current level,
 * damage and tier. Clicking an unlocked cell opens the shared info menu for its tower.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerViewCell : MonoBehaviour
{
    [Header("Manually Set")]
    public Tower thisTower;

    [Header("Link These")]
    public GameObject lockedPanel;
    public GameObject unlockedPanel;
    public Text nameText;
    public Text lvlText;
    public Image towerIcon;
    public Text dmgText,speedText;
    public Image spellIcon;
    public Text spellText;
    public Text tierText;

    void Start()
    {
        towerIcon.sprite = thisTower.subClass.towerIcon;
        nameText.text = thisTower.subClass.towerName;

        // Exotic towers get no speed label and, in OnEnable, no level, damage or tier text. Those
        // fields keep whatever the prefab holds.
        if (!thisTower.subClass.isExoticTower)
        {
            string speedString = string.Empty;
            if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
            {
                speedString = "Very Fast";
            }
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
            {
                speedString = "Fast";
            }
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
            {
                speedString = "Average";
            }
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
            {
                speedString = "Slow";
            }
            else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
            {
                speedString = "Very Slow";
            }
            speedText.text = "Speed: <color=blue>" + speedString + "</color>";
        }
        spellIcon.sprite = thisTower.subClass.activeSprite;
        spellText.text = thisTower.subClass.activeTitle;
    }

    /// <summary>
    /// Unity runs OnEnable before Start on the first activation. This method only touches fields
    /// that Start does not set, so the order does not matter.
    /// </summary>
    void OnEnable()
    {
        if (!thisTower.isUnlocked)
        {
            lockedPanel.SetActive(true);
            unlockedPanel.SetActive(false);
            // A locked tower's icon is tinted black, turning it into a silhouette.
            towerIcon.color = UIManager.colorBlack;
        }
        else
        {
            lockedPanel.SetActive(false);
            unlockedPanel.SetActive(true);
            towerIcon.color = UIManager.colorWhite;

            if (!thisTower.subClass.isExoticTower)
            {
                lvlText.text = "Lv. " + thisTower.level.ToString("n0");
                dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>";
                tierText.text = "Tier " + thisTower.tierLevel;
            }
        }
    }

    /// <summary>
    /// Locked cells ignore clicks. Otherwise the tower is assigned before the info menu is
    /// activated, the same order TowerUpgradeMenu.buttonInfo uses.
    /// </summary>
    public void clickedCell()
    {
        if (!thisTower.isUnlocked)
            return;

        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }
}
