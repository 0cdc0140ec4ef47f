/*
 * Drives one hero on the board: each frame it keeps or finds a target in range, plays a random
 * attack clip, and a third of the way through that clip fires a pooled projectile whose crit,
 * damage and bounce values are rolled at that moment. The stat getters turn the subclass's speed
 * and range categories plus many global upgrade levels into attack interval, damage, crit chance
 * and cooldowns, and getDmg and getCritDmg build on getDps. loadData restores saved fields,
 * assigns subClass and animator, which Update and every getter read, and puts the tower on its
 * saved slot. Exotic towers never attack and instead cycle a 15-second active and a cooldown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Tower : MonoBehaviour
{
    [Header("Initialization")]
    public int onPlaceNum;
    /// <summary>
    /// Challenge-map slot, set by the build cell; [NonSerialized] keeps JsonUtility from writing
    /// it, so saveData never stores it.
    /// </summary>
    [NonSerialized] public int onPlaceNumChallenge;
    public bool isUnlocked = false;
    [Header("General")]
    public int attPriority;
    [Header("Upgrades")]
    public int level = 0;
    public int levelCost = 0;
    public double baseDps = 0;
    /// <summary>
    /// Feeds the getDps factor 1 + (tierLevel - 1) * 0.25: tier 1 gives ×1, tier 3 gives ×1.5, tier
    /// 0 gives ×0.75.
    /// </summary>
    public int tierLevel = 0;
    public int currTierAmt = 0;
    public int lastTierAmt = 0;
    public int nextTierAmt = 0;
    public int nextLevelMilestone = 0;
    /// <summary>
    /// Applied as a plain factor in getDps, so 1 leaves damage unchanged and 1.2 adds 20%.
    /// </summary>
    public float milestonesBonus;
    [Header("Spells")]
    [NonSerialized] public float spellActiveTimer = 0;
    /// <summary>
    /// Seconds until the next spell; reloaded from getSpellCooldownTime or getExoticCooldownTime
    /// when the tower is loaded, built or casts.
    /// </summary>
    [NonSerialized] public float spellCooldownTimer = 0;
    /// <summary>
    /// Set when a normal tower casts; dealDmg reads it to give ranger projectiles their bounces.
    /// </summary>
    [NonSerialized] public bool isCastingSpell = false;
    [Header("Stats")]
    public int statKills = 0;
    [Header("Enemy Stuff")]
    [NonSerialized] public Enemy targetEnemy;
    /// <summary>
    /// Target captured when an attack starts; dealDmg runs later through Invoke and shoots at this
    /// enemy even if targetEnemy has changed, then clears it.
    /// </summary>
    Enemy savedEnemy;
    /// <summary>
    /// Crit flag and damage rolled in dealDmg and copied into the projectile.
    /// </summary>
    bool savedEnemyIsCrit;
    double savedEnemyDmg;
    [NonSerialized] public TowerSubClass subClass;
    [NonSerialized] public Animator animator;
    /// <summary>
    /// Seconds accumulated since the last attack, in game-speed time; it stops growing once it
    /// reaches 10.
    /// </summary>
    float attSpeedTimer;

    //SAVING & LOADING -------------------
    public string saveData()
    {
        // JsonUtility writes the public fields not marked [NonSerialized], so timers, targets,
        // component references and the private attack state are not saved.
        return JsonUtility.ToJson(this);
    }

    public void loadData(string _loadData)
    {
        // Only fields present in the JSON are overwritten; fields missing from the string keep
        // their current values.
        JsonUtility.FromJsonOverwrite(_loadData, this);
        //these are always set regardless
        subClass = GetComponent<TowerSubClass>();
        animator = GetComponent<Animator>();
        //if it has places onto placement, spawn it
        if (onPlaceNum > 0)
        {
            // onPlaceNum is 1-based, hence the - 1; the tower is moved onto the slot, registered
            // as its occupant and counted as active.
            transform.position = TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].gameObject.transform.position;
            TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].thisTower = this;
            TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].updatePlacementObject();
            TowerManager.Instance.numActiveTowers += 1;
        }
        // Seeds a full cooldown so a freshly loaded tower does not cast at once.
        if (!subClass.isExoticTower)
        {
            spellCooldownTimer = getSpellCooldownTime(false);
        }
        else
        {
            spellCooldownTimer = getExoticCooldownTime();
        }
    }

    //----------------------------

    Enemy getTargetEnemy()
    {
        // lowHpTemp starts at infinity so any finite HP beats it; highHpTemp starts at 0, so under
        // priority 1 an enemy at 0 HP or less is never picked.
        Enemy targetTemp = null;
        float distTemp = Mathf.Infinity;
        double highHpTemp = 0;
        double lowHpTemp = Mathf.Infinity;
        if (attPriority == 3)
        {
            return null;
        }
        for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.isInGameArea)
            {
                // Skips the current target and the enemy being shot, and skips enemies whose
                // shieldType equals this tower's towerType.
                if (thisEnemy != targetEnemy && thisEnemy != savedEnemy && subClass.towerType != thisEnemy.shieldType)
                {
                    Vector3 diff = thisEnemy.transform.position - transform.position;
                    // Range is checked with getRange on each enemy. Example with priority 0:
                    // enemies at 3 and 5 units and range 6 both qualify and the one at 3 wins; on
                    // equal distances the earlier one in the list stays, since the test is strict.
                    if (diff.magnitude <= getRange(false))
                    {
                        if (attPriority == 0)
                        {
                            if (diff.magnitude < distTemp)
                            {
                                distTemp = diff.magnitude;
                                targetTemp = thisEnemy;
                            }
                        }
                        else if (attPriority == 1)
                        {
                            if (thisEnemy.currHp > highHpTemp)
                            {
                                highHpTemp = thisEnemy.currHp;
                                targetTemp = thisEnemy;
                            }
                        }
                        else if (attPriority == 2)
                        {
                            if (thisEnemy.currHp < lowHpTemp)
                            {
                                lowHpTemp = thisEnemy.currHp;
                                targetTemp = thisEnemy;
                            }
                        }
                    }
                }
            }
        }
        return targetTemp;
    }

    void attackEnemy()
    {
        // The integer Range excludes its upper bound, so 0, 1 or 2 picks one of three attack
        // clips.
        int randNum = UnityEngine.Random.Range(0, 3);
        if (randNum == 0)
        {
            animator.Play("Attack1");
        }
        else if (randNum == 1)
        {
            animator.Play("Attack2");
        }
        else if (randNum == 2)
        {
            animator.Play("Attack3");
        }

        float currAnimLength = animator.GetCurrentAnimatorStateInfo(0).length;
        // Interval in real seconds: getAttSpeed 1.0 at 2x speed gives 0.5.
        float attInterval = getAttSpeed(false) / GameManager.Instance.settings2xSpeed;
        // The clip speeds up only when it is longer than the interval; shorter clips play at normal
        // speed.
        if (currAnimLength > attInterval)
        {
            // Example: a 0.8 s clip against a 0.5 s interval plays at speed 1.6, and its effective
            // length becomes 0.5 s.
            float speedMultiplier = currAnimLength / attInterval;
            animator.SetFloat("AnimSpeed", speedMultiplier);
            currAnimLength *= attInterval / currAnimLength;
        }
        else
        {
            animator.SetFloat("AnimSpeed", 1f);
        }
        // Captured here because dealDmg fires later and targetEnemy can be cleared or replaced
        // meanwhile.
        savedEnemy = targetEnemy;

        float animLengthMultiper = 0.33f;
        // The projectile leaves a third of the way through the effective clip: 0.5 s × 0.33 =
        // 0.165 s. Invoke calls by method name, so renaming dealDmg stops the call.
        float triggerProjLaunchTime = currAnimLength * animLengthMultiper;
        Invoke("dealDmg", triggerProjLaunchTime);
    }

    void dealDmg()
    {
        if (savedEnemy != null)
        {
            // The roll is a float in 0–100 and crit chance is an integer percent: chance 10 crits
            // when the roll is 10 or below, and 100 or more always crits.
            float critRoll = UnityEngine.Random.Range(0, 100f);
            if (critRoll <= getCritChance(false))
            {
                savedEnemyIsCrit = true;
                savedEnemyDmg = getCritDmg(false);
            }
            else
            {
                savedEnemyIsCrit = false;
                savedEnemyDmg = getDmg(false);
            }
            // If this hit is predicted to kill, the tower drops the target now, so Update
            // retargets next frame while the projectile is still flying.
            if (savedEnemy.currHp - savedEnemyDmg <= 0)
            {
                targetEnemy = null;
            }
        }

        // No projectile is fired at an enemy that is gone or already at 0 HP.
        if (savedEnemy != null && savedEnemy.currHp > 0)
        {
            Projectile projectileTemp = null;
            // Takes the first inactive projectile in the pool; when all are active the shot is
            // skipped.
            for (int i = 0; i < subClass.projectilePool.Count; i++)
            {
                if (!subClass.projectilePool[i].gameObject.activeSelf)
                {
                    projectileTemp = subClass.projectilePool[i];
                    break;
                }
            }
            if (projectileTemp != null)
            {
                // Launched half a unit above the tower's pivot.
                projectileTemp.transform.position = transform.position + new Vector3(0, 0.5f, 0);
                projectileTemp.fromTower = this;
                projectileTemp.targetEnemy = savedEnemy;
                projectileTemp.dmgAmt = savedEnemyDmg;
                projectileTemp.isCrit = savedEnemyIsCrit;
                // Ranger projectiles (towerType 2) gain bounces only while isCastingSpell is set;
                // the count and the share of damage each bounce deals depend on towerID.
                if (subClass.towerType == 2) 
                {
                    //ranger bounce
                    if (isCastingSpell)
                    {
                        if (subClass.towerID == 222)
                        {
                            projectileTemp.bouncesRemaining = 1;
                            projectileTemp.bounceDmgRatio = 0.25f;
                        }
                        else if (subClass.towerID == 242)
                        {
                            //luna
                            projectileTemp.bouncesRemaining = 1;
                            projectileTemp.bounceDmgRatio = 0.33f;
                        }
                        else if (subClass.towerID == 252)
                        {
                            //dog
                            projectileTemp.bouncesRemaining = 2;
                            projectileTemp.bounceDmgRatio = 0.4f;
                        }
                        else if (subClass.towerID == 271)
                        {
                            //druid G
                            projectileTemp.bouncesRemaining = 2;
                            projectileTemp.bounceDmgRatio = 0.5f;
                        }
                        else if (subClass.towerID == 281)
                        {
                            //sentinel
                            projectileTemp.bouncesRemaining = 3;
                            projectileTemp.bounceDmgRatio = 0.75f;
                        }
                    }
                }
                // Activated last, after every field is set.
                projectileTemp.gameObject.SetActive(true);
            }
        }
        // Cleared so the next getTargetEnemy scan can choose this enemy again.
        savedEnemy = null;
    }

    /// <summary>
    /// Returns seconds between attacks. Example: Average (1.0) with resLvlAttSpeed 4 gives 1.0 ×
    /// 0.8 = 0.8; with skill 4 active and resLvlSkill4 2 it becomes 0.72. bypassSkills leaves out
    /// only the timed skill.
    /// </summary>
    public float getAttSpeed(bool bypassSkills)
    {
        float speedToUse = 0;
        if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
        {
            speedToUse = 2f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
        {
            speedToUse = 1.5f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
        {
            speedToUse = 1f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
        {
            speedToUse = 0.75f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
        {
            speedToUse = 0.5f;
        }
        speedToUse *= 1 - (GameManager.Instance.resLvlAttSpeed * 0.05f);
        if (!bypassSkills)
        {
            if (GameManager.Instance.skillActive4 > 0)
            {
                speedToUse *= 1 - (GameManager.Instance.resLvlSkill4 * 0.05f);
            }
        }
        // The exotic melee perk speeds up melee towers only while the exotic melee tower is placed
        // on the normal map.
        if (TowerManager.Instance.exoticMelee.onPlaceNum > 0)
        {
            if (GameManager.Instance.exotic1Tree6 == 1)
            {
                if (subClass.towerType == 1)
                {
                    speedToUse *= 0.9f;
                }
            }
        }
        // Floor of 0.1 s: resLvlAttSpeed 20 would otherwise give 0, which getDps divides by.
        if (speedToUse <= 0.1f)
        {
            speedToUse = 0.1f;
        }
        return speedToUse;
    }

    /// <summary>
    /// Returns whole damage per second. nextLevel previews +8 base DPS and nextMilestone previews a
    /// ×1.1 step; most bonuses multiply one after another, while artifacts and cards first add up
    /// inside their own group.
    /// </summary>
    public double getDps(bool bypassSkills, bool nextLevel, bool nextMilestone)
    {
        double dmgToUse = baseDps;
        if (nextLevel)
        {
            dmgToUse += 8;
        }
        dmgToUse *= subClass.handicap;
        float baseAttSpeed = 0;
        float currAttSpeed = 0;
        if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
        {
            baseAttSpeed = 2f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
        {
            baseAttSpeed = 1.5f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
        {
            baseAttSpeed = 1f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
        {
            baseAttSpeed = 0.75f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
        {
            baseAttSpeed = 0.5f;
        }
        currAttSpeed = getAttSpeed(bypassSkills);
        // Converts faster attacks into more DPS: Average base 1.0 over a current 0.8 s gives
        // ×1.25, so baseDps 100 becomes 125 before the other factors.
        dmgToUse *= baseAttSpeed / currAttSpeed;  //multiplier for attSpeed upgrade/perks/etc
        dmgToUse *= milestonesBonus;
        if (nextMilestone)
        {
            dmgToUse *= 1.10f;  //showing what it would be if you reach the next milestone
        }
        //collections bonus
        if (subClass.rarity == 1)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl1 * 0.05f;
        }
        else if (subClass.rarity == 2)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl2 * 0.1f;
        }
        else if (subClass.rarity == 3)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl3 * 0.15f;
        }
        else if (subClass.rarity == 4)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl4 * 0.2f;
        }
        else if (subClass.rarity == 5)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl5 * 0.25f;
        }
        else if (subClass.rarity == 6)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl6 * 0.3f;
        }
        else if (subClass.rarity == 7)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl7 * 0.35f;
        }
        else if (subClass.rarity == 8)
        {
            dmgToUse *= 1 + GameManager.Instance.heroColl8 * 0.75f;
        }
        dmgToUse *= 1 + ((tierLevel - 1) * 0.25f);          //tier lvl bonus
        dmgToUse *= 1 + GameManager.Instance.adMilestones * 0.1f;
        //resources
        dmgToUse *= 1 + (GameManager.Instance.resLvlDamage * 0.1f);
        dmgToUse *= 1 + (GameManager.Instance.auraLvl1 * 0.1f);
        // Artifact levels add up before multiplying: artLvl1 5 and a melee tower with artLvl2 2
        // give 1 + 0.10 + 0.12 = 1.22.
        float artifactMult = 1;
        artifactMult += GameManager.Instance.artLvl1 * 0.02f;   //all damage
        if (subClass.towerType == 1)
        {
            artifactMult += GameManager.Instance.artLvl2 * 0.06f;   //melee damage
        }
        else if (subClass.towerType == 2)
        {
            artifactMult += GameManager.Instance.artLvl3 * 0.06f;   //range damage
        }
        else if (subClass.towerType == 3)
        {
            artifactMult += GameManager.Instance.artLvl4 * 0.06f;   //mage damage
        }
        dmgToUse *= artifactMult;
        //cards
        float cardMult = 1;
        cardMult += GameManager.Instance.cardAllDmg1 * 0.02f;   //all damage
        cardMult += GameManager.Instance.cardAllDmg2 * 0.04f;
        cardMult += GameManager.Instance.cardAllDmg3 * 0.06f;
        cardMult += GameManager.Instance.cardAllDmg4 * 0.08f;
        cardMult += GameManager.Instance.cardAllDmg5 * 0.1f;
        if (subClass.towerType == 1)
        {
            cardMult += GameManager.Instance.cardMeleeDmg1 * 0.04f;   //melee damage
            cardMult += GameManager.Instance.cardMeleeDmg2 * 0.08f;
            cardMult += GameManager.Instance.cardMeleeDmg3 * 0.12f;
            cardMult += GameManager.Instance.cardMeleeDmg4 * 0.16f;
            cardMult += GameManager.Instance.cardMeleeDmg5 * 0.2f;
        }
        else if (subClass.towerType == 2)
        {
            cardMult += GameManager.Instance.cardRangeDmg1 * 0.04f;
            cardMult += GameManager.Instance.cardRangeDmg2 * 0.08f;
            cardMult += GameManager.Instance.cardRangeDmg3 * 0.12f;
            cardMult += GameManager.Instance.cardRangeDmg4 * 0.16f;
            cardMult += GameManager.Instance.cardRangeDmg5 * 0.2f;
        }
        else if (subClass.towerType == 3)
        {
            cardMult += GameManager.Instance.cardMageDmg1 * 0.04f;
            cardMult += GameManager.Instance.cardMageDmg2 * 0.08f;
            cardMult += GameManager.Instance.cardMageDmg3 * 0.12f;
            cardMult += GameManager.Instance.cardMageDmg4 * 0.16f;
            cardMult += GameManager.Instance.cardMageDmg5 * 0.2f;
        }
        dmgToUse *= cardMult;
        // Timed boosts are skipped when bypassSkills is true, which the build menu uses for its
        // shown damage: skill 2, the ad boost and the exotic melee tower's active, which gives
        // ×1.5 to every tower.
        if (!bypassSkills)
        {
            //skills & others
            if (GameManager.Instance.skillActive2 > 0)
            {
                dmgToUse *= 1 + (GameManager.Instance.resLvlSkill2 * 0.25f);
            }
            if (UIManager.Instance.videoAdDmgBoostTimer > 0)
            {
                dmgToUse *= 2;
            }
            if (TowerManager.Instance.exoticMelee.spellActiveTimer > 0)
            {
                dmgToUse *= 1.5;
            }
        }
        //exotics
        if (TowerManager.Instance.exoticMelee.onPlaceNum > 0)
        {
            if (subClass.towerType == 1)
            {
                dmgToUse *= 1 + (GameManager.Instance.exotic1Tree2 * 0.1f);   //exotic1 physical warrior perks
            }
            dmgToUse *= 1 + (GameManager.Instance.exotic1Tree3 * 0.05f);   //exotic1 all hero perks
        }
        if (TowerManager.Instance.exoticRange.onPlaceNum > 0)
        {
            if (subClass.towerType == 2)
            {
                dmgToUse *= 1 + (GameManager.Instance.exotic2Tree2 * 0.1f);
            }
        }
        if (TowerManager.Instance.exoticMage.onPlaceNum > 0)
        {
            if (subClass.towerType == 3)
            {
                dmgToUse *= 1 + (GameManager.Instance.exotic3Tree2 * 0.1f);
            }
        }
        dmgToUse *= 1 + GameManager.Instance.generalTree1 * 0.1f;
        if (GameManager.Instance.iap2xHeroDamage == true)
        {
            dmgToUse *= 2;
        }
        if (GameManager.Instance.iapTournBoost == true && GameManager.Instance.tournActive == true)
        {
            dmgToUse *= 2;
        }
        //round it
        dmgToUse = Math.Round(dmgToUse, 0);
        return dmgToUse;
    }

    public double getDmg(bool bypassSkills)
    {
        // Damage per hit is DPS times seconds per attack: 125 DPS at 0.8 s gives 100. The product
        // is not rounded again.
        double dpsToUse = getDps(bypassSkills, false, false);
        return dpsToUse * getAttSpeed(bypassSkills);
    }

    public double getCritDmg(bool bypassSkills)
    {
        // Starts at twice the normal hit, then crit-only bonuses multiply in and the result is
        // rounded like getDps.
        double dmgToUse = getDmg(bypassSkills) * 2;
        //skills & others
        dmgToUse *= 1 + (GameManager.Instance.resLvlCritDamage * 0.1f);
        dmgToUse *= 1 + (GameManager.Instance.artLvl7 * 0.05f); //endless rage artifact
        float cardMult = 1;
        cardMult += GameManager.Instance.cardCritDmg1 * 0.03f;   //crit dmg
        cardMult += GameManager.Instance.cardCritDmg2 * 0.06f;
        cardMult += GameManager.Instance.cardCritDmg3 * 0.09f;
        cardMult += GameManager.Instance.cardCritDmg4 * 0.12f;
        cardMult += GameManager.Instance.cardCritDmg5 * 0.15f;
        dmgToUse *= cardMult;

        if (TowerManager.Instance.exoticMelee.onPlaceNum > 0) {
            dmgToUse *= 1 + (GameManager.Instance.exotic1Tree4 * 0.05f); //exotic1 melee perks
        }
        dmgToUse *= 1 + GameManager.Instance.generalTree3 * 0.10f;
        //round it
        dmgToUse = Math.Round(dmgToUse, 0);
        return dmgToUse;
    }

    public int getCritChance(bool bypassSkills)
    {
        // Integer percent compared against dealDmg's 0–100 roll; no cap is applied here.
        int chanceToUse = subClass.baseCritChance;
        chanceToUse += GameManager.Instance.resLvlCritChance;
        chanceToUse += GameManager.Instance.artLvl6;   //assassination artifact
        if (!bypassSkills)
        {
            if (GameManager.Instance.skillActive8 > 0)
            {
                chanceToUse += (GameManager.Instance.resLvlSkill8 * 2);
            }
        }
        float cardMult = 0;
        cardMult += GameManager.Instance.cardCritChance1 * 0.5f;   //crit chance
        cardMult += GameManager.Instance.cardCritChance2 * 1.0f;
        cardMult += GameManager.Instance.cardCritChance3 * 1.5f;
        cardMult += GameManager.Instance.cardCritChance4 * 2.0f;
        cardMult += GameManager.Instance.cardCritChance5 * 2.5f;
        // The weighted card sum is truncated by the cast: three cardCritChance1 give 1.5, which
        // adds 1.
        chanceToUse += (int)cardMult;

        if (TowerManager.Instance.exoticMage.onPlaceNum > 0)
        {
            chanceToUse += GameManager.Instance.exotic3Tree4;
        }
        chanceToUse += GameManager.Instance.generalTree2;
        return chanceToUse;
    }

    public float getRange(bool bypassSkills)
    {
        // Radius in world units. Example: Average 6 with resLvlRange 2 gives 6 × 1.2 = 7.2; all
        // bonuses add into one multiplier.
        float rangeToUse = 0;
        if (subClass.enumRange == TowerSubClass.EnumRange.VeryShort)
        {
            rangeToUse = 4.5f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Short)
        {
            rangeToUse = 5.25f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Average)
        {
            rangeToUse = 6f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Long)
        {
            rangeToUse = 7.25f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.VeryLong)
        {
            rangeToUse = 8.5f;
        }
        float rangeMult = 1;
        //resources
        rangeMult += (GameManager.Instance.resLvlRange * 0.10f);
        //cards
        rangeMult += GameManager.Instance.cardRange1 * 0.005f;
        rangeMult += GameManager.Instance.cardRange2 * 0.01f;
        rangeMult += GameManager.Instance.cardRange3 * 0.015f;
        rangeMult += GameManager.Instance.cardRange4 * 0.02f;
        rangeMult += GameManager.Instance.cardRange5 * 0.025f;
        if (TowerManager.Instance.exoticRange.onPlaceNum > 0)
        {
            rangeMult += GameManager.Instance.exotic2Tree3 * 0.05f; //exotic2 all hero perks
        }
        rangeToUse *= rangeMult;

        return rangeToUse;
    }

    public float getSpellCooldownTime(bool bypassSkills)
    {
        // Example: a 30 s subclass cooldown with resLvlSpellCd 4 gives 30 × 0.8 = 24 s.
        float timeToUse = subClass.activeCooldownTime;
        timeToUse *= 1 - (GameManager.Instance.resLvlSpellCd * 0.05f);
        if (TowerManager.Instance.exoticMage.onPlaceNum > 0)
        {
            timeToUse *= 1 - (GameManager.Instance.exotic3Tree3 * 0.02f);
        }
        return timeToUse;
    }

    public float getExoticCooldownTime()
    {
        // Starts at 120 s and drops 10 s per level of the matching exotic tree: level 3 gives 90
        // s; a towerType outside 1–3 keeps 120.
        float timeToUse = 120;
        if (subClass.towerType == 1)
        {
            timeToUse -= GameManager.Instance.exotic1Tree5 * 10f;
        }
        else if (subClass.towerType == 2)
        {
            timeToUse -= GameManager.Instance.exotic2Tree5 * 10f;
        }
        else if (subClass.towerType == 3)
        {
            timeToUse -= GameManager.Instance.exotic3Tree5 * 10f;
        }
        return timeToUse;
    }

    void Update()
    {
        // Order of the early returns: nothing runs until the game is loaded or while the tower is
        // unplaced for the current map mode; pause forces the Idle clip; the defeat panel freezes
        // everything. Timers then advance in game-speed time.
        if (!SceneLoadManager.Instance.gameIsLoaded)
        {
            return;
        }
        if (UIManager.Instance.isPlayingChallengeMap == false && UIManager.Instance.isLoadingChallengeMap == false)
        {
            //normal map
            if (onPlaceNum == 0)
            {
                return;
            }
        }
        if (UIManager.Instance.isPlayingChallengeMap == true || UIManager.Instance.isLoadingChallengeMap == true)
        {
            //challenge map
            if (onPlaceNumChallenge == 0)
            {
                return;
            }
        }
        if (UIManager.Instance.gameIsPaused == true)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                animator.Play("Idle");
            }
            return;
        }
        if (UIManager.Instance.defeatPanel.activeSelf)
        {
            return;
        }
        float deltaTimeToUse = Time.deltaTime * GameManager.Instance.settings2xSpeed;
        if (!subClass.isExoticTower)    //all normal towers
        {
            //spell timers
            if (TowerManager.Instance.exoticMage.spellActiveTimer > 0 &&
                spellCooldownTimer > 2f && spellCooldownTimer < 999f)
            {
                spellCooldownTimer = 2f;
            }
            if (spellCooldownTimer > 0)
            {
                spellCooldownTimer -= deltaTimeToUse;
            }
        }
        else    //exotic towers have a special active
        {
            // Exotic cycle: while the active runs nothing else happens; when the cooldown crosses
            // zero a 15-second active starts, the cooldown reloads, the Spell clip plays and the
            // UI element for the matching towerID is shown.
            if (spellActiveTimer > 0)
            {
                spellActiveTimer -= deltaTimeToUse;
                return;
            }
            if (spellCooldownTimer > 0)
            {
                spellCooldownTimer -= deltaTimeToUse;
                if (spellCooldownTimer <= 0)
                {
                    spellActiveTimer = 15;
                    spellCooldownTimer = getExoticCooldownTime();
                    //play animation
                    animator.Play("Spell");
                    if (subClass.towerID == 191)
                    {
                        //exotic 1
                        UIManager.Instance.exoticSkillMelee.SetActive(true);
                    }
                    else if (subClass.towerID == 291)
                    {
                        //exotic 2
                        UIManager.Instance.exoticSkillRange.SetActive(true);
                    }
                    else if (subClass.towerID == 391)
                    {
                        //exotic 3
                        UIManager.Instance.exoticSkillMage.SetActive(true);
                    }
                }
            }
            // Exotic towers always return here and never attack.
            return;
        }
        if (attSpeedTimer < 10)
        {
            attSpeedTimer += deltaTimeToUse;
        }
        //renew enemy if the current is dead or missing
        if (targetEnemy == null || targetEnemy.currHp <= 0)
        {
            targetEnemy = null;
            targetEnemy = getTargetEnemy();
        }
        // With nothing to attack and no focus enemy, the frame stops here.
        if (targetEnemy == null && TowerManager.Instance.focusEnemy == null)
        {
            targetEnemy = getTargetEnemy();
            return;
        }
        //make sure current enemy is still within range
        if (targetEnemy != null)
        {
            Vector3 diff = targetEnemy.transform.position - transform.position;
            if (diff.magnitude > getRange(false))
            {
                targetEnemy = null;
                return;
            }
        }
        Enemy focusEnemy = TowerManager.Instance.focusEnemy;
        // A focus enemy set on TowerManager takes over whenever it is within this tower's range.
        if (focusEnemy != null && focusEnemy.currHp >= 0 && focusEnemy != targetEnemy)
        {
            Vector3 diff = focusEnemy.transform.position - transform.position;
            if (diff.magnitude <= getRange(false))
            {
                targetEnemy = focusEnemy;
            }
        }
        if (targetEnemy == null)
        {
            return;
        }
        //make it look at current enemy
        this.transform.localRotation = UtilityMethods.SmoothlyLook(this.transform, 
            new Vector3(targetEnemy.transform.position.x, this.transform.position.y, targetEnemy.transform.position.z));
        //launch projectile if attSpeed ready
        if (attSpeedTimer >= getAttSpeed(false))
        {
            // The timer resets to 0, dropping any excess beyond the interval.
            attSpeedTimer = 0;
            attackEnemy();
            // A ready spell fires on an attack tick. isCastingSpell is set after attackEnemy, but
            // dealDmg runs later through Invoke, so this same attack already sees it.
            if (spellCooldownTimer <= 0)
            {
                isCastingSpell = true;
                spellCooldownTimer = getSpellCooldownTime(false);
                // Particles come from a pool and are skipped if none is free; they sit just above
                // the ground at the tower's x and z.
                GameObject particlesTemp = UIManager.Instance.getPoolObject(UIManager.Instance.useSpellParticlesPool);
                if (particlesTemp != null)
                {
                    particlesTemp.transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
                    particlesTemp.SetActive(true);
                }
                //stats
                if (GameManager.Instance.m4Num == 3)
                {
                    GameManager.Instance.m4CurrVal += 1;
                }
                else if (GameManager.Instance.m5Num == 3)
                {
                    GameManager.Instance.m5CurrVal += 1;
                }
                else if (GameManager.Instance.m6Num == 3)
                {
                    GameManager.Instance.m6CurrVal += 1;
                }
                GameManager.Instance.statHeroSkillsUsed += 1;
                GameManager.Instance.checkMissionCompletion();
            }
        }
    }
}
