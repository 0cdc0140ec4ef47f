/*
 * Draws a research and skill upgrade screen from level, currency and slot values held on
 * GameManager.Instance, and writes purchases and equip changes back to it. OnEnable calls
 * updatePanel. updatePanel rebuilds every label, price, colour and cover from scratch and caches
 * each price in the private cost fields. The three click handlers read those cached prices or slot
 * values, change GameManager state, call updatePanel again and then ask UIManager to refresh its
 * panels. Six research rows are bought with resGems and eight skill rows with resGold; skills also
 * unlock by statHighestWave and can be placed in four equip slots, where 0 marks an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// No public field is assigned in this code, so each one must be set on the component before it is
/// enabled. Otherwise updatePanel fails at the first unset reference and leaves the rest of the
/// panel stale.
/// </summary>
public class ResearchPanel : MonoBehaviour
{
    /// <summary>
    /// Research rows 1 to 6 stand for damage, attack speed, crit chance, crit damage, range and
    /// spell cooldown, in the order updatePanel reads the GameManager levels. The same index links
    /// each row's level, description, button, cost and cover fields.
    /// </summary>
    public Text resLevel1;
    public Text resLevel2;
    public Text resLevel3;
    public Text resLevel4;
    public Text resLevel5;
    public Text resLevel6;
    public Text resDesc1;
    public Text resDesc2;
    public Text resDesc3;
    public Text resDesc4;
    public Text resDesc5;
    public Text resDesc6;
    /// <summary>
    /// Each research buy button stays visible below its level cap and is switched off as a
    /// component, not hidden, when resGems is short.
    /// </summary>
    public Button resButton1;
    public Button resButton2;
    public Button resButton3;
    public Button resButton4;
    public Button resButton5;
    public Button resButton6;

    /// <summary>
    /// Each label shows its row's price, coloured green when affordable and dark grey otherwise.
    /// </summary>
    public Text resButtonCost1;
    public Text resButtonCost2;
    public Text resButtonCost3;
    public Text resButtonCost4;
    public Text resButtonCost5;
    public Text resButtonCost6;

    /// <summary>
    /// Each cover is shown in place of the buy button once its research row reaches its level cap.
    /// </summary>
    public GameObject resCover1;
    public GameObject resCover2;
    public GameObject resCover3;
    public GameObject resCover4;
    public GameObject resCover5;
    public GameObject resCover6;

    /// <summary>
    /// Research prices that updatePanel last computed. clickedResearchUpgrade charges these cached
    /// values, so they must match the current levels, which holds because every state change here
    /// ends with updatePanel.
    /// </summary>
    int resCost1;
    int resCost2;
    int resCost3;
    int resCost4;
    int resCost5;
    int resCost6;

    /// <summary>
    /// Skill rows 1 to 8 use the same index as resLvlSkill1 to resLvlSkill8 and as the skill number
    /// stored in the four useSkillNum slots.
    /// </summary>
    public Text skillLevel1;
    public Text skillLevel2;
    public Text skillLevel3;
    public Text skillLevel4;
    public Text skillLevel5;
    public Text skillLevel6;
    public Text skillLevel7;
    public Text skillLevel8;

    public Text skillDesc1;
    public Text skillDesc2;
    public Text skillDesc3;
    public Text skillDesc4;
    public Text skillDesc5;
    public Text skillDesc6;
    public Text skillDesc7;
    public Text skillDesc8;

    public Button skillButton1;
    public Button skillButton2;
    public Button skillButton3;
    public Button skillButton4;
    public Button skillButton5;
    public Button skillButton6;
    public Button skillButton7;
    public Button skillButton8;

    public Text skillButtonCost1;
    public Text skillButtonCost2;
    public Text skillButtonCost3;
    public Text skillButtonCost4;
    public Text skillButtonCost5;
    public Text skillButtonCost6;
    public Text skillButtonCost7;
    public Text skillButtonCost8;

    /// <summary>
    /// Each max cover replaces the skill buy button when the skill reaches its level cap: 250 for
    /// skill 1 and 10 for the others.
    /// </summary>
    public GameObject skillCoverMax1;
    public GameObject skillCoverMax2;
    public GameObject skillCoverMax3;
    public GameObject skillCoverMax4;
    public GameObject skillCoverMax5;
    public GameObject skillCoverMax6;
    public GameObject skillCoverMax7;
    public GameObject skillCoverMax8;

    /// <summary>
    /// Each locked cover is shown while statHighestWave has not passed that skill's wave threshold.
    /// The locked state also hides the buy button, the max cover and the equip button.
    /// </summary>
    public GameObject skillCoverLocked1;
    public GameObject skillCoverLocked2;
    public GameObject skillCoverLocked3;
    public GameObject skillCoverLocked4;
    public GameObject skillCoverLocked5;
    public GameObject skillCoverLocked6;
    public GameObject skillCoverLocked7;
    public GameObject skillCoverLocked8;

    /// <summary>
    /// Each equip button toggles its skill in or out of the four slots through clickedEquipButton
    /// with the matching number.
    /// </summary>
    public Button skillEquipButton1;
    public Button skillEquipButton2;
    public Button skillEquipButton3;
    public Button skillEquipButton4;
    public Button skillEquipButton5;
    public Button skillEquipButton6;
    public Button skillEquipButton7;
    public Button skillEquipButton8;

    /// <summary>
    /// Each label reads Equip, Unequip, Slots Full or N/A, as chosen at the end of updatePanel.
    /// </summary>
    public Text skillEquipButtonText1;
    public Text skillEquipButtonText2;
    public Text skillEquipButtonText3;
    public Text skillEquipButtonText4;
    public Text skillEquipButtonText5;
    public Text skillEquipButtonText6;
    public Text skillEquipButtonText7;
    public Text skillEquipButtonText8;

    /// <summary>
    /// Skill prices cached by updatePanel and charged by clickedSkillUpgrade, so a price is read
    /// before the level it buys is applied.
    /// </summary>
    int skillCost1;
    int skillCost2;
    int skillCost3;
    int skillCost4;
    int skillCost5;
    int skillCost6;
    int skillCost7;
    int skillCost8;

    /// <summary>
    /// Rebuilds the panel each time it becomes active, so changes made while it was hidden show up
    /// and the cached prices are filled before any click can reach a handler.
    /// </summary>
    void OnEnable()
    {
        updatePanel();
    }

    /// <summary>
    /// Recomputes the whole panel from GameManager state. It writes research rows first, then skill
    /// levels, skill descriptions and skill prices, then skill lock, cap and buy states, and last
    /// the equip states. It has no early exits, so one call leaves every row consistent with the
    /// current levels and currencies.
    /// </summary>
    void updatePanel()
    {
        resLevel1.text = "Lv. " + GameManager.Instance.resLvlDamage;
        resLevel2.text = "Lv. " + GameManager.Instance.resLvlAttSpeed;
        resLevel3.text = "Lv. " + GameManager.Instance.resLvlCritChance;
        resLevel4.text = "Lv. " + GameManager.Instance.resLvlCritDamage;
        resLevel5.text = "Lv. " + GameManager.Instance.resLvlRange;
        resLevel6.text = "Lv. " + GameManager.Instance.resLvlSpellCd;

        // Each description uses base + (level - 1) * step, so level 1 shows the base. For damage,
        // level 3 gives 10 + 2 * 10 = 30%.
        int researchDamageInc = 10 + (GameManager.Instance.resLvlDamage - 1) * 10;
        // This clamp only changes anything at level 0 or below, where the formula gives 0 or less;
        // level 0 then shows the level-1 value of 10%.
        if(researchDamageInc < 10)
        {
            researchDamageInc = 10;
        }
        resDesc1.text = "Increase all hero damage by " + researchDamageInc.ToString("n0") + "%.";

        // Steps of 5: attack speed level 4 gives 5 + 3 * 5 = 20%, and level 0 is lifted from 0 to
        // 5.
        int researchAttSpeedInc = 5 + (GameManager.Instance.resLvlAttSpeed - 1) * 5;
        if (researchAttSpeedInc < 5)
        {
            researchAttSpeedInc = 5;
        }
        resDesc2.text = "Increase all hero attack speed by " + researchAttSpeedInc.ToString("n0") + "%.";

        // One percent per level, so the shown chance equals the level, with a floor of 1.
        int researchCritChanceInc = 1 + (GameManager.Instance.resLvlCritChance - 1) * 1;
        if (researchCritChanceInc < 1)
        {
            researchCritChanceInc = 1;
        }
        resDesc3.text = "Increase all hero critical hit chance by " + researchCritChanceInc.ToString("n0") + "%.";

        // Same 10% steps as damage: level 2 gives 20%.
        int researchCritDamageInc = 10 + (GameManager.Instance.resLvlCritDamage - 1) * 10;
        if (researchCritDamageInc < 10)
        {
            researchCritDamageInc = 10;
        }
        resDesc4.text = "Increase all hero critical hit damage by " + researchCritDamageInc.ToString("n0") + "%.";

        // Level 5, this row's cap, gives 10 + 4 * 10 = 50%.
        int researchRangeInc = 10 + (GameManager.Instance.resLvlRange - 1) * 10;
        if (researchRangeInc < 10)
        {
            researchRangeInc = 10;
        }
        resDesc5.text = "Increase all hero attack range by " + researchRangeInc.ToString("n0") + "%.";

        // Level 5, this row's cap, gives 5 + 4 * 5 = 25% shorter cooldowns.
        int researchSpellCdInc = 5 + (GameManager.Instance.resLvlSpellCd - 1) * 5;
        if (researchSpellCdInc < 5)
        {
            researchSpellCdInc = 5;
        }
        resDesc6.text = "Reduce all hero spell cooldown by " + researchSpellCdInc.ToString("n0") + "%.";

        // The price grows linearly with the current level: level 0 costs 50 and level 4 costs 50 +
        // 20 = 70. The cost label is written even when the row is capped, though it is then
        // covered.
        resCost1 = 50 + 5 * GameManager.Instance.resLvlDamage;
        resButtonCost1.text = resCost1.ToString();
        // Damage research is capped at 9999. At the cap, the button object is hidden and the cover
        // shown, so no click can reach clickedResearchUpgrade for this row.
        if (GameManager.Instance.resLvlDamage < 9999)
        {
            resButton1.gameObject.SetActive(true);
            resCover1.SetActive(false);
            // Setting the Button component's enabled flag to false leaves the button drawn but
            // stops it from taking clicks. This is the only gem check before
            // clickedResearchUpgrade subtracts the price.
            if (GameManager.Instance.resGems >= resCost1)
            {
                resButton1.enabled = true;
                resButtonCost1.color = UIManager.colorGreen;
            }
            else
            {
                resButton1.enabled = false;
                resButtonCost1.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton1.gameObject.SetActive(false);
            resCover1.SetActive(true);
        }

        // Costs 80 plus 10 per level: level 3 costs 110.
        resCost2 = 80 + 10 * GameManager.Instance.resLvlAttSpeed;
        resButtonCost2.text = resCost2.ToString();
        // The cap rises with auraLvl7: with auraLvl7 at 2, attack speed can be bought up to level
        // 7.
        if (GameManager.Instance.resLvlAttSpeed < 5 + GameManager.Instance.auraLvl7)
        {
            resButton2.gameObject.SetActive(true);
            resCover2.SetActive(false);
            if (GameManager.Instance.resGems >= resCost2)
            {
                resButton2.enabled = true;
                resButtonCost2.color = UIManager.colorGreen;
            }
            else
            {
                resButton2.enabled = false;
                resButtonCost2.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton2.gameObject.SetActive(false);
            resCover2.SetActive(true);
        }

        resCost3 = 80 + 10 * GameManager.Instance.resLvlCritChance;
        resButtonCost3.text = resCost3.ToString();
        // Crit chance and crit damage share the cap of 10 + auraLvl7.
        if (GameManager.Instance.resLvlCritChance < 10 + GameManager.Instance.auraLvl7)
        {
            resButton3.gameObject.SetActive(true);
            resCover3.SetActive(false);
            if (GameManager.Instance.resGems >= resCost3)
            {
                resButton3.enabled = true;
                resButtonCost3.color = UIManager.colorGreen;
            }
            else
            {
                resButton3.enabled = false;
                resButtonCost3.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton3.gameObject.SetActive(false);
            resCover3.SetActive(true);
        }

        // Priced like damage: 50 plus 5 per level.
        resCost4 = 50 + 5 * GameManager.Instance.resLvlCritDamage;
        resButtonCost4.text = resCost4.ToString();
        if (GameManager.Instance.resLvlCritDamage < 10 + GameManager.Instance.auraLvl7)
        {
            resButton4.gameObject.SetActive(true);
            resCover4.SetActive(false);
            if (GameManager.Instance.resGems >= resCost4)
            {
                resButton4.enabled = true;
                resButtonCost4.color = UIManager.colorGreen;
            }
            else
            {
                resButton4.enabled = false;
                resButtonCost4.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton4.gameObject.SetActive(false);
            resCover4.SetActive(true);
        }

        resCost5 = 80 + 10 * GameManager.Instance.resLvlRange;
        resButtonCost5.text = resCost5.ToString();
        // Range has a fixed cap of 5 that auraLvl7 does not raise.
        if (GameManager.Instance.resLvlRange < 5)
        {
            resButton5.gameObject.SetActive(true);
            resCover5.SetActive(false);
            if (GameManager.Instance.resGems >= resCost5)
            {
                resButton5.enabled = true;
                resButtonCost5.color = UIManager.colorGreen;
            }
            else
            {
                resButton5.enabled = false;
                resButtonCost5.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton5.gameObject.SetActive(false);
            resCover5.SetActive(true);
        }

        resCost6 = 80 + 10 * GameManager.Instance.resLvlSpellCd;
        resButtonCost6.text = resCost6.ToString();
        // Spell cooldown also has a fixed cap of 5.
        if (GameManager.Instance.resLvlSpellCd < 5)
        {
            resButton6.gameObject.SetActive(true);
            resCover6.SetActive(false);
            if (GameManager.Instance.resGems >= resCost6)
            {
                resButton6.enabled = true;
                resButtonCost6.color = UIManager.colorGreen;
            }
            else
            {
                resButton6.enabled = false;
                resButtonCost6.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            resButton6.gameObject.SetActive(false);
            resCover6.SetActive(true);
        }

        skillLevel1.text = "Lv. " + GameManager.Instance.resLvlSkill1;
        skillLevel2.text = "Lv. " + GameManager.Instance.resLvlSkill2;
        skillLevel3.text = "Lv. " + GameManager.Instance.resLvlSkill3;
        skillLevel4.text = "Lv. " + GameManager.Instance.resLvlSkill4;
        skillLevel5.text = "Lv. " + GameManager.Instance.resLvlSkill5;
        skillLevel6.text = "Lv. " + GameManager.Instance.resLvlSkill6;
        skillLevel7.text = "Lv. " + GameManager.Instance.resLvlSkill7;
        skillLevel8.text = "Lv. " + GameManager.Instance.resLvlSkill8;

        // Skill 1 damage is level * level * (150 + 25 * (level - 1)). Level 2 gives 4 * 175 = 700
        // and level 3 gives 9 * 200 = 1800. The product is computed in int before being stored as
        // a double; at the 250 cap it is 62500 * 6375 = 398,437,500.
        int skill1Level = GameManager.Instance.resLvlSkill1;
        int skillBase1mult = (skill1Level - 1) * 25;
        double skillDmg1 = skill1Level * (skill1Level) * (150 + skillBase1mult);
        // At level 0 the product is 0, so the floor shows the level-1 value of 150.
        if(skillDmg1 < 150)
        {
            skillDmg1 = 150;
        }
        // Format "0" drops any decimals before the string goes to
        // UIManager.Instance.convertNumberFormat.
        skillDesc1.text = "Instantly deal " + UIManager.Instance.convertNumberFormat(skillDmg1.ToString("0")) + " damage to all enemies and removes shields.";


        // The damage buff adds 25% per level: level 4 shows +100%.
        int skillDmgInc = 25 + (GameManager.Instance.resLvlSkill2 - 1) * 25;
        if (skillDmgInc < 25)
        {
            skillDmgInc = 25;
        }
        skillDesc2.text = "All heroes gain +" + skillDmgInc.ToString("n0") + "% damage for 15 seconds.";

        // Skill 3 shows 5% per level; level 10 shows 50%.
        int skillAbiltyDmg = 5 + (GameManager.Instance.resLvlSkill3 - 1) * 5;
        if(skillAbiltyDmg < 5)
        {
            skillAbiltyDmg = 5;
        }
        skillDesc3.text = "Instantly deplete " + skillAbiltyDmg.ToString("n0") + "% of all enemy health (half dmg to bosses).";

        // The attack speed buff adds 5% per level, with a floor of 5.
        int skillAttSpeedInc = 5 + (GameManager.Instance.resLvlSkill4 - 1) * 5;
        if (skillAttSpeedInc < 5)
        {
            skillAttSpeedInc = 5;
        }
        skillDesc4.text = "All heroes gain +" + skillAttSpeedInc.ToString("n0") + "% attack speed for 15 seconds.";

        // Freeze time grows by a quarter second per level and is printed with two decimals: level
        // 5 gives 3 + 4 * 0.25 = "4.00".
        float skillDur = 3f + (GameManager.Instance.resLvlSkill5 - 1) * 0.25f;
        if(skillDur < 3f)
        {
            skillDur = 3f;
        }
        skillDesc5.text = "Instantly freeze all enemies for " + skillDur.ToString("f2") + " seconds.";

        // The DPS multiplier equals the level, raised to 1 at level 0 so the text never shows
        // zero.
        int skillMultDps = GameManager.Instance.resLvlSkill6;
        if(skillMultDps < 1)
        {
            skillMultDps = 1;
        }
        skillDesc6.text = "Instantly deal (combined active towers DPS) * " + skillMultDps.ToString("n0") + " to all enemies.";

        // The gold bonus adds 20% per level: level 3 shows +60%.
        int skillGold = 20 + (GameManager.Instance.resLvlSkill7 - 1) * 20;
        if (skillGold < 20)
        {
            skillGold = 20;
        }

        skillDesc7.text = "Increase all gold drops by +" + skillGold.ToString("n0") + "% for 15 seconds.";

        // The crit buff adds 2% per level: level 10 shows +20%.
        int skillCrit = 2 + (GameManager.Instance.resLvlSkill8 - 1) * 2;
        if (skillCrit < 2)
        {
            skillCrit = 2;
        }

        skillDesc8.text = "All heroes gain +" + skillCrit.ToString("n0") + "% critical hit chance for 15 seconds.";

        // Skill 1's price is (level + 1) * (100 + 5 * level): level 0 costs 1 * 100 = 100 and
        // level 2 costs 3 * 110 = 330.
        skillCost1 = (GameManager.Instance.resLvlSkill1 + 1) * (100 + GameManager.Instance.resLvlSkill1 * 5);
        // Skills 2 to 8 start at 100 times their index and triple once per level owned: skill 2 at
        // level 2 costs 200 * 9 = 1800. At level 9, the last purchasable level, skill 8 costs 800
        // * 19683 = 15,746,400, which fits in an int.
        skillCost2 = 200;
        for (int i = 0; i < GameManager.Instance.resLvlSkill2; i ++)
        {
            skillCost2 *= 3;
        }
        skillCost3 = 300;
        for (int i = 0; i < GameManager.Instance.resLvlSkill3; i++)
        {
            skillCost3 *= 3;
        }
        skillCost4 = 400;
        for (int i = 0; i < GameManager.Instance.resLvlSkill4; i++)
        {
            skillCost4 *= 3;
        }
        skillCost5 = 500;
        for (int i = 0; i < GameManager.Instance.resLvlSkill5; i++)
        {
            skillCost5 *= 3;
        }
        skillCost6 = 600;
        for (int i = 0; i < GameManager.Instance.resLvlSkill6; i++)
        {
            skillCost6 *= 3;
        }
        skillCost7 = 700;
        for (int i = 0; i < GameManager.Instance.resLvlSkill7; i++)
        {
            skillCost7 *= 3;
        }
        skillCost8 = 800;
        for (int i = 0; i < GameManager.Instance.resLvlSkill8; i++)
        {
            skillCost8 *= 3;
        }

        // Skill 1 unlocks once any wave has been recorded. Skills 2 to 8 need statHighestWave
        // above 20, 40 and so on up to 140, in steps of 20.
        if(GameManager.Instance.statHighestWave > 0)
        {
            skillCoverLocked1.SetActive(false);
            skillEquipButton1.gameObject.SetActive(true);
            // Skill 1 is capped at 250, far above the cap of 10 used by the other skills.
            if (GameManager.Instance.resLvlSkill1 < 250)
            {
                skillButton1.gameObject.SetActive(true);
                skillCoverMax1.SetActive(false);
                // The cost label is only rewritten in this branch. When the row is locked or
                // capped it keeps older text, but its button is hidden then.
                skillButtonCost1.text = UIManager.Instance.convertNumberFormat(skillCost1.ToString("0"));
                // Skills are paid from resGold, not the resGems used by research rows.
                if (GameManager.Instance.resGold >= skillCost1)
                {
                    skillButton1.enabled = true;
                    skillButtonCost1.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton1.enabled = false;
                    skillButtonCost1.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton1.gameObject.SetActive(false);
                skillCoverMax1.SetActive(true);
            }
        }
        else
        {
            // The locked state hides the buy button, the max cover and the equip button together,
            // so a locked skill can be neither bought nor equipped here.
            skillButton1.gameObject.SetActive(false);
            skillCoverMax1.SetActive(false);
            skillCoverLocked1.SetActive(true);
            skillEquipButton1.gameObject.SetActive(false);
        }

        // Skill 2 unlocks after wave 20, which means statHighestWave of 21 or more.
        if (GameManager.Instance.statHighestWave > 20)
        {
            skillCoverLocked2.SetActive(false);
            skillEquipButton2.gameObject.SetActive(true);
            // Skills 2 to 8 stop at level 10, after which the max cover replaces the buy button.
            if (GameManager.Instance.resLvlSkill2 < 10)
            {
                skillButton2.gameObject.SetActive(true);
                skillCoverMax2.SetActive(false);
                skillButtonCost2.text = UIManager.Instance.convertNumberFormat(skillCost2.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost2)
                {
                    skillButton2.enabled = true;
                    skillButtonCost2.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton2.enabled = false;
                    skillButtonCost2.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton2.gameObject.SetActive(false);
                skillCoverMax2.SetActive(true);
            }
        }
        else
        {
            skillButton2.gameObject.SetActive(false);
            skillCoverMax2.SetActive(false);
            skillCoverLocked2.SetActive(true);
            skillEquipButton2.gameObject.SetActive(false);
        }

        if (GameManager.Instance.statHighestWave > 40)
        {
            skillCoverLocked3.SetActive(false);
            skillEquipButton3.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill3 < 10)
            {
                skillButton3.gameObject.SetActive(true);
                skillCoverMax3.SetActive(false);
                skillButtonCost3.text = UIManager.Instance.convertNumberFormat(skillCost3.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost3)
                {
                    skillButton3.enabled = true;
                    skillButtonCost3.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton3.enabled = false;
                    skillButtonCost3.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton3.gameObject.SetActive(false);
                skillCoverMax3.SetActive(true);
            }
        }
        else
        {
            skillButton3.gameObject.SetActive(false);
            skillCoverMax3.SetActive(false);
            skillCoverLocked3.SetActive(true);
            skillEquipButton3.gameObject.SetActive(false);
        }

        if (GameManager.Instance.statHighestWave > 60)
        {
            skillCoverLocked4.SetActive(false);
            skillEquipButton4.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill4 < 10)
            {
                skillButton4.gameObject.SetActive(true);
                skillCoverMax4.SetActive(false);
                skillButtonCost4.text = UIManager.Instance.convertNumberFormat(skillCost4.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost4)
                {
                    skillButton4.enabled = true;
                    skillButtonCost4.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton4.enabled = false;
                    skillButtonCost4.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton4.gameObject.SetActive(false);
                skillCoverMax4.SetActive(true);
            }
        }
        else
        {
            skillButton4.gameObject.SetActive(false);
            skillCoverMax4.SetActive(false);
            skillCoverLocked4.SetActive(true);
            skillEquipButton4.gameObject.SetActive(false);
        }

        if (GameManager.Instance.statHighestWave > 80)
        {
            skillCoverLocked5.SetActive(false);
            skillEquipButton5.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill5 < 10)
            {
                skillButton5.gameObject.SetActive(true);
                skillCoverMax5.SetActive(false);
                skillButtonCost5.text = UIManager.Instance.convertNumberFormat(skillCost5.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost5)
                {
                    skillButton5.enabled = true;
                    skillButtonCost5.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton5.enabled = false;
                    skillButtonCost5.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton5.gameObject.SetActive(false);
                skillCoverMax5.SetActive(true);
            }
        }
        else
        {
            skillButton5.gameObject.SetActive(false);
            skillCoverMax5.SetActive(false);
            skillCoverLocked5.SetActive(true);
            skillEquipButton5.gameObject.SetActive(false);
        }

        // Skill 6 unlocks above wave 100.
        if (GameManager.Instance.statHighestWave > 100)
        {
            skillCoverLocked6.SetActive(false);
            skillEquipButton6.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill6 < 10)
            {
                skillButton6.gameObject.SetActive(true);
                skillCoverMax6.SetActive(false);
                skillButtonCost6.text = UIManager.Instance.convertNumberFormat(skillCost6.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost6)
                {
                    skillButton6.enabled = true;
                    skillButtonCost6.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton6.enabled = false;
                    skillButtonCost6.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton6.gameObject.SetActive(false);
                skillCoverMax6.SetActive(true);
            }
        }
        else
        {
            skillButton6.gameObject.SetActive(false);
            skillCoverMax6.SetActive(false);
            skillCoverLocked6.SetActive(true);
            skillEquipButton6.gameObject.SetActive(false);
        }

        if (GameManager.Instance.statHighestWave > 120)
        {
            skillCoverLocked7.SetActive(false);
            skillEquipButton7.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill7 < 10)
            {
                skillButton7.gameObject.SetActive(true);
                skillCoverMax7.SetActive(false);
                skillButtonCost7.text = UIManager.Instance.convertNumberFormat(skillCost7.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost7)
                {
                    skillButton7.enabled = true;
                    skillButtonCost7.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton7.enabled = false;
                    skillButtonCost7.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton7.gameObject.SetActive(false);
                skillCoverMax7.SetActive(true);
            }
        }
        else
        {
            skillButton7.gameObject.SetActive(false);
            skillCoverMax7.SetActive(false);
            skillCoverLocked7.SetActive(true);
            skillEquipButton7.gameObject.SetActive(false);
        }

        // Skill 8, the last one, unlocks above wave 140.
        if (GameManager.Instance.statHighestWave > 140)
        {
            skillCoverLocked8.SetActive(false);
            skillEquipButton8.gameObject.SetActive(true);
            if (GameManager.Instance.resLvlSkill8 < 10)
            {
                skillButton8.gameObject.SetActive(true);
                skillCoverMax8.SetActive(false);
                skillButtonCost8.text = UIManager.Instance.convertNumberFormat(skillCost8.ToString("0"));
                if (GameManager.Instance.resGold >= skillCost8)
                {
                    skillButton8.enabled = true;
                    skillButtonCost8.color = UIManager.colorGreen;
                }
                else
                {
                    skillButton8.enabled = false;
                    skillButtonCost8.color = UIManager.colorGreyDark;
                }
            }
            else
            {
                skillButton8.gameObject.SetActive(false);
                skillCoverMax8.SetActive(true);
            }
        }
        else
        {
            skillButton8.gameObject.SetActive(false);
            skillCoverMax8.SetActive(false);
            skillCoverLocked8.SetActive(true);
            skillEquipButton8.gameObject.SetActive(false);
        }

        // A skill can only be equipped once it has at least one level. Otherwise its equip button,
        // which may still be visible if the skill is unlocked, is disabled and labelled N/A.
        if (GameManager.Instance.resLvlSkill1 > 0)
        {
            // If the skill's number is in any of the four slots, the button offers Unequip. This
            // takes priority, so an equipped skill can always be removed even when no slot is
            // free.
            if(GameManager.Instance.useSkillNum1 == 1 || GameManager.Instance.useSkillNum2 == 1 || GameManager.Instance.useSkillNum3 == 1 || GameManager.Instance.useSkillNum4 == 1)
            {
                skillEquipButton1.enabled = true;
                skillEquipButtonText1.color = Color.red;
                skillEquipButtonText1.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                // The skill is not in a slot and at least one slot holds 0, so it can be equipped.
                skillEquipButton1.enabled = true;
                skillEquipButtonText1.color = Color.green;
                skillEquipButtonText1.text = "Equip";
            }
            else
            {
                // All four slots hold other skills, so the button is disabled until one of them is
                // unequipped.
                skillEquipButton1.enabled = false;
                skillEquipButtonText1.color = UIManager.colorGreyDark;
                skillEquipButtonText1.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton1.enabled = false;
            skillEquipButtonText1.color = UIManager.colorGreyDark;
            skillEquipButtonText1.text = "N/A";
        }
        // The same three-way choice (Unequip, Equip, Slots Full) repeats for skills 2 to 8, each
        // matching its own number against the slots.
        if (GameManager.Instance.resLvlSkill2 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 2 || GameManager.Instance.useSkillNum2 == 2 || GameManager.Instance.useSkillNum3 == 2 || GameManager.Instance.useSkillNum4 == 2)
            {
                skillEquipButton2.enabled = true;
                skillEquipButtonText2.color = Color.red;
                skillEquipButtonText2.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton2.enabled = true;
                skillEquipButtonText2.color = Color.green;
                skillEquipButtonText2.text = "Equip";
            }
            else
            {
                skillEquipButton2.enabled = false;
                skillEquipButtonText2.color = UIManager.colorGreyDark;
                skillEquipButtonText2.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton2.enabled = false;
            skillEquipButtonText2.color = UIManager.colorGreyDark;
            skillEquipButtonText2.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill3 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 3 || GameManager.Instance.useSkillNum2 == 3 || GameManager.Instance.useSkillNum3 == 3 || GameManager.Instance.useSkillNum4 == 3)
            {
                skillEquipButton3.enabled = true;
                skillEquipButtonText3.color = Color.red;
                skillEquipButtonText3.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton3.enabled = true;
                skillEquipButtonText3.color = Color.green;
                skillEquipButtonText3.text = "Equip";
            }
            else
            {
                skillEquipButton3.enabled = false;
                skillEquipButtonText3.color = UIManager.colorGreyDark;
                skillEquipButtonText3.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton3.enabled = false;
            skillEquipButtonText3.color = UIManager.colorGreyDark;
            skillEquipButtonText3.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill4 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 4 || GameManager.Instance.useSkillNum2 == 4 || GameManager.Instance.useSkillNum3 == 4 || GameManager.Instance.useSkillNum4 == 4)
            {
                skillEquipButton4.enabled = true;
                skillEquipButtonText4.color = Color.red;
                skillEquipButtonText4.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton4.enabled = true;
                skillEquipButtonText4.color = Color.green;
                skillEquipButtonText4.text = "Equip";
            }
            else
            {
                skillEquipButton4.enabled = false;
                skillEquipButtonText4.color = UIManager.colorGreyDark;
                skillEquipButtonText4.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton4.enabled = false;
            skillEquipButtonText4.color = UIManager.colorGreyDark;
            skillEquipButtonText4.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill5 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 5 || GameManager.Instance.useSkillNum2 == 5 || GameManager.Instance.useSkillNum3 == 5 || GameManager.Instance.useSkillNum4 == 5)
            {
                skillEquipButton5.enabled = true;
                skillEquipButtonText5.color = Color.red;
                skillEquipButtonText5.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton5.enabled = true;
                skillEquipButtonText5.color = Color.green;
                skillEquipButtonText5.text = "Equip";
            }
            else
            {
                skillEquipButton5.enabled = false;
                skillEquipButtonText5.color = UIManager.colorGreyDark;
                skillEquipButtonText5.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton5.enabled = false;
            skillEquipButtonText5.color = UIManager.colorGreyDark;
            skillEquipButtonText5.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill6 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 6 || GameManager.Instance.useSkillNum2 == 6 || GameManager.Instance.useSkillNum3 == 6 || GameManager.Instance.useSkillNum4 == 6)
            {
                skillEquipButton6.enabled = true;
                skillEquipButtonText6.color = Color.red;
                skillEquipButtonText6.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton6.enabled = true;
                skillEquipButtonText6.color = Color.green;
                skillEquipButtonText6.text = "Equip";
            }
            else
            {
                skillEquipButton6.enabled = false;
                skillEquipButtonText6.color = UIManager.colorGreyDark;
                skillEquipButtonText6.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton6.enabled = false;
            skillEquipButtonText6.color = UIManager.colorGreyDark;
            skillEquipButtonText6.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill7 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 7 || GameManager.Instance.useSkillNum2 == 7 || GameManager.Instance.useSkillNum3 == 7 || GameManager.Instance.useSkillNum4 == 7)
            {
                skillEquipButton7.enabled = true;
                skillEquipButtonText7.color = Color.red;
                skillEquipButtonText7.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton7.enabled = true;
                skillEquipButtonText7.color = Color.green;
                skillEquipButtonText7.text = "Equip";
            }
            else
            {
                skillEquipButton7.enabled = false;
                skillEquipButtonText7.color = UIManager.colorGreyDark;
                skillEquipButtonText7.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton7.enabled = false;
            skillEquipButtonText7.color = UIManager.colorGreyDark;
            skillEquipButtonText7.text = "N/A";
        }
        if (GameManager.Instance.resLvlSkill8 > 0)
        {
            if (GameManager.Instance.useSkillNum1 == 8 || GameManager.Instance.useSkillNum2 == 8 || GameManager.Instance.useSkillNum3 == 8 || GameManager.Instance.useSkillNum4 == 8)
            {
                skillEquipButton8.enabled = true;
                skillEquipButtonText8.color = Color.red;
                skillEquipButtonText8.text = "Unequip";
            }
            else if (GameManager.Instance.useSkillNum1 == 0 || GameManager.Instance.useSkillNum2 == 0 || GameManager.Instance.useSkillNum3 == 0 || GameManager.Instance.useSkillNum4 == 0)
            {
                skillEquipButton8.enabled = true;
                skillEquipButtonText8.color = Color.green;
                skillEquipButtonText8.text = "Equip";
            }
            else
            {
                skillEquipButton8.enabled = false;
                skillEquipButtonText8.color = UIManager.colorGreyDark;
                skillEquipButtonText8.text = "Slots Full";
            }
        }
        else
        {
            skillEquipButton8.enabled = false;
            skillEquipButtonText8.color = UIManager.colorGreyDark;
            skillEquipButtonText8.text = "N/A";
        }
    }

    /// <summary>
    /// Buys one level of research row _num (1 to 6), using the price cached by the last
    /// updatePanel. For example, damage at level 4 has a cached price of 70; a click raises it to
    /// level 5, removes 70 gems and recaches 75. Any other _num leaves cost at 0 and changes no
    /// level, so only the refresh happens.
    /// </summary>
    public void clickedResearchUpgrade(int _num)
    {
        int cost = 0;
        if(_num == 1)
        {
            cost = resCost1;
            GameManager.Instance.resLvlDamage += 1;
        }
        else if (_num == 2)
        {
            cost = resCost2;
            GameManager.Instance.resLvlAttSpeed += 1;
        }
        else if (_num == 3)
        {
            cost = resCost3;
            GameManager.Instance.resLvlCritChance += 1;
        }
        else if (_num == 4)
        {
            cost = resCost4;
            GameManager.Instance.resLvlCritDamage += 1;
        }
        else if (_num == 5)
        {
            cost = resCost5;
            GameManager.Instance.resLvlRange += 1;
        }
        else if (_num == 6)
        {
            cost = resCost6;
            GameManager.Instance.resLvlSpellCd += 1;
        }
        // The price is charged after the level change and without a balance check here. The
        // button's enabled state, set in updatePanel, is what keeps this from being reached with
        // too few gems.
        GameManager.Instance.resGems -= cost;
        // Refreshing here recomputes prices for the new level and rechecks affordability for every
        // row with the reduced balance, before UIManager redraws its resource panel.
        updatePanel();
        UIManager.Instance.updateResourcePanel();
    }

    /// <summary>
    /// Buys one level of skill _num (1 to 8) with resGold, following the same cached-price pattern
    /// as clickedResearchUpgrade. Other values change nothing but still refresh the panel.
    /// </summary>
    public void clickedSkillUpgrade(int _num)
    {
        int cost = 0;
        if (_num == 1)
        {
            cost = skillCost1;
            GameManager.Instance.resLvlSkill1 += 1;
        }
        else if (_num == 2)
        {
            cost = skillCost2;
            GameManager.Instance.resLvlSkill2 += 1;
        }
        else if (_num == 3)
        {
            cost = skillCost3;
            GameManager.Instance.resLvlSkill3 += 1;
        }
        else if (_num == 4)
        {
            cost = skillCost4;
            GameManager.Instance.resLvlSkill4 += 1;
        }
        else if (_num == 5)
        {
            cost = skillCost5;
            GameManager.Instance.resLvlSkill5 += 1;
        }
        else if (_num == 6)
        {
            cost = skillCost6;
            GameManager.Instance.resLvlSkill6 += 1;
        }
        else if (_num == 7)
        {
            cost = skillCost7;
            GameManager.Instance.resLvlSkill7 += 1;
        }
        else if (_num == 8)
        {
            cost = skillCost8;
            GameManager.Instance.resLvlSkill8 += 1;
        }
        // As with research, the gold check lives in updatePanel's button enabling, not here.
        GameManager.Instance.resGold -= cost;
        updatePanel();
        UIManager.Instance.updateResourcePanel();
        // Skill levels can change what UIManager's skill panel shows, so that panel is refreshed
        // too, after the resource panel.
        UIManager.Instance.updateSkillPanel();
    }

    /// <summary>
    /// Toggles skill _num in the four equip slots. If it is not in any slot, it goes into the first
    /// empty slot; otherwise its active flag is reset and its slot is cleared. This method does not
    /// check the skill's level or lock state; updatePanel disabling or hiding the equip button
    /// covers that.
    /// </summary>
    public void clickedEquipButton(int _num)
    {
        // This membership test decides between equipping and unequipping, so the equip path never
        // writes a number that is already in a slot.
        if(!(GameManager.Instance.useSkillNum1 == _num || GameManager.Instance.useSkillNum2 == _num || GameManager.Instance.useSkillNum3 == _num || GameManager.Instance.useSkillNum4 == _num))
        {
            // Slots fill in order 1 to 4. If all four are taken, no branch matches and nothing
            // changes; updatePanel normally blocks that case with Slots Full.
            if(GameManager.Instance.useSkillNum1 == 0)
            {
                GameManager.Instance.useSkillNum1 = _num;
            }
            else if(GameManager.Instance.useSkillNum2 == 0)
            {
                GameManager.Instance.useSkillNum2 = _num;
            }
            else if (GameManager.Instance.useSkillNum3 == 0)
            {
                GameManager.Instance.useSkillNum3 = _num;
            }
            else if (GameManager.Instance.useSkillNum4 == 0)
            {
                GameManager.Instance.useSkillNum4 = _num;
            }
        }
        else
        {
            // The matching skillActive flag is reset to 0 before the slot is freed, so a skill
            // taken out of the slots is no longer marked active.
            if(_num == 1)
            {
                GameManager.Instance.skillActive1 = 0;
            }
            else if (_num == 2)
            {
                GameManager.Instance.skillActive2 = 0;
            }
            else if (_num == 3)
            {
                GameManager.Instance.skillActive3 = 0;
            }
            else if (_num == 4)
            {
                GameManager.Instance.skillActive4 = 0;
            }
            else if (_num == 5)
            {
                GameManager.Instance.skillActive5 = 0;
            }
            else if (_num == 6)
            {
                GameManager.Instance.skillActive6 = 0;
            }
            else if (_num == 7)
            {
                GameManager.Instance.skillActive7 = 0;
            }
            else if (_num == 8)
            {
                GameManager.Instance.skillActive8 = 0;
            }

            // Only the first slot holding _num is cleared. One slot is enough because the equip
            // path never adds a duplicate.
            if (GameManager.Instance.useSkillNum1 == _num)
            {
                GameManager.Instance.useSkillNum1 = 0;
            }
            else if (GameManager.Instance.useSkillNum2 == _num)
            {
                GameManager.Instance.useSkillNum2 = 0;
            }
            else if (GameManager.Instance.useSkillNum3 == _num)
            {
                GameManager.Instance.useSkillNum3 = 0;
            }
            else if (GameManager.Instance.useSkillNum4 == _num)
            {
                GameManager.Instance.useSkillNum4 = 0;
            }
        }
        // Refreshing updates every row's equip label, since a freed or filled slot can switch
        // other skills between Equip and Slots Full.
        updatePanel();
        UIManager.Instance.updateSkillPanel();
    }
}
