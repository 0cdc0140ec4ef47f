/*
 * Shows the upgrade panel for the tower that TowerManager marks as active, in one of two layouts.
 * Normal towers get stats, a level-up offer or a milestone offer, and remove buttons. Exotic
 * towers get spell timers and five passive slots. OnEnable captures the tower and calls
 * updateMenu, which rebuilds every visible field. Update calls updateMenu again whenever gold
 * differs from the amount last recorded, and it ticks the exotic spell timer text every frame. The
 * button handlers spend gold, change the tower's level, cost and bonus fields, bump stats and
 * mission counters, then call updateMenu so the panel matches the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerUpgradeMenu : MonoBehaviour
{
    [Header("Normal Towers")]
    public GameObject upgradeMenu;
    public GameObject milestoneMenu;
    public GameObject stars1,stars2,stars3,stars4,stars5,stars6,stars7,stars8;

    public Text nameText, levelText;

    public Image towerIcon;
    public Text dmgText, speedText;

    public Image spellIcon;
    public Text spellText;

    public Button moveTowerButton;
    public Text moveTowerText;

    public Button moveTowerButton2;
    public Text moveTowerText2;

    public GameObject buttonHighlight;

    public Button upgradeButton;
    public Text upgTitleText,upgDpsText,upgCostText;

    public Button milestoneButton;
    public Text mileTitleText,mileDpsText,mileCostText;

    [Header("Exotic Towers")]
    public Image exoticIcon;
    public Text exoticNameText;
    public GameObject exoticMenu;
    public GameObject exoticRarityImage;
    public Image exoticActiveIcon;
    public Text exoticActiveTitle,exoticActiveTime;
    public Image exoticPassiveIcon1,exoticPassiveIcon2,exoticPassiveIcon3,exoticPassiveIcon4,exoticPassiveIcon5;
    public Text exoticPassiveTitle1,exoticPassiveTitle2,exoticPassiveTitle3,exoticPassiveTitle4,exoticPassiveTitle5;

    /// <summary>
    /// Captured in OnEnable and used by every other method, so TowerManager.activeTower must be set
    /// before this object is enabled, or updateMenu throws on thisTower.subClass.
    /// </summary>
    private Tower thisTower;
    /// <summary>
    /// Gold at the end of the last normal-tower refresh. Update compares it with the live gold to
    /// decide when a repaint is needed. It is only written in the normal-tower branch.
    /// </summary>
    private int savedGold;
    /// <summary>
    /// Discounted level-up price computed in updateMenu and later charged by buttonUpgrade, so the
    /// price shown and the price paid come from the same calculation.
    /// </summary>
    private int useLevelCost;

    void OnEnable()
    {
        // The tower is read once per enable, not each frame, so a different tower needs the menu
        // disabled and re-enabled to be picked up.
        thisTower = TowerManager.Instance.activeTower;

        updateMenu();
    }

    void updateMenu()
    {
        // Both branches switch on their own widgets and switch off the other layout's widgets, so
        // the panel is consistent whichever kind of tower was shown last.
        if (!thisTower.subClass.isExoticTower)
        {
            exoticNameText.gameObject.SetActive(false);
            exoticMenu.SetActive(false);
            exoticRarityImage.SetActive(false);

            nameText.gameObject.SetActive(true);
            levelText.gameObject.SetActive(true);
            buttonHighlight.SetActive(true);

            // Once level reaches nextLevelMilestone the level-up offer is hidden and only the
            // milestone offer is shown. The tower cannot level further until buttonLevelMilestone
            // raises the milestone.
            if (thisTower.level != thisTower.nextLevelMilestone)
            {
                upgradeMenu.SetActive(true);
                milestoneMenu.SetActive(false);
            }
            else
            {
                upgradeMenu.SetActive(false);
                milestoneMenu.SetActive(true);
            }

            // Every star object is hidden first, so switching from a tower of one rarity to
            // another leaves no stale star row. Rarity values outside 1 to 8 show none.
            stars1.SetActive(false);
            stars2.SetActive(false);
            stars3.SetActive(false);
            stars4.SetActive(false);
            stars5.SetActive(false);
            stars6.SetActive(false);
            stars7.SetActive(false);
            stars8.SetActive(false);

            if (thisTower.subClass.rarity == 1)
                stars1.SetActive(true);
            else if (thisTower.subClass.rarity == 2)
                stars2.SetActive(true);
            else if (thisTower.subClass.rarity == 3)
                stars3.SetActive(true);
            else if (thisTower.subClass.rarity == 4)
                stars4.SetActive(true);
            else if (thisTower.subClass.rarity == 5)
                stars5.SetActive(true);
            else if (thisTower.subClass.rarity == 6)
                stars6.SetActive(true);
            else if (thisTower.subClass.rarity == 7)
                stars7.SetActive(true);
            else if (thisTower.subClass.rarity == 8)
                stars8.SetActive(true);

            nameText.text = thisTower.subClass.towerName;
            levelText.text = "Lv. " + thisTower.level;

            towerIcon.sprite = thisTower.subClass.towerIcon;
            // Both numbers are formatted with "0", which rounds to whole units before
            // convertNumberFormat rewrites them. The color tags are rich-text markup for the Text
            // component.
            dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>\n" + "DPS: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDps(true, false, false).ToString("0")) + "</color>";
            // Stays empty if enumSpeed is none of the five listed values, so the label then reads
            // "Speed: " with nothing after it.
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
            spellIcon.sprite = thisTower.subClass.activeSprite;
            spellText.text = thisTower.subClass.activeTitle;

            // Removal is offered only while more than one tower is placed and no tower has been
            // removed yet, as tracked by GameManager.movedTower. Both remove buttons always get
            // identical state.
            if (TowerManager.Instance.numActiveTowers > 1)
            {
                if (!GameManager.Instance.movedTower)
                {
                    moveTowerButton.enabled = true;
                    moveTowerText.text = "Remove\nTower";
                    moveTowerText.color = Color.red;

                    moveTowerButton2.enabled = true;
                    moveTowerText2.text = "Remove\nTower";
                    moveTowerText2.color = Color.red;
                }
                else
                {
                    moveTowerButton.enabled = false;
                    moveTowerText.text = "One Remove\nPer Wave";
                    moveTowerText.color = UIManager.colorGreyDark;

                    moveTowerButton2.enabled = false;
                    moveTowerText2.text = "One Remove\nPer Wave";
                    moveTowerText2.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                moveTowerButton.enabled = false;
                moveTowerText.text = "Only Active\nTower";
                moveTowerText.color = UIManager.colorGreyDark;

                moveTowerButton2.enabled = false;
                moveTowerText2.text = "Only Active\nTower";
                moveTowerText2.color = UIManager.colorGreyDark;
            }

            // The gain is shown as the difference between two getDps calls that differ only in the
            // second flag, rather than being computed from the level-up rule here.
            double upgradeDps = thisTower.getDps(true, true, false) - thisTower.getDps(true, false, false);
            upgDpsText.text = "+" + UIManager.Instance.convertNumberFormat(upgradeDps.ToString("0")) + " DPS";

            // Each point of generalTree5 takes 2% off the level-up price. For example, 5 points
            // gives a factor of 0.9, so a levelCost of 200 becomes about 180. The int cast drops
            // any fraction rather than rounding.
            float generalTreeReduction = 1 - (GameManager.Instance.generalTree5 * 0.02f);
            useLevelCost = (int)(thisTower.levelCost * generalTreeReduction);
            upgCostText.text = UIManager.Instance.convertNumberFormat(useLevelCost.ToString("0"));

            // Unaffordable offers are shown greyed out with the button component disabled instead
            // of hidden, so the player still sees the price.
            if (GameManager.Instance.resGold >= useLevelCost)
            {
                upgradeButton.enabled = true;
                upgTitleText.color = Color.white;
                upgDpsText.color = Color.red;
                upgCostText.color = UIManager.colorGreen;
            }
            else
            {
                upgradeButton.enabled = false;
                upgTitleText.color = UIManager.colorGreyLight;
                upgDpsText.color = UIManager.colorGreyDark;
                upgCostText.color = UIManager.colorGreyDark;
            }

            // The milestone gain is measured the same way as the level-up gain, but with the third
            // getDps flag set instead of the second.
            double milestoneDps = thisTower.getDps(true, false, true) - thisTower.getDps(true, false, false);
            mileDpsText.text = "+" + UIManager.Instance.convertNumberFormat(milestoneDps.ToString("0")) + " DPS";
            // The milestone price is five times the current level cost and takes no tree discount.
            // With a levelCost of 200 it costs 1000. buttonLevelMilestone charges the same 5 ×
            // levelCost.
            int finalMilestoneCost = 5 * thisTower.levelCost;
            mileCostText.text = UIManager.Instance.convertNumberFormat(finalMilestoneCost.ToString("0"));
            if (GameManager.Instance.resGold >= finalMilestoneCost)
            {
                milestoneButton.enabled = true;
                mileTitleText.color = Color.white;
                mileDpsText.color = Color.red;
                mileCostText.color = UIManager.colorGreen;
            }
            else
            {
                milestoneButton.enabled = false;
                mileTitleText.color = UIManager.colorGreyLight;
                mileDpsText.color = UIManager.colorGreyDark;
                mileCostText.color = UIManager.colorGreyDark;
            }

            // Recorded after both affordability checks, so Update repaints only when gold changes
            // afterwards.
            savedGold = GameManager.Instance.resGold;
        }
        else
        {
            nameText.gameObject.SetActive(false);
            levelText.gameObject.SetActive(false);
            upgradeMenu.SetActive(false);
            milestoneMenu.SetActive(false);
            stars1.SetActive(false);
            stars2.SetActive(false);
            stars3.SetActive(false);
            stars4.SetActive(false);
            stars5.SetActive(false);
            stars6.SetActive(false);
            stars7.SetActive(false);
            stars8.SetActive(false);
            buttonHighlight.SetActive(false);

            exoticNameText.gameObject.SetActive(true);
            exoticMenu.SetActive(true);
            exoticRarityImage.SetActive(true);

            exoticNameText.text = thisTower.subClass.towerName;
            exoticIcon.sprite = thisTower.subClass.towerIcon;

            exoticActiveIcon.sprite = thisTower.subClass.activeSprite;
            exoticActiveTitle.text = thisTower.subClass.activeTitle;
            // The active countdown takes priority. The cooldown timer is shown only once
            // spellActiveTimer has reached zero. Update repeats this same check every frame to
            // keep the number current.
            if (thisTower.spellActiveTimer > 0)
            {
                exoticActiveTime.color = UIManager.colorGreenDark;
                exoticActiveTime.text = "Active: " + thisTower.spellActiveTimer.ToString("f0");
            }
            else
            {
                exoticActiveTime.color = UIManager.colorGreyVeryDark;
                exoticActiveTime.text = "Cooldown: " + thisTower.spellCooldownTimer.ToString("f0");
            }

            exoticPassiveIcon1.sprite = thisTower.subClass.passiveSprite1;
            exoticPassiveIcon2.sprite = thisTower.subClass.passiveSprite2;
            exoticPassiveIcon3.sprite = thisTower.subClass.passiveSprite3;
            exoticPassiveIcon4.sprite = thisTower.subClass.passiveSprite4;
            exoticPassiveIcon5.sprite = thisTower.subClass.passiveSprite5;

            exoticPassiveTitle1.text = thisTower.subClass.passiveTitle1;
            exoticPassiveTitle2.text = thisTower.subClass.passiveTitle2;
            exoticPassiveTitle3.text = thisTower.subClass.passiveTitle3;
            exoticPassiveTitle4.text = thisTower.subClass.passiveTitle4;
            exoticPassiveTitle5.text = thisTower.subClass.passiveTitle5;

            // Each of the three handled tower IDs reads its own set of five GameManager counters.
            // A passive slot is drawn at full color when its counter is above zero and faded
            // otherwise. For any other ID, the slot colors are left as they were last set.
            if (thisTower.subClass.towerID == 191)
            {
                if (GameManager.Instance.exotic1Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic1Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic1Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic1Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic1Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                if (GameManager.Instance.exotic2Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic2Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic2Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic2Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic2Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                if (GameManager.Instance.exotic3Tree2 > 0)
                {
                    exoticPassiveIcon1.color = UIManager.colorWhite;
                    exoticPassiveTitle1.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon1.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle1.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic3Tree3 > 0)
                {
                    exoticPassiveIcon2.color = UIManager.colorWhite;
                    exoticPassiveTitle2.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon2.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle2.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic3Tree4 > 0)
                {
                    exoticPassiveIcon3.color = UIManager.colorWhite;
                    exoticPassiveTitle3.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon3.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle3.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic3Tree5 > 0)
                {
                    exoticPassiveIcon4.color = UIManager.colorWhite;
                    exoticPassiveTitle4.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon4.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle4.color = UIManager.colorBlackFaded;
                }

                if (GameManager.Instance.exotic3Tree6 > 0)
                {
                    exoticPassiveIcon5.color = UIManager.colorWhite;
                    exoticPassiveTitle5.color = UIManager.colorBlack;
                }
                else
                {
                    exoticPassiveIcon5.color = UIManager.colorWhiteFaded;
                    exoticPassiveTitle5.color = UIManager.colorBlackFaded;
                }
            }
        }
    }

    /// <summary>
    /// Ignored until the tutorial counter reaches 99. Otherwise it hands the tower to the info menu
    /// before activating it, so the menu already holds the tower when it becomes active.
    /// </summary>
    public void buttonInfo()
    {
        if (DataManager.Instance.onTutNum < 99)
            return;

        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    /// <summary>
    /// Charges the useLevelCost stored by the last updateMenu rather than recomputing it. The
    /// button is only enabled when gold covered that amount at the last refresh.
    /// </summary>
    public void buttonUpgrade()
    {
        GameManager.Instance.resGold -= useLevelCost;
        UIManager.Instance.updateResourcePanel();
        // Each level adds a flat 8 to baseDps. The level cost rises by 5 per milestone step
        // reached: 5 + 5 × (nextLevelMilestone / 25 − 1) with integer division. At a milestone of
        // 25 the rise is 5, and at 50 it is 10.
        thisTower.level++;
        thisTower.baseDps += 8;
        thisTower.levelCost += 5 + 5 * (thisTower.nextLevelMilestone / 25 - 1);
        GameManager.Instance.statHeroLevels++;
        GameManager.Instance.checkMissionCompletion();
        // Refreshing before the particle and mission steps updates the panel even if those find
        // nothing to do. It also stores the reduced gold in savedGold, so Update does not repaint
        // again for this change.
        updateMenu();

        // A pooled level-up effect is placed at the tower. If the pool returns null, the effect is
        // simply skipped.
        GameObject part = UIManager.Instance.getPoolObject(UIManager.Instance.particlesLevelUp);
        if (part != null)
        {
            part.transform.position = thisTower.transform.position;
            part.SetActive(true);
        }

        // Only the first mission slot whose number is 5 is advanced, checked in the order m4, m5,
        // m6. A second matching slot is not counted for the same upgrade.
        if (GameManager.Instance.m4Num == 5)
        {
            GameManager.Instance.m4CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m5Num == 5)
        {
            GameManager.Instance.m5CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m6Num == 5)
        {
            GameManager.Instance.m6CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }

        // The level-up is the step that moves tutorial stage 5 on to stage 6.
        if (DataManager.Instance.onTutNum == 5)
        {
            DataManager.Instance.onTutNum = 6;
            UIManager.Instance.doTutorial();
        }
    }

    /// <summary>
    /// Raises the milestone by 25, so the level-up offer returns until level catches up again. Each
    /// milestone multiplies milestonesBonus by 1.1, so two milestones give about 1.21 times the
    /// bonus held before them.
    /// </summary>
    public void buttonLevelMilestone()
    {
        GameManager.Instance.resGold -= 5 * thisTower.levelCost;
        UIManager.Instance.updateResourcePanel();
        thisTower.nextLevelMilestone += 25;
        thisTower.milestonesBonus *= 1.1f;
        GameManager.Instance.statLevelMilestones++;
        updateMenu();

        GameObject part = UIManager.Instance.getPoolObject(UIManager.Instance.particlesLevelUp);
        if (part != null)
        {
            part.transform.position = thisTower.transform.position;
            part.SetActive(true);
        }


        // Same first-match rule as buttonUpgrade, but for mission slots numbered 7.
        if (GameManager.Instance.m4Num == 7)
        {
            GameManager.Instance.m4CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m5Num == 7)
        {
            GameManager.Instance.m5CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m6Num == 7)
        {
            GameManager.Instance.m6CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
    }

    /// <summary>
    /// Blocked during the tutorial. Exotic towers have their active spell cut off and start a full
    /// cooldown, so removing one does not keep its spell running.
    /// </summary>
    public void buttonRemove()
    {
        if (DataManager.Instance.onTutNum < 99)
            return;

        if (thisTower.subClass.isExoticTower)
        {
            thisTower.spellActiveTimer = 0;
            thisTower.spellCooldownTimer = thisTower.getExoticCooldownTime();
        }

        // Clears the tower's placement index for whichever map mode is being played, normal or
        // challenge.
        if (!UIManager.Instance.isPlayingChallengeMap)
            TowerManager.Instance.activeTower.onPlaceNum = 0;
        else
            TowerManager.Instance.activeTower.onPlaceNumChallenge = 0;

        // The removed tower is moved to a fixed off-field position rather than being destroyed.
        TowerManager.Instance.activeTower.transform.position = new Vector3(0, 65, 0);
        TowerManager.Instance.numActiveTowers -= 1;
        TowerManager.Instance.activePlacement.thisTower = null;
        // The placement is refreshed while activePlacement still points to it. The reference is
        // cleared only afterwards, and reversing the order would call updatePlacementObject on
        // null.
        TowerManager.Instance.activePlacement.updatePlacementObject();
        TowerManager.Instance.activePlacement = null;
        TowerManager.Instance.activeTower = null;
        TowerManager.Instance.upgradeTowerMenu.SetActive(false);
        // Every placement is then refreshed, so all slots react to the lower tower count, not just
        // the one that was freed.
        for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
        {
            TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
        }
        TowerManager.Instance.updateRangeCircle();

        // Only normal maps use up the one removal per wave. On challenge maps removal stays
        // available.
        if (!UIManager.Instance.isPlayingChallengeMap)
            GameManager.Instance.movedTower = true;
    }

    /// <summary>
    /// Relies on thisTower staying set while the menu is enabled. buttonRemove disables the menu in
    /// the same call that clears activeTower.
    /// </summary>
    void Update()
    {
        if (savedGold != GameManager.Instance.resGold)
        {
            updateMenu();
        }

        // Timer text changes every frame without any gold change, so for the three handled IDs it
        // is refreshed here independently of updateMenu.
        if (thisTower.subClass.towerID == 191 || thisTower.subClass.towerID == 291 || thisTower.subClass.towerID == 391)
        {
            if (thisTower.spellActiveTimer > 0)
            {
                exoticActiveTime.color = UIManager.colorGreenDark;
                exoticActiveTime.text = "Active: " + thisTower.spellActiveTimer.ToString("f0");
            }
            else
            {
                exoticActiveTime.color = UIManager.colorGreyVeryDark;
                exoticActiveTime.text = "Cooldown: " + thisTower.spellCooldownTimer.ToString("f0");
            }
        }
    }
}
