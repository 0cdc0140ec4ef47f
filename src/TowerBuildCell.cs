/*
 * Shows one Tower in the build menu and builds it onto the currently chosen placement. Start fills
 * the fixed name, icon, speed and spell labels from the tower's subclass once; OnEnable refreshes
 * lock state, level, damage and whether the build button or the active cover shows each time the
 * cell appears, reading onPlaceNum or onPlaceNumChallenge by map mode. clickedBuild writes the
 * placement number into the same field for the current mode, links tower and placement, seeds the
 * spell cooldown, swaps to the upgrade menu, plays build effects and advances the tutorial from
 * step 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerBuildCell : MonoBehaviour
{
    [Header("Manually Set")]
    public Tower thisTower;

    [Header("Link These")]
    public GameObject lockedPanel;
    public GameObject unlockedPanel;
    public Text nameText;
    public Text lvlText;
    public Image towerIcon;
    public Text dmgText;
    public Text speedText;
    public Image spellIcon;
    public Text spellText;
    public GameObject buildButton;
    public GameObject activeCover;

    void Start()
    {
        towerIcon.sprite = thisTower.subClass.towerIcon;
        nameText.text = thisTower.subClass.towerName;

        // Exotic towers get no speed label, and OnEnable also leaves their level and damage lines
        // untouched.
        if (!thisTower.subClass.isExoticTower)
        {
            string speedString = "";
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

    void OnEnable()
    {
        if (thisTower.isUnlocked == false)
        {
            lockedPanel.SetActive(true);
            unlockedPanel.SetActive(false);
            // Locked towers show their icon tinted black with the locked panel.
            towerIcon.color = UIManager.colorBlack;
            return;
        }
        lockedPanel.SetActive(false);
        unlockedPanel.SetActive(true);
        towerIcon.color = UIManager.colorWhite;

        if (!thisTower.subClass.isExoticTower)
        {
            lvlText.text = "Lv. " + thisTower.level.ToString("n0");
            // getDmg(true) leaves out timed boosts, so the shown damage does not change with
            // active skills or the ad boost.
            dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>";
        }

        if (UIManager.Instance.isPlayingChallengeMap == false && UIManager.Instance.isLoadingChallengeMap == false)
        {
            //normal map
            if (thisTower.onPlaceNum == 0)
            {
                buildButton.SetActive(true);
                activeCover.SetActive(false);
            }
            else
            {
                buildButton.SetActive(false);
                activeCover.SetActive(true);
            }
        }
        else
        {
            //challenge map
            if (thisTower.onPlaceNumChallenge == 0)
            {
                buildButton.SetActive(true);
                activeCover.SetActive(false);
            }
            else
            {
                buildButton.SetActive(false);
                activeCover.SetActive(true);
            }
        }
    }

    public void clickedCell() {
        if (thisTower.isUnlocked == false)
        {
            return;
        }
        // The info menu stays closed until the tutorial step reaches 99.
        if (DataManager.Instance.onTutNum < 99)
        {
            return;
        }
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    public void clickedBuild()
    {
        // Reads TowerManager.activePlacement, which must already be chosen.
        thisTower.transform.position = TowerManager.Instance.activePlacement.gameObject.transform.position;
        if (UIManager.Instance.isPlayingChallengeMap == false && UIManager.Instance.isLoadingChallengeMap == false)
        {
            thisTower.onPlaceNum = TowerManager.Instance.activePlacement.placeNum;
        }
        else
        {
            thisTower.onPlaceNumChallenge = TowerManager.Instance.activePlacement.placeNum;
        }

        TowerManager.Instance.activePlacement.thisTower = thisTower;
        TowerManager.Instance.activePlacement.updatePlacementObject();
        TowerManager.Instance.activeTower = thisTower;
        TowerManager.Instance.numActiveTowers += 1;
        if (!thisTower.subClass.isExoticTower)
        {
            // A new tower waits a full cooldown before its first spell.
            thisTower.spellCooldownTimer = thisTower.getSpellCooldownTime(false);
        }
        else
        {
            thisTower.spellCooldownTimer = thisTower.getExoticCooldownTime();
        }
        TowerManager.Instance.buildTowerMenu.SetActive(false);
        TowerManager.Instance.upgradeTowerMenu.SetActive(true);

        TowerManager.Instance.updateRangeCircle();
        //tower built VFX
        GameObject towerBuildVFXTemp = GameObject.Instantiate(UIManager.Instance.particlesBuiltTower);
        towerBuildVFXTemp.transform.position = thisTower.transform.position;
        towerBuildVFXTemp.transform.SetParent(UIManager.Instance.combatObjectsParent.transform);
        // The build effect is destroyed after 2 seconds.
        GameObject.Destroy(towerBuildVFXTemp, 2);
        SoundManager.Instance.playSwordDraw();

        // Only step 4 of the tutorial moves on to step 5 here.
        if (DataManager.Instance.onTutNum == 4)
        {
            DataManager.Instance.onTutNum = 5;
            UIManager.Instance.doTutorial();
        }
    }
}
