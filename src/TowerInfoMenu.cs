/*
 * Fills in a tower details popup each time the object is enabled, reading everything from
 * `thisTower`, which must be assigned before activation because `OnEnable` reads it straight away.
 * Towers whose subclass is not exotic get the normal panel: icon, name, rarity label and stars,
 * level, attack type, a six-line stats block, active skill, and tier progress. Exotic towers get
 * the exotic panel: active skill plus five passive rows. Each passive row's level and value come
 * from `GameManager` counters picked by the tower's `towerID`. Nothing refreshes while the menu
 * stays open; the values change only on the next enable. `clickExitButton` closes the menu and can
 * advance the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerInfoMenu : MonoBehaviour
{
    [Header("Auto Passed In")]
    public Tower thisTower;

    [Header("Normal Towers")]
    public GameObject normalPanel;
    public Image towerIcon;
    public Text nameText;
    public Text rareText;
    /// <summary>
    /// Star images, shown left to right. The first `rarity` entries are lit, so the list needs at
    /// least as many entries as the highest rarity value used.
    /// </summary>
    public List<Image> starsList;
    public Text levelText;
    public Text typeText;
    public Text statsText;
    public Image spellIcon;
    public Text spellName;
    public Text spellCooldown;
    public Text spellDesc;
    public Text tierLevelText;
    public Text tierBonusText;
    public Text tierNextAmt;
    public Slider tierSlider;

    [Header("Exotic Towers")]
    public GameObject exoticPanel;
    public Image exTowerIcon;
    public Text exNameText;
    public Text exTypeText;
    public Image activeIcon;
    public Text activeName;
    public Text activeCooldown;
    public Text activeDesc;
    public Image passiveIcon1;
    public Text passiveName1;
    public Text passiveLevel1;
    public Text passiveDesc1;
    public Image passiveIcon2;
    public Text passiveName2;
    public Text passiveLevel2;
    public Text passiveDesc2;
    public Image passiveIcon3;
    public Text passiveName3;
    public Text passiveLevel3;
    public Text passiveDesc3;
    public Image passiveIcon4;
    public Text passiveName4;
    public Text passiveLevel4;
    public Text passiveDesc4;
    public Image passiveIcon5;
    public Text passiveName5;
    public Text passiveLevel5;
    public Text passiveDesc5;

    void OnEnable()
    {
        // Exactly one of the two panels is active after this branch, so fields on the hidden panel
        // keep whatever they showed last time.
        if (thisTower.subClass.isExoticTower == false)
        {
            normalPanel.SetActive(true);
            exoticPanel.SetActive(false);

            // Set normal panel stuff
            towerIcon.sprite = thisTower.subClass.towerIcon;
            nameText.text = thisTower.subClass.towerName;

            // Every star is hidden first, so a tower with fewer stars than the one shown before
            // doesn't keep the extra stars lit.
            for (int i = 0; i < starsList.Count; i++)
            {
                starsList[i].gameObject.SetActive(false);
            }
            // The default only matters for rarity values outside 1–8. In that case no label is
            // written, `rareText` keeps its previous text, and the lit stars use the common color.
            Color starColor = UIManager.colorCommon;
            if (thisTower.subClass.rarity == 1)
            {
                rareText.text = "(Common)";
                rareText.color = UIManager.colorCommon;
                starColor = UIManager.colorCommon;
            }
            else if (thisTower.subClass.rarity == 2)
            {
                rareText.text = "(Uncommon)";
                rareText.color = UIManager.colorUncommon;
                starColor = UIManager.colorUncommon;
            }
            else if (thisTower.subClass.rarity == 3)
            {
                rareText.text = "(Rare)";
                rareText.color = UIManager.colorRare;
                starColor = UIManager.colorRare;
            }
            else if (thisTower.subClass.rarity == 4)
            {
                rareText.text = "(Ultra-Rare)";
                rareText.color = UIManager.colorUltra;
                starColor = UIManager.colorUltra;
            }
            else if (thisTower.subClass.rarity == 5)
            {
                rareText.text = "(Legendary)";
                rareText.color = UIManager.colorLegendary;
                starColor = UIManager.colorLegendary;
            }
            else if (thisTower.subClass.rarity == 6)
            {
                rareText.text = "(Mythic)";
                rareText.color = UIManager.colorMythic;
                starColor = UIManager.colorMythic;
            }
            else if (thisTower.subClass.rarity == 7)
            {
                rareText.text = "(Celestial)";
                rareText.color = UIManager.colorCelestial;
                starColor = UIManager.colorCelestial;
            }
            else if (thisTower.subClass.rarity == 8)
            {
                rareText.text = "(God)";
                rareText.color = UIManager.colorBlack;
                starColor = UIManager.colorBlack;
            }
            // Lights one star per rarity step. For example, rarity 3 lights stars 0, 1 and 2 in
            // `colorRare`; rarity 8 lights eight stars in black.
            for (int i = 0; i < thisTower.subClass.rarity; i++)
            {
                starsList[i].gameObject.SetActive(true);
                starsList[i].color = starColor;
            }

            // The "n0" format adds group separators and no decimals, so level 1234 shows as "Level
            // 1,234" under a culture that uses commas.
            levelText.text = "Level " + thisTower.level.ToString("n0");

            // Only types 1–3 are mapped; any other value leaves `typeText` unchanged.
            if (thisTower.subClass.towerType == 1)
            {
                typeText.text = "Melee";
            }
            else if (thisTower.subClass.towerType == 2)
            {
                typeText.text = "Range";
            }
            else if (thisTower.subClass.towerType == 3)
            {
                typeText.text = "Mage";
            }

            // The six lines, in order, are damage, DPS, crit chance, attack speed, range and
            // kills. Damage and DPS are rounded to whole numbers as strings before
            // `convertNumberFormat` reformats them. Crit gets a "%" suffix, and speed and range
            // show two decimals. The `true` arguments are passed the same way to each getter.
            statsText.text = UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0"))
                + "\n" + UIManager.Instance.convertNumberFormat(thisTower.getDps(true, false, false).ToString("0")) 
                + "\n" + thisTower.getCritChance(true).ToString("n0") + "%" 
                + "\n" + thisTower.getAttSpeed(true).ToString("f2") 
                + "\n" + thisTower.getRange(true).ToString("f2") 
                + "\n" + thisTower.statKills.ToString("n0");

            spellIcon.sprite = thisTower.subClass.activeSprite;
            spellName.text = thisTower.subClass.activeTitle;
            
            // A cooldown of 999 seconds or more stands for a skill with no cooldown and is shown
            // as "(always active)". Below that, the raw value is printed without a format string,
            // so any decimals appear as the number's default text.
            if (thisTower.getSpellCooldownTime(true) < 999)
            {
                spellCooldown.text = "(" + thisTower.getSpellCooldownTime(true) + " sec cooldown)";
            }
            else
            {
                spellCooldown.text = "(always active)";
            }

            spellDesc.text = thisTower.subClass.activeDesc;

            tierLevelText.text = "Tier " + thisTower.tierLevel;
            // Each tier above the first adds 25% damage: tier 1 shows +0%, tier 3 shows +50%. A
            // tier of 0 would give -25, which the clamp below raises to 0.
            int tierBonusNum = (thisTower.tierLevel - 1) * 25;
            if (tierBonusNum < 0)
            {
                tierBonusNum = 0;
            }
            tierBonusText.text = "+" + tierBonusNum.ToString("n0") + "% Damage";

            // Progress is shown relative to the start of the current tier. With `lastTierAmt` 100,
            // `currTierAmt` 130 and `nextTierAmt` 200, this reads "30 / 100 exp".
            tierNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt) + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";

            // Same window as the text above, so the example gives 30 / 100 = 0.3. The float casts
            // stop the division from truncating when the amounts are integers.
            tierSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (float)(thisTower.nextTierAmt - thisTower.lastTierAmt);
        }
        else
        {
            normalPanel.SetActive(false);
            exoticPanel.SetActive(true);

            // Set exotic panel stuff
            exTowerIcon.sprite = thisTower.subClass.towerIcon;
            exNameText.text = thisTower.subClass.towerName;

            // Same type mapping as the normal panel. Unmapped types leave `exTypeText` as it was.
            if (thisTower.subClass.towerType == 1)
            {
                exTypeText.text = "Melee";
            }
            else if (thisTower.subClass.towerType == 2)
            {
                exTypeText.text = "Range";
            }
            else if (thisTower.subClass.towerType == 3)
            {
                exTypeText.text = "Mage";
            }

            activeIcon.sprite = thisTower.subClass.activeSprite;
            activeName.text = thisTower.subClass.activeTitle;
            // The exotic cooldown comes from a separate getter and is always printed in whole
            // seconds. There is no "always active" case here.
            activeCooldown.text = "(" + thisTower.getExoticCooldownTime().ToString("f0") + " sec cooldown)";
            activeDesc.text = thisTower.subClass.activeDesc;


            // Passive 1
            passiveIcon1.sprite = thisTower.subClass.passiveSprite1;
            passiveName1.text = thisTower.subClass.passiveTitle1;

            // `isOn` decides whether a row is drawn at full strength or faded. It is reset before
            // each row, so a `towerID` other than 191, 291 or 391 leaves the row faded, with its
            // level and description text unchanged.
            bool isOn = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel1.text = "Level " + GameManager.Instance.exotic1Tree2;

                // The shown bonus is the level times a fixed step (10% here). At level 0 the step
                // itself is shown, so a locked passive previews its level-1 value. For example,
                // `exotic1Tree2` = 3 shows "Level 3" and 30%, while 0 shows "Level 0" and 10%.
                int bonusAmt = GameManager.Instance.exotic1Tree2 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc1.text = "Increase all melee heroes' DPS by " + bonusAmt + "%.";

                // A passive counts as active only once its counter is above 0. The row's colors
                // below depend only on this.
                if (GameManager.Instance.exotic1Tree2 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                // Mirrors the 191 branch above but reads `exotic2Tree2`. The step is again 10%.
                passiveLevel1.text = "Level " + GameManager.Instance.exotic2Tree2;

                int bonusAmt = GameManager.Instance.exotic2Tree2 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc1.text = "Increase all range heroes' DPS by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic2Tree2 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                // Mirrors the 191 branch above but reads `exotic3Tree2`. The step is again 10%.
                passiveLevel1.text = "Level " + GameManager.Instance.exotic3Tree2;

                int bonusAmt = GameManager.Instance.exotic3Tree2 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc1.text = "Increase all mage heroes' DPS by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic3Tree2 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }

            // Active rows use the solid white/black/dark-green colors. Inactive rows use the faded
            // versions of the same three colors, so the row is still legible but visibly off.
            if (isOn)
            {
                passiveIcon1.color = UIManager.colorWhite;
                passiveName1.color = UIManager.colorBlack;
                passiveLevel1.color = UIManager.colorGreenDark;
                passiveDesc1.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon1.color = UIManager.colorWhiteFaded;
                passiveName1.color = UIManager.colorBlackFaded;
                passiveLevel1.color = UIManager.colorGreenDarkFaded;
                passiveDesc1.color = UIManager.colorBlackFaded;
            }


            // Passive 2
            passiveIcon2.sprite = thisTower.subClass.passiveSprite2;
            passiveName2.text = thisTower.subClass.passiveTitle2;

            isOn = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic1Tree3;

                // For the second passive the step drops to 5% for 191 and 291. Level 4 shows 20%.
                int bonusAmt = GameManager.Instance.exotic1Tree3 * 5;
                if (bonusAmt == 0)
                {
                    bonusAmt = 5;
                }
                passiveDesc2.text = "Increase all heroes' DPS by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic1Tree3 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic2Tree3;

                int bonusAmt = GameManager.Instance.exotic2Tree3 * 5;
                if (bonusAmt == 0)
                {
                    bonusAmt = 5;
                }
                passiveDesc2.text = "Increase all heroes' range by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic2Tree3 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel2.text = "Level " + GameManager.Instance.exotic3Tree3;

                // This variant uses a 2% step: level 5 shows a 10% cooldown reduction, and level 0
                // previews 2%.
                int bonusAmt = GameManager.Instance.exotic3Tree3 * 2;
                if (bonusAmt == 0)
                {
                    bonusAmt = 2;
                }
                passiveDesc2.text = "Reduce all heroes' skill cooldown by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic3Tree3 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }

            if (isOn)
            {
                passiveIcon2.color = UIManager.colorWhite;
                passiveName2.color = UIManager.colorBlack;
                passiveLevel2.color = UIManager.colorGreenDark;
                passiveDesc2.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon2.color = UIManager.colorWhiteFaded;
                passiveName2.color = UIManager.colorBlackFaded;
                passiveLevel2.color = UIManager.colorGreenDarkFaded;
                passiveDesc2.color = UIManager.colorBlackFaded;
            }

            // Passive 3
            passiveIcon3.sprite = thisTower.subClass.passiveSprite3;
            passiveName3.text = thisTower.subClass.passiveTitle3;

            isOn = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel3.text = "Level " + GameManager.Instance.exotic1Tree4;

                // The 191 variant of the third passive uses a 5% step for crit damage.
                int bonusAmt = GameManager.Instance.exotic1Tree4 * 5;
                if (bonusAmt == 0)
                {
                    bonusAmt = 5;
                }
                passiveDesc3.text = "Increase all heroes' critical hit damage by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic1Tree4 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel3.text = "Level " + GameManager.Instance.exotic2Tree4;

                // Here the step is 1%, so the percentage equals the level. Level 0 still previews
                // 1%.
                int bonusAmt = GameManager.Instance.exotic2Tree4;
                if (bonusAmt == 0)
                {
                    bonusAmt = 1;
                }
                passiveDesc3.text = "Increase chance that an enemy also drops 1 scroll and 1 gem by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic2Tree4 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel3.text = "Level " + GameManager.Instance.exotic3Tree4;

                // Also a 1% step, the same as the 291 variant above.
                int bonusAmt = GameManager.Instance.exotic3Tree4;
                if (bonusAmt == 0)
                {
                    bonusAmt = 1;
                }
                passiveDesc3.text = "Increase all heroes' critical hit chance by " + bonusAmt + "%.";

                if (GameManager.Instance.exotic3Tree4 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }

            if (isOn)
            {
                passiveIcon3.color = UIManager.colorWhite;
                passiveName3.color = UIManager.colorBlack;
                passiveLevel3.color = UIManager.colorGreenDark;
                passiveDesc3.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon3.color = UIManager.colorWhiteFaded;
                passiveName3.color = UIManager.colorBlackFaded;
                passiveLevel3.color = UIManager.colorGreenDarkFaded;
                passiveDesc3.color = UIManager.colorBlackFaded;
            }

            // Passive 4
            passiveIcon4.sprite = thisTower.subClass.passiveSprite4;
            passiveName4.text = thisTower.subClass.passiveTitle4;

            isOn = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel4.text = "Level " + GameManager.Instance.exotic1Tree5;

                // The fourth passive is measured in seconds rather than percent: 10 seconds of
                // cooldown reduction per level, so level 2 shows 20 secs and level 0 previews 10.
                int bonusAmt = GameManager.Instance.exotic1Tree5 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc4.text = "Reduce 'Unleash the Beast' cooldown by " + bonusAmt + " secs.";

                if (GameManager.Instance.exotic1Tree5 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel4.text = "Level " + GameManager.Instance.exotic2Tree5;

                int bonusAmt = GameManager.Instance.exotic2Tree5 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc4.text = "Reduce 'Alchemist' cooldown by " + bonusAmt + " secs.";

                if (GameManager.Instance.exotic2Tree5 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel4.text = "Level " + GameManager.Instance.exotic3Tree5;

                int bonusAmt = GameManager.Instance.exotic3Tree5 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                passiveDesc4.text = "Reduce 'Rejuvenate' cooldown by " + bonusAmt + " secs.";

                if (GameManager.Instance.exotic3Tree5 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }

            if (isOn)
            {
                passiveIcon4.color = UIManager.colorWhite;
                passiveName4.color = UIManager.colorBlack;
                passiveLevel4.color = UIManager.colorGreenDark;
                passiveDesc4.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon4.color = UIManager.colorWhiteFaded;
                passiveName4.color = UIManager.colorBlackFaded;
                passiveLevel4.color = UIManager.colorGreenDarkFaded;
                passiveDesc4.color = UIManager.colorBlackFaded;
            }

            // Passive 5
            passiveIcon5.sprite = thisTower.subClass.passiveSprite5;
            passiveName5.text = thisTower.subClass.passiveTitle5;

            isOn = false;
            if (thisTower.subClass.towerID == 191)
            {
                passiveLevel5.text = "Level " + GameManager.Instance.exotic1Tree6;

                // bonusAmt is computed here but the description below is fixed text that does not
                // use it. The level only affects the label and the faded state.
                int bonusAmt = GameManager.Instance.exotic1Tree6 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                // The description is fixed text, so only the level label and the faded or active
                // colors change with the counter.
                passiveDesc5.text = "All melee heroes gain +10% attack speed.";

                if (GameManager.Instance.exotic1Tree6 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 291)
            {
                passiveLevel5.text = "Level " + GameManager.Instance.exotic2Tree6;

                int bonusAmt = GameManager.Instance.exotic2Tree6 * 10;
                if (bonusAmt == 0)
                {
                    bonusAmt = 10;
                }
                // Same pattern as the 191 branch: fixed description, and the computed `bonusAmt`
                // does not reach the text.
                passiveDesc5.text = "All kills by range heroes drop +1 base gold.";

                if (GameManager.Instance.exotic2Tree6 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }
            else if (thisTower.subClass.towerID == 391)
            {
                passiveLevel5.text = "Level " + GameManager.Instance.exotic3Tree6;
                // This branch computes no bonus at all. The text is fixed, and the counter only
                // drives the label and `isOn`.
                passiveDesc5.text = "All mage heroes gain a 1% chance to stun the enemy.";

                if (GameManager.Instance.exotic3Tree6 > 0)
                {
                    isOn = true;
                }
                else
                {
                    isOn = false;
                }
            }

            if (isOn)
            {
                passiveIcon5.color = UIManager.colorWhite;
                passiveName5.color = UIManager.colorBlack;
                passiveLevel5.color = UIManager.colorGreenDark;
                passiveDesc5.color = UIManager.colorBlack;
            }
            else
            {
                passiveIcon5.color = UIManager.colorWhiteFaded;
                passiveName5.color = UIManager.colorBlackFaded;
                passiveLevel5.color = UIManager.colorGreenDarkFaded;
                passiveDesc5.color = UIManager.colorBlackFaded;
            }
        }
    }

    /// <summary>
    /// Closes the info menu. It is also the step that moves the tutorial from stage 2 to stage 3.
    /// </summary>
    public void clickExitButton()
    {
        // At tutorial stage 2, closing this menu also hides the main menu and the new-towers
        // tutorial panel. It then advances to stage 3 and lets `doTutorial` set up that stage. In
        // every other stage the menu just closes.
        if (DataManager.Instance.onTutNum == 2)
        {
            UIManager.Instance.mainMenu.SetActive(false);
            UIManager.Instance.tut25NewTowersPanel.SetActive(false);
            DataManager.Instance.onTutNum = 3;
            UIManager.Instance.doTutorial();
        }

        // Deactivating the object means the next activation runs `OnEnable` again, which is how
        // the menu gets refreshed for a different tower.
        this.gameObject.SetActive(false);
    }
}
