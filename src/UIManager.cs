/*
 * Other scripts reach the one instance through Instance and call its update methods to redraw
 * panels from GameManager's fields, which hold nearly every value shown here. Combat code takes
 * effect objects from the Inspector-filled pools through getPoolObject and must activate each one
 * itself. The button handlers write back into GameManager: clickedSkillButton sets a power skill's
 * timers and deals its instant damage to the enemies EnemyManager lists, and clickedRetry asks
 * EnemyManager for a new wave. doTutorial moves DataManager's tutorial step forward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton for the main UI: resource, wave and skill panels, the tutorial steps, offline
/// gold, power skills, the defeat panel and the object pools the combat effects are taken from.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a script that reads it before this object has woken finds null; a second
    /// UIManager would replace the first.
    /// </summary>
    public static UIManager Instance;

    public static Color colorBlack = new Color(0f, 0f, 0f, 1f);
    public static Color colorBlackFaded = new Color(0f, 0f, 0f, 0.5f);
    public static Color colorCelestial = new Color(1f, 0.4f, 0.8f, 1f);
    public static Color colorCommon = new Color(0.9098039f, 0.9098039f, 0.9098039f, 1f);
    public static Color colorGreen = new Color(0.14117648f, 0.87058824f, 0.4745098f, 1f);
    public static Color colorGreenDark = new Color(0.1f, 0.5f, 0.2f, 1f);
    public static Color colorGreenDarkFaded = new Color(0.1f, 0.5f, 0.2f, 0.5f);
    public static Color colorGreyDark = new Color(0.4f, 0.4f, 0.4f, 1f);
    public static Color colorGreyLight = new Color(0.8f, 0.8f, 0.8f, 1f);
    public static Color colorGreyVeryDark = new Color(0.2f, 0.2f, 0.2f, 1f);
    public static Color colorLegendary = new Color(0.007843138f, 0.27450982f, 0.6f, 1f);
    public static Color colorMythic = new Color(0.9f, 0.3f, 0.1f, 1f);
    public static Color colorRare = new Color(0.42352942f, 0.81960785f, 0.9882353f, 1f);
    public static Color colorUltra = new Color(0.42352942f, 0.5568628f, 0.8745098f, 1f);
    /// <summary>
    /// Same value as colorGreen.
    /// </summary>
    public static Color colorUncommon = new Color(0.14117648f, 0.87058824f, 0.4745098f, 1f);
    public static Color colorWhite = new Color(1f, 1f, 1f, 1f);
    public static Color colorWhiteFaded = new Color(1f, 1f, 1f, 0.5f);
    public static Color colorYellow = new Color(1f, 0.92f, 0.016f, 1f);

    [Header("General")]
    public Camera mainCamera;
    public List<GameObject> listMaps;
    public GameObject mainMenu, loadingScreen, languagePanel, forceUpdatePanel;
    public List<Text> listLanguageButtonTexts;
    public GameObject combatObjectsParent, combatUiParent;
    public bool gameIsPaused;

    [Header("Resource Panel")]
    public Text resGoldText, resBpsText, resGemsText, resOrbsText, resSpsText;

    [Header("Wave Panel")]
    public Text waveNumText, waveHpText;
    public GameObject bossIncomingPanel, miniBossIncomingPanel, epicBossIncomingPanel;
    public GameObject highestWavePanel, wave50MilestonePanel, hardModePanel, chalModePanel;
    public Text highestWavePanelText;
    public GameObject defeatPanel;
    public GameObject enemyFocusArrow;

    [Header("Skills")]
    public Button skillButton1, skillButton2, skillButton3, skillButton4;
    public Text skillNumText1, skillNumText2, skillNumText3, skillNumText4;
    public Image skillFillYellow1, skillFillYellow2, skillFillYellow3, skillFillYellow4;
    public Image skillFillGrey1, skillFillGrey2, skillFillGrey3, skillFillGrey4;
    public Text skillTimeText1, skillTimeText2, skillTimeText3, skillTimeText4;
    public GameObject exoticSkillMelee, exoticSkillRange, exoticSkillMage;

    [Header("Modes")]
    public Image challengeMapImage, challengeMapImage1, challengeMapImage2;
    public Text challengeMapText;
    public Image epicBossImage, epicBossImage1;
    public Text epicBossText;
    public Image bountyImage, bountyImage1;
    public Text bountyText;
    public GameObject bountyNotif;
    public Image tournamentImage;
    public Text tournamentText;
    public GameObject tournamentNotif, tournBoostPanel;
    public Image orcHordeImage;
    public Text orcHordeText;
    public Image bossRushImage;
    public bool bossRushActive;
    public bool challengeMapReadyToSpawn, isLoadingChallengeMap, isPlayingChallengeMap;
    public GameObject dailyPlayButton;

    [Header("Missions")]
    public GameObject uiMissionNotif, menuMissionNotif, innerMissionNotif, innerAchieveNotif;

    [Header("Shop")]
    public GameObject iapBlackBg, iapPurchasing, iapSuccessful, iapFailed, iapAdButton;
    public GameObject packPanelMain, packStarterButton, packProButton, packEpicButton;
    public GameObject videoAdSpeedIcon;
    public float videoAdDmgBoostTimer, videoAdGoldBoostTimer;
    public Button giftButton;

    [Header("Offline Gold")]
    public GameObject offGoldYesIap, offGoldNoIap;
    public Text offGoldYesIapText, offGoldNoIapText;
    public int saveOfflineTimeAmt;

    [Header("Artifacts")]
    public GameObject artifactsLoadingNewPanel;

    [Header("Leaderboards")]
    public float updateLeaderboardTimer = 60f;

    [Header("Tutorial")]
    public GameObject tutBg, tut25NewTowersPanel, tut25Panel, tut25Parent, tutParentForMovingThings;
    public Transform tut25SummaryPanel, tut25DetailsPanel;
    public GameObject tut3Panel, tut3PlacementGlow;

    [Header("Pools")]
    public ParticleSystem goldDropBossParticles, goldDropChestParticles;
    public List<ParticleSystem> goldDropParticlesPool;
    public List<GameObject> useSpellParticlesPool, particlesLevelUp;
    public GameObject particlesBuiltTower;
    public List<GameObject> hpBarPool, shieldPool, statusEffectPool, stunEffectPool, goldLustMarkPool, goldDropPool, hitParticlesPool;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // Time.deltaTime is scaled, so only a timeScale of 0 stops the count; gameIsPaused is not
        // checked here.
        updateLeaderboardTimer += Time.deltaTime;
    }

    /// <summary>
    /// First inactive object of the pool, or null when every one is in use.
    /// </summary>
    public GameObject getPoolObject(List<GameObject> pool)
    {
        // Scans in list order, so the earliest inactive entry is handed out first. An empty pool,
        // or one with every member active, gives null, which callers must check. An object that is
        // not activated after this call is returned again by the next call. activeSelf ignores
        // parents, so an active object under an inactive parent still counts as in use.
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                return pool[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds thousands separators to a whole number written with ToString("0"), which can be far
    /// longer than any integer type, e.g. "-1234567" gives "-1,234,567".
    /// </summary>
    public string convertNumberFormat(string number)
    {
        // The sign is taken off first so it is not counted as a digit; otherwise "-123456" would
        // become "-,123,456".
        string sign = string.Empty;
        if (number.StartsWith("-"))
        {
            sign = "-";
            number = number.Substring(1);
        }
        // Commas go in from the right, which keeps the earlier positions valid: for "1234567" they
        // go in at index 4 and then 1, giving "1,234,567". Three digits or fewer, and the empty
        // string, skip the loop. The separator is always a comma, whatever the culture.
        for (int i = number.Length - 3; i > 0; i -= 3)
        {
            number = number.Insert(i, ",");
        }
        return sign + number;
    }

    public void updateResourcePanel()
    {
        // "n0" rounds to a whole number and groups with the current culture's separator, unlike
        // convertNumberFormat.
        resGoldText.text = GameManager.Instance.resGold.ToString("n0");
        resBpsText.text = GameManager.Instance.resBps.ToString("n0");
        resGemsText.text = GameManager.Instance.resGems.ToString("n0");
        resOrbsText.text = GameManager.Instance.resOrbs.ToString("n0");
        resSpsText.text = GameManager.Instance.resSps.ToString("n0");
    }

    /// <summary>
    /// Shows the wave and the HP a regular enemy of this wave starts with (see Enemy.Start).
    /// </summary>
    public void updateWavePanel()
    {
        // Each level of artifact 5 takes 2% off the base HP: at level 10, a base of 50,000 shows
        // 40,000.
        double enemyHp = GameManager.Instance.baseEnemyHp * (1 - GameManager.Instance.artLvl5 * 0.02);
        waveNumText.text = "Wave " + GameManager.Instance.onWaveNum.ToString("n0");
        // The custom "0" format never uses exponent notation, so even a huge double comes out as
        // plain digits for convertNumberFormat to group.
        waveHpText.text = convertNumberFormat(enemyHp.ToString("0")) + " HP";
    }

    public void updateSkillPanel()
    {
        skillButton1.gameObject.SetActive(GameManager.Instance.useSkillNum1 > 0);
        skillButton2.gameObject.SetActive(GameManager.Instance.useSkillNum2 > 0);
        skillButton3.gameObject.SetActive(GameManager.Instance.useSkillNum3 > 0);
        skillButton4.gameObject.SetActive(GameManager.Instance.useSkillNum4 > 0);
        skillNumText1.text = GameManager.Instance.useSkillNum1.ToString();
        skillNumText2.text = GameManager.Instance.useSkillNum2.ToString();
        skillNumText3.text = GameManager.Instance.useSkillNum3.ToString();
        skillNumText4.text = GameManager.Instance.useSkillNum4.ToString();
    }

    public void updateBossRushButton()
    {
        if (bossRushActive)
        {
            bossRushImage.color = colorWhite;
        }
        else
        {
            bossRushImage.color = colorWhiteFaded;
        }
    }

    /// <summary>
    /// Opens the new-artifact panel, which grants the artifact, once the highest wave reaches the
    /// next artifact milestone and an artifact is still missing.
    /// </summary>
    public void checkForNewArtifact()
    {
        GameManager gm = GameManager.Instance;
        // E.g. with artNextLvl 100, a highest wave of 99 returns here and 100 goes on.
        if (gm.statHighestWave < gm.artNextLvl)
        {
            return;
        }
        // With all ten artifacts above level 0, reaching a milestone opens nothing.
        if (gm.artLvl1 == 0 || gm.artLvl2 == 0 || gm.artLvl3 == 0 || gm.artLvl4 == 0 || gm.artLvl5 == 0
            || gm.artLvl6 == 0 || gm.artLvl7 == 0 || gm.artLvl8 == 0 || gm.artLvl9 == 0 || gm.artLvl10 == 0)
        {
            artifactsLoadingNewPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Pays one regular enemy's base gold per 10 seconds away, plus 10% per weight of the offline
    /// gold cards, doubled with the offline perk.
    /// </summary>
    public void doOfflineGold(int seconds)
    {
        // 1 up to wave 600, 2 from 601 to 2500, 3 above 2500.
        int baseGold = 1;
        if (GameManager.Instance.onWaveNum > 2500)
        {
            baseGold = 3;
        }
        else if (GameManager.Instance.onWaveNum > 600)
        {
            baseGold = 2;
        }
        // Each cardOfflineGoldN value counts N times and each unit adds 10%: cardOfflineGold1 at 1
        // and cardOfflineGold3 at 2 weigh 7, giving 70%.
        int bonusPercent = 10 * (GameManager.Instance.cardOfflineGold1 + GameManager.Instance.cardOfflineGold2 * 2
            + GameManager.Instance.cardOfflineGold3 * 3 + GameManager.Instance.cardOfflineGold4 * 4 + GameManager.Instance.cardOfflineGold5 * 5);
        // Only whole 10-second blocks count, so 59 seconds pays as 50. Trace: 3600 seconds at wave
        // 700 with a 70% bonus gives 360 × 2 = 720, plus 504 makes 1224, and 2448 with the offline
        // perk. The bonus is truncated by integer division too.
        int gold = seconds / 10 * baseGold;
        gold += gold * bonusPercent / 100;
        if (GameManager.Instance.iapOfflineGold)
        {
            gold *= 2;
        }
        GameManager.Instance.resGold += gold;
        GameManager.Instance.statGoldEarned += gold;
        saveOfflineTimeAmt = seconds;
        updateResourcePanel();
        if (GameManager.Instance.iapOfflineGold)
        {
            offGoldYesIapText.text = "+" + gold.ToString("n0");
            offGoldYesIap.SetActive(true);
        }
        else
        {
            offGoldNoIapText.text = "+" + gold.ToString("n0");
            offGoldNoIap.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the current tutorial step. Steps 2, 4 and 5 are run by the panels the player uses
    /// (summon, build, level up); step 6 ends the tutorial and lets the waves start.
    /// </summary>
    public void doTutorial()
    {
        // Step 1 moves straight to 2; step 3 only shows its panels and leaves the number as it is.
        // Any other step does nothing, including 99, which step 6 sets, so later calls are
        // ignored.
        if (DataManager.Instance.onTutNum == 1)
        {
            tut25NewTowersPanel.SetActive(true);
            DataManager.Instance.onTutNum = 2;
        }
        else if (DataManager.Instance.onTutNum == 3)
        {
            tut3Panel.SetActive(true);
            tut3PlacementGlow.SetActive(true);
        }
        else if (DataManager.Instance.onTutNum == 6)
        {
            DataManager.Instance.onTutNum = 99;
            tutBg.SetActive(false);
            DataManager.Instance.saveData(false);
        }
    }

    /// <summary>
    /// Handler of skill slot buttons 1-4: starts the equipped power skill and its cooldown.
    /// </summary>
    public void clickedSkillButton(int _slot)
    {
        GameManager gm = GameManager.Instance;
        // A slot other than 2, 3 or 4, such as 0 or 5, reads slot 1.
        int skillNum = gm.useSkillNum1;
        if (_slot == 2)
        {
            skillNum = gm.useSkillNum2;
        }
        else if (_slot == 3)
        {
            skillNum = gm.useSkillNum3;
        }
        else if (_slot == 4)
        {
            skillNum = gm.useSkillNum4;
        }
        float activeTime = gm.getMaxSkillActiveTime(skillNum);
        float cooldownTime = gm.getMaxSkillCooldownTime(skillNum);
        // Artifact 10 gives an artLvl10 percent chance that the skill has no cooldown.
        if (Random.Range(0, 100) < gm.artLvl10)
        {
            // Random.Range with ints gives 0 to 99, so an artLvl10 of 5 frees the cooldown on
            // rolls 0 to 4, and 100 or more always does.
            cooldownTime = 0f;
        }
        if (skillNum == 1)
        {
            gm.skillActive1 = activeTime;
            gm.skillCooldown1 = cooldownTime;
        }
        else if (skillNum == 2)
        {
            gm.skillActive2 = activeTime;
            gm.skillCooldown2 = cooldownTime;
        }
        else if (skillNum == 3)
        {
            gm.skillActive3 = activeTime;
            gm.skillCooldown3 = cooldownTime;
        }
        else if (skillNum == 4)
        {
            gm.skillActive4 = activeTime;
            gm.skillCooldown4 = cooldownTime;
        }
        else if (skillNum == 5)
        {
            gm.skillActive5 = activeTime;
            gm.skillCooldown5 = cooldownTime;
        }
        else if (skillNum == 6)
        {
            gm.skillActive6 = activeTime;
            gm.skillCooldown6 = cooldownTime;
        }
        else if (skillNum == 7)
        {
            gm.skillActive7 = activeTime;
            gm.skillCooldown7 = cooldownTime;
        }
        else if (skillNum == 8)
        {
            gm.skillActive8 = activeTime;
            gm.skillCooldown8 = cooldownTime;
        }
        else
        {
            // A number outside 1 to 8, such as 0 from an empty slot, leaves before the use is
            // counted, missions are checked or the sound plays.
            return;
        }
        gm.statPowerSpellsUsed++;
        gm.checkMissionCompletion();
        SoundManager.Instance.playSkill();

        // Walking a copy means that, if takeDamage removes a dying enemy from listCurrEnemies, no
        // enemy is skipped. Skills 2, 4, 5, 7 and 8 have no instant effect here, only the timers
        // set above.
        List<Enemy> enemies = new List<Enemy>(EnemyManager.Instance.listCurrEnemies);
        if (skillNum == 1)
        {
            int level = gm.resLvlSkill1;
            // Level L deals L² × (150 + 25(L − 1)), computed in int: level 1 gives 150, level 3
            // gives 9 × 200 = 1800, and level 0 gives 0, which is raised to the 150 floor.
            double dmg = level * level * (150 + (level - 1) * 25);
            if (dmg < 150)
            {
                dmg = 150;
            }
            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].removeShield();
                enemies[i].takeDamage(dmg, false, null, true, false);
            }
        }
        else if (skillNum == 3)
        {
            // 5% per level: at level 4 an enemy with 1000 HP loses 20%, or 200, and a boss of any
            // kind loses 100. Levels of 0 or below are raised to 5%.
            int percent = 5 + (gm.resLvlSkill3 - 1) * 5;
            if (percent < 5)
            {
                percent = 5;
            }
            for (int i = 0; i < enemies.Count; i++)
            {
                double dmg = enemies[i].currHp * percent / 100;
                if (enemies[i].isBoss || enemies[i].isMiniBoss || enemies[i].isEpicBoss || enemies[i].isBountyBoss)
                {
                    dmg /= 2;
                }
                enemies[i].takeDamage(dmg, false, null, true, false);
            }
        }
        else if (skillNum == 6)
        {
            // The sum of getDps over towers standing on a spot (onPlaceNum above 0), times the
            // level with a minimum of 1: towers of 100 and 250 DPS at level 3 hit every enemy for
            // 1050. With no placed tower the hit is 0.
            int mult = gm.resLvlSkill6;
            if (mult < 1)
            {
                mult = 1;
            }
            double dmg = 0;
            for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
            {
                if (TowerManager.Instance.listTowers[i].onPlaceNum > 0)
                {
                    dmg += TowerManager.Instance.listTowers[i].getDps(false, false, false);
                }
            }
            dmg *= mult;
            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].takeDamage(dmg, false, null, true, false);
            }
        }
    }

    /// <summary>
    /// Retry button of the defeat panel: starts the lost wave again.
    /// </summary>
    public void clickedRetry()
    {
        // A click is ignored unless the defeat panel shows, so a second click cannot ask for
        // another wave.
        if (!defeatPanel.activeSelf)
        {
            return;
        }
        defeatPanel.SetActive(false);
        EnemyManager.Instance.needNewWave = true;
    }
}
