/*
 * Holds the player's whole game state as public fields on one scene object reached through the
 * static Instance, and runs the rules that change that state per wave, per second and on a server
 * clock. JsonUtility turns the serialized fields into a JSON string and back, so fields marked
 * NonSerialized and the private timers last only for the session. completedWave updates stats,
 * rewards and mission progress, raises baseEnemyHp for the next wave, then saves; calcNewEnemyHp
 * repeats that per-wave growth over a range. Update drives one-second counters, skill timers and
 * their buttons. While connected to PlayFab it calls checkTimes every 20 seconds and pushes
 * leaderboard statistics. checkTimes fetches server time before title data, so every date-based
 * panel reads that one clock.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour, so Unity calls Awake, Update and OnApplicationQuit on it; every method here
/// also reads and writes UIManager, LoginManager, EnemyManager and DataManager through their
/// Instance fields.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake. Methods in this class mix Instance.x and plain x, which reach the same
	/// fields only while one GameManager exists; with more than one, Instance points at whichever
	/// woke last.
	/// </summary>
	public static GameManager Instance;

	/// <summary>
	/// Awake runs before any Start in the scene, so other scripts can use Instance from their own
	/// Start.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	[Header("General")]
	public string playerName;
	public int onVersionNum;
	/// <summary>
	/// Serialized, so once checkTimes sets it, it survives saves. While it is true,
	/// updateLeaderboards returns at once and updateTournLeaderboards sends a score of 0.
	/// </summary>
	public bool isAutoBanned;

	[Header("Resources")]
	public int resGold;
	public int resGems;
	public int resBps;
	public int resOrbs;
	public int resSps;
	/// <summary>
	/// Dates in this class are stored as strings from DateTime.ToString and read back with
	/// Convert.ToDateTime, and both use the current culture. An empty string means not yet set, and
	/// the first successful checkTimes fills each one.
	/// </summary>
	public string lastGiftDate;

	[Header("Maps")]
	public int onMapNum;
	/// <summary>
	/// completedWave advances this, and stops advancing it once it reaches 20000.
	/// </summary>
	public int onWaveNum;
	/// <summary>
	/// completedWave clears both of these after every advance.
	/// </summary>
	public bool waveAttempted;
	public bool movedTower;
	/// <summary>
	/// Sunday and Wednesday as System.DayOfWeek numbers. checkTimes opens tournaments on those two
	/// days, and day2 sets the countdown target.
	/// </summary>
	private const int day1 = 0;
	private const int day2 = 3;

	[Header("Skill Tree")]
	public int generalTree1;
	public int generalTree2;
	public int generalTree3;
	public int generalTree4;
	public int generalTree5;
	public int generalTree6;
	public int generalTree7;
	public int exotic1Tree1;
	public int exotic1Tree2;
	public int exotic1Tree3;
	public int exotic1Tree4;
	public int exotic1Tree5;
	public int exotic1Tree6;
	public int exotic2Tree1;
	public int exotic2Tree2;
	public int exotic2Tree3;
	public int exotic2Tree4;
	public int exotic2Tree5;
	public int exotic2Tree6;
	public int exotic3Tree1;
	public int exotic3Tree2;
	public int exotic3Tree3;
	public int exotic3Tree4;
	public int exotic3Tree5;
	public int exotic3Tree6;

	[Header("Enemies")]
	public double baseEnemyHp;
	public double baseHpAtHighestWave;

	[Header("Boss Rush")]
	public int maxBossRushWave;

	[Header("Hero Collections")]
	public int heroColl1;
	public int heroColl2;
	public int heroColl3;
	public int heroColl4;
	public int heroColl5;
	public int heroColl6;
	public int heroColl7;
	public int heroColl8;

	[Header("Auras")]
	public int auraLvl1;
	public int auraLvl2;
	public int auraLvl3;
	public int auraLvl4;
	public int auraLvl5;
	public int auraLvl6;
	public int auraLvl7;
	public int auraLvl8;
	public int auraLvl9;
	public int auraLvl10;
	public int auraLvl11;
	public int auraLvl12;

	[Header("Artifacts")]
	public int artNextLvl;
	public int artLvl1;
	public int artLvl2;
	public int artLvl3;
	public int artLvl4;
	public int artLvl5;
	public int artLvl6;
	public int artLvl7;
	public int artLvl8;
	public int artLvl9;
	public int artLvl10;

	[Header("IAPs")]
	public bool iap2xAdRewards;
	public bool iap2xGameSpeed;
	/// <summary>
	/// Seconds left on a temporary speed boost. Update lowers it once per second and, at zero,
	/// resets settings2xSpeed unless iap2xGameSpeed is set.
	/// </summary>
	public int iap2xSpeedTemp;
	public bool iap2xGoldDrop;
	public bool iap2xHeroDamage;
	public bool iap2xRarerHeroes;
	public bool iapSkipAds;
	public bool iapTournBoost;
	public bool iapStarterPack;
	public bool iapProPack;
	public bool iapEpicPack;
	public bool iapOfflineGold;
	public bool iapAdsBundle;
	public bool iapSlayerBundle;
	public bool iapProgressBundle;

	[Header("Offline Gold")]
	public string lastPlayTime;

	[Header("Daily Play")]
	public string dailyPlayNextTime;
	public int dailyPlayConsecDays;

	[Header("Bounties")]
	public int bountySpawns;
	public string bountyLastDate;
	/// <summary>
	/// bountyStatus is set by checkTimes and notConnectedUiAdjustments: 3 at highest wave 500 or
	/// more, 1 below that, 4 when not connected. It is NonSerialized, so it is recomputed each
	/// session.
	/// </summary>
	[NonSerialized]
	public int bountyStatus;
	public int bountyEnemy;
	public double bountyCurrHp;
	public double bountyMaxHp;
	[NonSerialized]
	public bool bountyIsSpawned;
	public bool bountyBoss1Healed;

	[Header("Tournament")]
	public bool tournClaimedReward;
	/// <summary>
	/// tournActive gates tournament scoring in completedWave and the 30-second tournament push in
	/// Update. Only the tournament branch of checkTimes sets it to true.
	/// </summary>
	[NonSerialized]
	public bool tournActive;
	public int tournBracket;
	public int tournScore;
	public string tournLastDate;
	/// <summary>
	/// Copied from PlayFab title data on each checkTimes, not saved; tournOnType 1 and 2 pick the
	/// scoring rule in completedWave.
	/// </summary>
	[NonSerialized]
	public string tournOnDate;
	[NonSerialized]
	public int tournOnType;
	/// <summary>
	/// 1 Play, 2 running, 3 Claim, 4 none open, 5 not connected, as set in checkTimes and
	/// notConnectedUiAdjustments.
	/// </summary>
	[NonSerialized]
	public int tournStatus;

	[Header("Challenge Map")]
	public string challengeMapNextDate;
	public int challengeMapKillRecord;

	[Header("Epic Boss")]
	public string epicBossNextTime;
	public int epicBossNum;
	public double epicBossHp;

	[Header("Orc Horde")]
	public int orcHordeNextTime;
	[NonSerialized]
	public int orcHordeActiveTime;

	[Header("Video Ads")]
	public int adMilestones;
	public int adsWatched;

	[Header("Research")]
	public int resLvlDamage;
	public int resLvlAttSpeed;
	public int resLvlCritChance;
	public int resLvlCritDamage;
	public int resLvlRange;
	public int resLvlSpellCd;
	public int resLvlSkill1;
	public int resLvlSkill2;
	public int resLvlSkill3;
	public int resLvlSkill4;
	public int resLvlSkill5;
	public int resLvlSkill6;
	public int resLvlSkill7;
	public int resLvlSkill8;

	[Header("Tourney Cards")]
	public int cardAllDmg1;
	public int cardAllDmg2;
	public int cardAllDmg3;
	public int cardAllDmg4;
	public int cardAllDmg5;
	public int cardMeleeDmg1;
	public int cardMeleeDmg2;
	public int cardMeleeDmg3;
	public int cardMeleeDmg4;
	public int cardMeleeDmg5;
	public int cardRangeDmg1;
	public int cardRangeDmg2;
	public int cardRangeDmg3;
	public int cardRangeDmg4;
	public int cardRangeDmg5;
	public int cardMageDmg1;
	public int cardMageDmg2;
	public int cardMageDmg3;
	public int cardMageDmg4;
	public int cardMageDmg5;
	public int cardCritChance1;
	public int cardCritChance2;
	public int cardCritChance3;
	public int cardCritChance4;
	public int cardCritChance5;
	public int cardCritDmg1;
	public int cardCritDmg2;
	public int cardCritDmg3;
	public int cardCritDmg4;
	public int cardCritDmg5;
	public int cardRange1;
	public int cardRange2;
	public int cardRange3;
	public int cardRange4;
	public int cardRange5;
	public int cardBaseGold1;
	public int cardBaseGold2;
	public int cardBaseGold3;
	public int cardBaseGold4;
	public int cardBaseGold5;
	public int card3xGold1;
	public int card3xGold2;
	public int card3xGold3;
	public int card3xGold4;
	public int card3xGold5;
	public int cardOfflineGold1;
	public int cardOfflineGold2;
	public int cardOfflineGold3;
	public int cardOfflineGold4;
	public int cardOfflineGold5;
	public int cardBossGold1;
	public int cardBossGold2;
	public int cardBossGold3;
	public int cardBossGold4;
	public int cardBossGold5;
	public int cardBossScrolls1;
	public int cardBossScrolls2;
	public int cardBossScrolls3;
	public int cardBossScrolls4;
	public int cardBossScrolls5;
	public int cardBossGems1;
	public int cardBossGems2;
	public int cardBossGems3;
	public int cardBossGems4;
	public int cardBossGems5;
	public int cardHordeGold1;
	public int cardHordeGold2;
	public int cardHordeGold3;
	public int cardHordeGold4;
	public int cardHordeGold5;
	public int cardEpicBossRes1;
	public int cardEpicBossRes2;
	public int cardEpicBossRes3;
	public int cardEpicBossRes4;
	public int cardEpicBossRes5;
	public int cardWaveScrolls1;
	public int cardWaveScrolls2;
	public int cardWaveScrolls3;
	public int cardWaveScrolls4;
	public int cardWaveScrolls5;
	public int cardMissionGems1;
	public int cardMissionGems2;
	public int cardMissionGems3;
	public int cardMissionGems4;
	public int cardMissionGems5;
	public int cardChallengeHp1;
	public int cardChallengeHp2;
	public int cardChallengeHp3;
	public int cardChallengeHp4;
	public int cardChallengeHp5;
	public int cardChallengeOrbs1;
	public int cardChallengeOrbs2;
	public int cardChallengeOrbs3;
	public int cardChallengeOrbs4;
	public int cardChallengeOrbs5;
	public int cardBossRushWave1;
	public int cardBossRushWave2;
	public int cardBossRushWave3;
	public int cardBossRushWave4;
	public int cardBossRushWave5;
	public int cardRarestHero1;
	public int cardRarestHero2;
	public int cardRarestHero3;
	public int cardRarestHero4;
	public int cardRarestHero5;
	public int cardTierExp1;
	public int cardTierExp2;
	public int cardTierExp3;
	public int cardTierExp4;
	public int cardTierExp5;

	[Header("Skills")]
	public int useSkillNum1;
	public int useSkillNum2;
	public int useSkillNum3;
	public int useSkillNum4;
	/// <summary>
	/// While one of these is positive, Update drains skillCooldown1 to 4 (by slot number) a second
	/// time each frame. Nothing in this class sets them.
	/// </summary>
	[NonSerialized]
	public float useSkillCooldown1;
	[NonSerialized]
	public float useSkillCooldown2;
	[NonSerialized]
	public float useSkillCooldown3;
	[NonSerialized]
	public float useSkillCooldown4;
	/// <summary>
	/// Remaining cooldown per skill number. These are serialized, so cooldowns persist through a
	/// save, while the skillActive timers below are not and end on reload.
	/// </summary>
	public float skillCooldown1;
	public float skillCooldown2;
	public float skillCooldown3;
	public float skillCooldown4;
	public float skillCooldown5;
	public float skillCooldown6;
	public float skillCooldown7;
	public float skillCooldown8;
	[NonSerialized]
	public float skillActive1;
	[NonSerialized]
	public float skillActive2;
	[NonSerialized]
	public float skillActive3;
	[NonSerialized]
	public float skillActive4;
	[NonSerialized]
	public float skillActive5;
	[NonSerialized]
	public float skillActive6;
	[NonSerialized]
	public float skillActive7;
	[NonSerialized]
	public float skillActive8;

	[Header("Missions")]
	public int m1Num;
	public int m1CurrVal;
	public int m1NeedVal;
	public int m2Num;
	public int m2CurrVal;
	public int m2NeedVal;
	public int m3Num;
	public int m3CurrVal;
	public int m3NeedVal;
	public int m4Num;
	public int m4CurrVal;
	public int m4NeedVal;
	public int m5Num;
	public int m5CurrVal;
	public int m5NeedVal;
	public int m6Num;
	public int m6CurrVal;
	public int m6NeedVal;
	public int m7Num;
	public int m7CurrVal;
	public int m7NeedVal;
	public int m8Num;
	public int m8CurrVal;
	public int m8NeedVal;
	public int m9Num;
	public int m9CurrVal;
	public int m9NeedVal;

	[Header("Settings")]
	public float settings2xSpeed;
	public bool settingsSpeedyWaves;
	public bool settingsAutoRestart;
	public bool settingsSounds;
	public bool settingsMusic;
	public int settingsLanguage;

	[Header("Achievements")]
	public int achLvl0;
	public int achLvl1;
	public int achLvl2;
	public int achLvl3;
	public int achLvl4;
	public int achLvl5;
	public int achLvl6;
	public int achLvl7;
	public int achLvl8;
	public int achLvl9;
	public int achLvl10;
	public int achLvl11;
	public int achLvl12;
	public int achLvl13;

	[Header("Ach Stats")]
	public int statTimePlayed;
	public int statHighestWave;
	public int statMissionsCompleted;
	public int statEnemiesKilled;
	public int statMiniBossesKilled;
	public int statBossesKilled;
	public int statChestsKilled;
	public int statEpicBossesKilled;
	public int statOrcHordeKills;
	public int statCritHits;
	public int statHeroSkillsUsed;
	public int statPowerSpellsUsed;
	public int statHeroLevels;
	public int statLevelMilestones;
	public int statHeroTiers;
	public int statHeroCollections;

	[Header("Misc Stats")]
	public int statPrestiges;
	public int statTotalWaves;
	public int statGoldEarned;
	public int statBpsEarned;
	public int statGemsEarned;
	public int statHeroesUnlocked;
	public int statMoneySpent;
	public int statCurrRunTime;

	[Header("Leaderboards")]
	public int leadHighestWave;
	public int leadTotalWaves;
	public int leadEnemiesKilled;
	public int leadChalMapKills;
	public int leadEpicBossKills;
	public int leadOrcHordeKills;
	public int leadMoneyDaily;

	[Header("Versions")]
	public int hasV2;
	public int hasV3;
	public int hasV4;
	public int hasV5;
	public int hasV6;
	public int hasV7;
	public int hasV8;
	public int hasV9;

	/// <summary>
	/// currTime is the last server time from checkTimes. clickedGiftReward compares dates against
	/// it, so it is only as fresh as the last successful check.
	/// </summary>
	[NonSerialized]
	[Header("Misc")]
	public DateTime currTime;
	/// <summary>
	/// Private, so not saved. updateLeaderboardsTimer starts at 60 so the first push happens on the
	/// first connected frame.
	/// </summary>
	private float timePlayedTimer;
	private float timeCheckTimer;
	private float updateLeaderboardsTimer = 60f;
	private float updateTournLeaderboardsTimer;
	/// <summary>
	/// Serialized, so each of these panels opens at most once per save.
	/// </summary>
	public bool hasShowedHardPanel;
	public bool hasShowedChalPanel;

	private void OnApplicationQuit()
	{
		DataManager.Instance.saveData(true);
	}

	/// <summary>
	/// JsonUtility.ToJson writes public and SerializeField fields of supported types.
	/// NonSerialized, private, const and static fields are left out, so currTime, the timers and
	/// the live status fields are never saved.
	/// </summary>
	public string saveData()
	{
		return JsonUtility.ToJson(this);
	}

	/// <summary>
	/// FromJsonOverwrite sets only the fields present in the JSON. Any others keep their current
	/// values, so an older save missing newer fields leaves those at their defaults.
	/// </summary>
	public void loadData(string _loadData)
	{
		JsonUtility.FromJsonOverwrite(_loadData, this);
	}

	/// <summary>
	/// Runs when a wave is cleared. It updates counters and mission progress, grants the first-time
	/// scroll reward, scores the tournament, advances one wave (or up to the next multiple of 5 in
	/// boss rush) while growing baseEnemyHp, spawns the next wave, then saves.
	/// </summary>
	public void completedWave()
	{
		statTotalWaves++;
		leadTotalWaves++;
		// Offers each pack once wave 15 is cleared, if it is not owned and play time is under
		// 10800, 28800 or 86400 seconds. Update hides each button when play time passes its limit.
		if (onWaveNum == 15)
		{
			if (!Instance.iapStarterPack && Instance.statTimePlayed < 10800)
			{
				UIManager.Instance.packStarterButton.SetActive(true);
			}
			if (!Instance.iapProPack && Instance.statTimePlayed < 28800)
			{
				UIManager.Instance.packProButton.SetActive(true);
			}
			if (!Instance.iapEpicPack && Instance.statTimePlayed < 86400)
			{
				UIManager.Instance.packEpicButton.SetActive(true);
			}
		}
		// Only the first mission slot from m7 to m9 whose Num is 3 is updated, and its progress
		// only rises.
		if (m7Num == 3)
		{
			if (onWaveNum > m7CurrVal)
			{
				m7CurrVal = onWaveNum;
			}
		}
		else if (m8Num == 3)
		{
			if (onWaveNum > m8CurrVal)
			{
				m8CurrVal = onWaveNum;
			}
		}
		else if (m9Num == 3 && onWaveNum > m9CurrVal)
		{
			m9CurrVal = onWaveNum;
		}
		// Set to the current wave even when it is lower than an earlier value, unlike
		// statHighestWave below.
		leadHighestWave = onWaveNum;
		if (onWaveNum > statHighestWave)
		{
			statHighestWave = onWaveNum;
			// The full-hp test must run before baseHpAtHighestWave changes. A boss at full hp is
			// refilled to the new, larger max, while a damaged boss keeps its hp. The test uses
			// exact double equality with 35 times the old snapshot.
			bool epicBossWasFull = false;
			if (epicBossHp == calcEpicBossMaxHp())
			{
				epicBossWasFull = true;
			}
			// Snapshots the hp base of the wave just cleared, before the loop below adds the next
			// wave's growth.
			baseHpAtHighestWave = baseEnemyHp;
			if (epicBossWasFull)
			{
				epicBossHp = calcEpicBossMaxHp();
			}
			// One scroll plus the wave-scroll card counts weighted 1 to 5; with cardWaveScrolls1 =
			// 1 and cardWaveScrolls3 = 2 the reward is 1 + 1 + 6 = 8.
			int scrollReward = 1;
			scrollReward += Instance.cardWaveScrolls1;
			scrollReward += Instance.cardWaveScrolls2 * 2;
			scrollReward += Instance.cardWaveScrolls3 * 3;
			scrollReward += Instance.cardWaveScrolls4 * 4;
			scrollReward += Instance.cardWaveScrolls5 * 5;
			resBps += scrollReward;
			UIManager.Instance.updateResourcePanel();
			Instance.statBpsEarned += scrollReward;
			UIManager.Instance.highestWavePanelText.text = "+" + scrollReward.ToString();
			UIManager.Instance.highestWavePanel.SetActive(true);
		}
		if (tournActive)
		{
			if (tournOnType == 1)
			{
				// Wave count dominates and a shorter run breaks ties within a wave. Wave 100 after
				// 3600 seconds of run time scores 10,000,000 + 82,800 = 10,082,800, and only a
				// higher score replaces the stored one.
				int timeScore = 100000 * onWaveNum + (86400 - statCurrRunTime);
				if (timeScore > tournScore)
				{
					tournScore = timeScore;
				}
			}
			else if (tournOnType == 2)
			{
				tournScore++;
			}
		}
		// Runs after the mission and stat fields above are updated, so notifications reflect this
		// wave.
		checkMissionCompletion();
		// At wave 20000 the same wave is spawned again without advancing; the hp growth, panel
		// checks and save below are all skipped.
		if (onWaveNum == 20000)
		{
			EnemyManager.Instance.spawnNewWave();
			return;
		}
		if (onWaveNum % 50 == 0)
		{
			UIManager.Instance.wave50MilestonePanel.SetActive(true);
		}
		UIManager.Instance.checkForNewArtifact();
		// In boss rush the wave jumps to the next multiple of 5. From wave 12, 5 - 2 = 3 steps
		// reach 15; from 15, 5 - 0 = 5 steps reach 20. Each step adds its own hp growth.
		int wavesToAdvance = 1;
		if (UIManager.Instance.bossRushActive)
		{
			wavesToAdvance = 5 - onWaveNum % 5;
		}
		for (int i = 0; i < wavesToAdvance; i++)
		{
			onWaveNum++;
			// Each factor is a step function of the new wave number. Factors 1 to 7 grow from wave
			// 0 (factor1 is 0 below wave 20), and factors 8 to 14 stay at 1 until their start
			// wave, then jump and keep rising in fixed steps. For example, at wave 2000 factor8 is
			// 2, and at 2200 it is 4.
			int factor1 = onWaveNum / 20;
			int factor2 = 1 + onWaveNum / 50;
			int factor3 = 1 + onWaveNum / 120;
			int factor4 = 1 + 2 * (onWaveNum / 250);
			int factor5 = 1 + 2 * (onWaveNum / 400);
			int factor6 = 1 + 3 * (onWaveNum / 750);
			int factor7 = 1 + 3 * (onWaveNum / 1000);
			int factor8 = 1;
			if (onWaveNum >= 2000)
			{
				int over2000 = onWaveNum - 2000;
				factor8 = 2 + 2 * (over2000 / 200);
			}
			int factor9 = 1;
			if (onWaveNum >= 3500)
			{
				int over3500 = onWaveNum - 3500;
				factor9 = 3 + 3 * (over3500 / 150);
			}
			int factor10 = 1;
			if (onWaveNum >= 5000)
			{
				int over5000 = onWaveNum - 5000;
				factor10 = 4 + 4 * (over5000 / 100);
			}
			int factor11 = 1;
			if (onWaveNum >= 10000)
			{
				int over10000 = onWaveNum - 10000;
				factor11 = 5 + 5 * (over10000 / 100);
			}
			int factor12 = 1;
			if (onWaveNum >= 12500)
			{
				int over12500 = onWaveNum - 12500;
				factor12 = 6 + 6 * (over12500 / 100);
			}
			int factor13 = 1;
			if (onWaveNum >= 15000)
			{
				int over15000 = onWaveNum - 15000;
				factor13 = 7 + 7 * (over15000 / 100);
			}
			int factor14 = 1;
			if (onWaveNum >= 17500)
			{
				int over17500 = onWaveNum - 17500;
				factor14 = 10 + 10 * (over17500 / 100);
			}
			// The gain is (2 + product of factors) times the wave. Wave 10 gives factor1 = 0, so 2
			// * 10 = 20. Wave 21 gives every factor 1, so 3 * 21 = 63. Wave 60 gives 3 * 2 = 6, so
			// 8 * 60 = 480. The product is formed in float and then widened to double.
			float hpFactor = 2f + (float)factor1 * factor2 * factor3 * factor4 * factor5 * factor6 * factor7 * factor8 * factor9 * factor10 * factor11 * factor12 * factor13 * factor14;
			double hpGain = (double)hpFactor * onWaveNum;
			// Rounding keeps baseEnemyHp a whole number; calcNewEnemyHp rounds the same way, so
			// the two stay in step.
			hpGain = Math.Round(hpGain, 0);
			baseEnemyHp += hpGain;
		}
		waveAttempted = false;
		movedTower = false;
		// Wave thresholds 600 and 2500 open these panels once each, and the flags are saved.
		if (onWaveNum > 600 && !hasShowedHardPanel)
		{
			UIManager.Instance.hardModePanel.SetActive(true);
			hasShowedHardPanel = true;
		}
		if (onWaveNum > 2500 && !hasShowedChalPanel)
		{
			UIManager.Instance.chalModePanel.SetActive(true);
			hasShowedChalPanel = true;
		}
		// These calls run after onWaveNum and baseEnemyHp are updated. DataManager's save comes
		// last, so the saved state includes the new wave.
		UIManager.Instance.updateBossRushButton();
		EnemyManager.Instance.spawnNewWave();
		UIManager.Instance.updateWavePanel();
		DataManager.Instance.saveData(false);
	}

	/// <summary>
	/// Decides which notification markers show. Each else-if chain stops at the first ready slot or
	/// achievement, which is enough since the result is a single flag per chain.
	/// </summary>
	public void checkMissionCompletion()
	{
		bool missionReady = false;
		bool achievementReady = false;
		// A slot is ready when progress reaches its need, so a slot whose NeedVal is 0 counts as
		// ready at once.
		if (m1CurrVal >= m1NeedVal)
		{
			missionReady = true;
		}
		else if (m2CurrVal >= m2NeedVal)
		{
			missionReady = true;
		}
		else if (m3CurrVal >= m3NeedVal)
		{
			missionReady = true;
		}
		else if (m4CurrVal >= m4NeedVal)
		{
			missionReady = true;
		}
		else if (m5CurrVal >= m5NeedVal)
		{
			missionReady = true;
		}
		else if (m6CurrVal >= m6NeedVal)
		{
			missionReady = true;
		}
		else if (m7CurrVal >= m7NeedVal)
		{
			missionReady = true;
		}
		else if (m8CurrVal >= m8NeedVal)
		{
			missionReady = true;
		}
		else if (m9CurrVal >= m9NeedVal)
		{
			missionReady = true;
		}
		// The "> 0" guard skips achievements whose level has passed 6, where getAchNeededValues
		// returns 0. Achievement 4 counts mini-bosses and bosses together.
		if (statTimePlayed >= getAchNeededValues(0) && getAchNeededValues(0) > 0)
		{
			achievementReady = true;
		}
		else if (statHighestWave >= getAchNeededValues(1) && getAchNeededValues(1) > 0)
		{
			achievementReady = true;
		}
		else if (statMissionsCompleted >= getAchNeededValues(2) && getAchNeededValues(2) > 0)
		{
			achievementReady = true;
		}
		else if (statEnemiesKilled >= getAchNeededValues(3) && getAchNeededValues(3) > 0)
		{
			achievementReady = true;
		}
		else if (statMiniBossesKilled + statBossesKilled >= getAchNeededValues(4) && getAchNeededValues(4) > 0)
		{
			achievementReady = true;
		}
		else if (statChestsKilled >= getAchNeededValues(5) && getAchNeededValues(5) > 0)
		{
			achievementReady = true;
		}
		else if (statEpicBossesKilled >= getAchNeededValues(6) && getAchNeededValues(6) > 0)
		{
			achievementReady = true;
		}
		else if (statOrcHordeKills >= getAchNeededValues(7) && getAchNeededValues(7) > 0)
		{
			achievementReady = true;
		}
		else if (statCritHits >= getAchNeededValues(8) && getAchNeededValues(8) > 0)
		{
			achievementReady = true;
		}
		else if (statHeroSkillsUsed >= getAchNeededValues(9) && getAchNeededValues(9) > 0)
		{
			achievementReady = true;
		}
		else if (statPowerSpellsUsed >= getAchNeededValues(10) && getAchNeededValues(10) > 0)
		{
			achievementReady = true;
		}
		else if (statHeroLevels >= getAchNeededValues(11) && getAchNeededValues(11) > 0)
		{
			achievementReady = true;
		}
		else if (statHeroTiers >= getAchNeededValues(12) && getAchNeededValues(12) > 0)
		{
			achievementReady = true;
		}
		else if (statHeroCollections >= getAchNeededValues(13) && getAchNeededValues(13) > 0)
		{
			achievementReady = true;
		}
		// The two outer markers show if either kind is ready, and the inner markers tell which.
		// With nothing ready, all four are hidden.
		if (missionReady || achievementReady)
		{
			UIManager.Instance.uiMissionNotif.SetActive(true);
			UIManager.Instance.menuMissionNotif.SetActive(true);
			if (achievementReady)
			{
				UIManager.Instance.innerAchieveNotif.SetActive(true);
			}
			else
			{
				UIManager.Instance.innerAchieveNotif.SetActive(false);
			}
			if (missionReady)
			{
				UIManager.Instance.innerMissionNotif.SetActive(true);
			}
			else
			{
				UIManager.Instance.innerMissionNotif.SetActive(false);
			}
		}
		else
		{
			UIManager.Instance.uiMissionNotif.SetActive(false);
			UIManager.Instance.menuMissionNotif.SetActive(false);
			UIManager.Instance.innerAchieveNotif.SetActive(false);
			UIManager.Instance.innerMissionNotif.SetActive(false);
		}
	}

	/// <summary>
	/// Threshold table keyed by achievement id 0 to 13 and that achievement's current level. Levels
	/// 0 to 6 return rising targets, while any other level or id returns 0, which callers read as
	/// maxed. For example, achLvl1 = 2 returns 50, met once statHighestWave reaches 50.
	/// </summary>
	public int getAchNeededValues(int achNum)
	{
		// Compared with statTimePlayed, which counts seconds, so the targets run from 3600 (one
		// hour) to 345600 (four days).
		if (achNum == 0)
		{
			if (achLvl0 == 0)
			{
				return 3600;
			}
			if (achLvl0 == 1)
			{
				return 21600;
			}
			if (achLvl0 == 2)
			{
				return 43200;
			}
			if (achLvl0 == 3)
			{
				return 86400;
			}
			if (achLvl0 == 4)
			{
				return 172800;
			}
			if (achLvl0 == 5)
			{
				return 259200;
			}
			if (achLvl0 == 6)
			{
				return 345600;
			}
			return 0;
		}
		if (achNum == 1)
		{
			if (achLvl1 == 0)
			{
				return 15;
			}
			if (achLvl1 == 1)
			{
				return 30;
			}
			if (achLvl1 == 2)
			{
				return 50;
			}
			if (achLvl1 == 3)
			{
				return 80;
			}
			if (achLvl1 == 4)
			{
				return 120;
			}
			if (achLvl1 == 5)
			{
				return 180;
			}
			if (achLvl1 == 6)
			{
				return 250;
			}
			return 0;
		}
		if (achNum == 2)
		{
			if (achLvl2 == 0)
			{
				return 5;
			}
			if (achLvl2 == 1)
			{
				return 15;
			}
			if (achLvl2 == 2)
			{
				return 30;
			}
			if (achLvl2 == 3)
			{
				return 50;
			}
			if (achLvl2 == 4)
			{
				return 75;
			}
			if (achLvl2 == 5)
			{
				return 105;
			}
			if (achLvl2 == 6)
			{
				return 150;
			}
			return 0;
		}
		if (achNum == 3)
		{
			if (achLvl3 == 0)
			{
				return 200;
			}
			if (achLvl3 == 1)
			{
				return 1000;
			}
			if (achLvl3 == 2)
			{
				return 10000;
			}
			if (achLvl3 == 3)
			{
				return 50000;
			}
			if (achLvl3 == 4)
			{
				return 250000;
			}
			if (achLvl3 == 5)
			{
				return 750000;
			}
			if (achLvl3 == 6)
			{
				return 2500000;
			}
			return 0;
		}
		// Compared with statMiniBossesKilled plus statBossesKilled in checkMissionCompletion.
		if (achNum == 4)
		{
			if (achLvl4 == 0)
			{
				return 10;
			}
			if (achLvl4 == 1)
			{
				return 75;
			}
			if (achLvl4 == 2)
			{
				return 250;
			}
			if (achLvl4 == 3)
			{
				return 1000;
			}
			if (achLvl4 == 4)
			{
				return 5000;
			}
			if (achLvl4 == 5)
			{
				return 10000;
			}
			if (achLvl4 == 6)
			{
				return 25000;
			}
			return 0;
		}
		if (achNum == 5)
		{
			if (achLvl5 == 0)
			{
				return 10;
			}
			if (achLvl5 == 1)
			{
				return 75;
			}
			if (achLvl5 == 2)
			{
				return 250;
			}
			if (achLvl5 == 3)
			{
				return 1000;
			}
			if (achLvl5 == 4)
			{
				return 5000;
			}
			if (achLvl5 == 5)
			{
				return 10000;
			}
			if (achLvl5 == 6)
			{
				return 25000;
			}
			return 0;
		}
		if (achNum == 6)
		{
			if (achLvl6 == 0)
			{
				return 1;
			}
			if (achLvl6 == 1)
			{
				return 3;
			}
			if (achLvl6 == 2)
			{
				return 8;
			}
			if (achLvl6 == 3)
			{
				return 15;
			}
			if (achLvl6 == 4)
			{
				return 25;
			}
			if (achLvl6 == 5)
			{
				return 45;
			}
			if (achLvl6 == 6)
			{
				return 75;
			}
			return 0;
		}
		if (achNum == 7)
		{
			if (achLvl7 == 0)
			{
				return 100;
			}
			if (achLvl7 == 1)
			{
				return 500;
			}
			if (achLvl7 == 2)
			{
				return 1500;
			}
			if (achLvl7 == 3)
			{
				return 5000;
			}
			if (achLvl7 == 4)
			{
				return 10000;
			}
			if (achLvl7 == 5)
			{
				return 20000;
			}
			if (achLvl7 == 6)
			{
				return 50000;
			}
			return 0;
		}
		if (achNum == 8)
		{
			if (achLvl8 == 0)
			{
				return 250;
			}
			if (achLvl8 == 1)
			{
				return 1000;
			}
			if (achLvl8 == 2)
			{
				return 10000;
			}
			if (achLvl8 == 3)
			{
				return 50000;
			}
			if (achLvl8 == 4)
			{
				return 250000;
			}
			if (achLvl8 == 5)
			{
				return 750000;
			}
			if (achLvl8 == 6)
			{
				return 2500000;
			}
			return 0;
		}
		if (achNum == 9)
		{
			if (achLvl9 == 0)
			{
				return 100;
			}
			if (achLvl9 == 1)
			{
				return 500;
			}
			if (achLvl9 == 2)
			{
				return 1500;
			}
			if (achLvl9 == 3)
			{
				return 5000;
			}
			if (achLvl9 == 4)
			{
				return 10000;
			}
			if (achLvl9 == 5)
			{
				return 20000;
			}
			if (achLvl9 == 6)
			{
				return 50000;
			}
			return 0;
		}
		if (achNum == 10)
		{
			if (achLvl10 == 0)
			{
				return 5;
			}
			if (achLvl10 == 1)
			{
				return 20;
			}
			if (achLvl10 == 2)
			{
				return 50;
			}
			if (achLvl10 == 3)
			{
				return 100;
			}
			if (achLvl10 == 4)
			{
				return 250;
			}
			if (achLvl10 == 5)
			{
				return 500;
			}
			if (achLvl10 == 6)
			{
				return 1000;
			}
			return 0;
		}
		if (achNum == 11)
		{
			if (achLvl11 == 0)
			{
				return 50;
			}
			if (achLvl11 == 1)
			{
				return 250;
			}
			if (achLvl11 == 2)
			{
				return 750;
			}
			if (achLvl11 == 3)
			{
				return 2000;
			}
			if (achLvl11 == 4)
			{
				return 5000;
			}
			if (achLvl11 == 5)
			{
				return 10000;
			}
			if (achLvl11 == 6)
			{
				return 25000;
			}
			return 0;
		}
		if (achNum == 12)
		{
			if (achLvl12 == 0)
			{
				return 1;
			}
			if (achLvl12 == 1)
			{
				return 3;
			}
			if (achLvl12 == 2)
			{
				return 8;
			}
			if (achLvl12 == 3)
			{
				return 15;
			}
			if (achLvl12 == 4)
			{
				return 25;
			}
			if (achLvl12 == 5)
			{
				return 45;
			}
			if (achLvl12 == 6)
			{
				return 75;
			}
			return 0;
		}
		if (achNum == 13)
		{
			if (achLvl13 == 0)
			{
				return 1;
			}
			if (achLvl13 == 1)
			{
				return 3;
			}
			if (achLvl13 == 2)
			{
				return 6;
			}
			if (achLvl13 == 3)
			{
				return 10;
			}
			if (achLvl13 == 4)
			{
				return 16;
			}
			if (achLvl13 == 5)
			{
				return 24;
			}
			if (achLvl13 == 6)
			{
				return 35;
			}
			return 0;
		}
		// Any id outside 0 to 13 falls through to 0.
		return 0;
	}

	/// <summary>
	/// The epic boss's full hp is 35 times the snapshot. A snapshot of 1000 gives 35000, and
	/// completedWave's full-hp check relies on this exact product.
	/// </summary>
	public double calcEpicBossMaxHp()
	{
		return baseHpAtHighestWave * 35.0;
	}

	/// <summary>
	/// Adds to startHp the same per-wave growth completedWave adds on reaching each wave i, for
	/// every wave from startWave to endWave inclusive. If startWave is greater than endWave, the
	/// loop does not run and startHp comes back unchanged.
	/// </summary>
	public double calcNewEnemyHp(double startHp, int startWave, int endWave)
	{
		double totalHp = startHp;
		for (int i = startWave; i <= endWave; i++)
		{
			int factor1 = i / 20;
			int factor2 = 1 + i / 50;
			int factor3 = 1 + i / 120;
			int factor4 = 1 + 2 * (i / 250);
			int factor5 = 1 + 2 * (i / 400);
			int factor6 = 1 + 3 * (i / 750);
			int factor7 = 1 + 3 * (i / 1000);
			int factor8 = 1;
			if (i >= 2000)
			{
				int over2000 = i - 2000;
				factor8 = 2 + 2 * (over2000 / 200);
			}
			int factor9 = 1;
			if (i >= 3500)
			{
				int over3500 = i - 3500;
				factor9 = 3 + 3 * (over3500 / 150);
			}
			int factor10 = 1;
			if (i >= 5000)
			{
				int over5000 = i - 5000;
				factor10 = 4 + 4 * (over5000 / 100);
			}
			int factor11 = 1;
			if (i >= 10000)
			{
				int over10000 = i - 10000;
				factor11 = 5 + 5 * (over10000 / 100);
			}
			int factor12 = 1;
			if (i >= 12500)
			{
				int over12500 = i - 12500;
				factor12 = 6 + 6 * (over12500 / 100);
			}
			int factor13 = 1;
			if (i >= 15000)
			{
				int over15000 = i - 15000;
				factor13 = 7 + 7 * (over15000 / 100);
			}
			int factor14 = 1;
			if (i >= 17500)
			{
				int over17500 = i - 17500;
				factor14 = 10 + 10 * (over17500 / 100);
			}
			// Must match the loop in completedWave factor for factor; changing one without the
			// other makes computed hp drift from the hp reached by playing.
			float hpFactor = 2f + (float)factor1 * factor2 * factor3 * factor4 * factor5 * factor6 * factor7 * factor8 * factor9 * factor10 * factor11 * factor12 * factor13 * factor14;
			double hpGain = (double)hpFactor * i;
			hpGain = Math.Round(hpGain, 0);
			totalHp += hpGain;
		}
		return totalHp;
	}

	/// <summary>
	/// Pushes eight player statistics to PlayFab in one request. On success it takes the sent
	/// amounts off the delta counters, so progress made while the request was in flight is kept for
	/// the next push.
	/// </summary>
	public void updateLeaderboards()
	{
		if (isAutoBanned)
		{
			return;
		}
		PlayFab.ClientModels.UpdatePlayerStatisticsRequest updatePlayerStatisticsRequest = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest();
		// The success callback reads Statistics by position (1, 2, 5, 6, 7), so reordering or
		// inserting entries in this list changes which counters get reduced.
		updatePlayerStatisticsRequest.Statistics = new List<StatisticUpdate>
		{
			new StatisticUpdate
			{
				StatisticName = "Highest Wave",
				Value = leadHighestWave
			},
			new StatisticUpdate
			{
				StatisticName = "Total Waves",
				Value = leadTotalWaves
			},
			new StatisticUpdate
			{
				StatisticName = "Enemies Killed",
				Value = leadEnemiesKilled
			},
			new StatisticUpdate
			{
				StatisticName = "Money Spent (Total)",
				Value = statMoneySpent
			},
			new StatisticUpdate
			{
				StatisticName = "Money Spent (Daily)",
				Value = leadMoneyDaily
			},
			new StatisticUpdate
			{
				StatisticName = "Challenge Map Kills",
				Value = leadChalMapKills
			},
			new StatisticUpdate
			{
				StatisticName = "Epic Boss Kills",
				Value = leadEpicBossKills
			},
			new StatisticUpdate
			{
				StatisticName = "Orc Horde Kills",
				Value = leadOrcHordeKills
			}
		};
		PlayFab.PlayFabClientAPI.UpdatePlayerStatistics(updatePlayerStatisticsRequest, delegate
		{
			Debug.Log("successfully updated leaderboards");
			// Subtracting the sent value instead of zeroing keeps late increments: if 12 was sent
			// and 3 more waves finished before the reply, leadTotalWaves ends at 15 - 12 = 3.
			leadTotalWaves -= updatePlayerStatisticsRequest.Statistics[1].Value;
			leadEnemiesKilled -= updatePlayerStatisticsRequest.Statistics[2].Value;
			leadChalMapKills -= updatePlayerStatisticsRequest.Statistics[5].Value;
			leadEpicBossKills -= updatePlayerStatisticsRequest.Statistics[6].Value;
			leadOrcHordeKills -= updatePlayerStatisticsRequest.Statistics[7].Value;
			// Zeroed outright, so any money added between send and reply is dropped from the next
			// push.
			leadMoneyDaily = 0;
		}, delegate
		{
			// On failure nothing is reduced, so the same totals plus new progress go out on the
			// next 60-second push.
			Debug.Log("failed to update leaderboards");
		});
	}

	/// <summary>
	/// Sends the tournament score under a per-bracket statistic name; bracket 2 gives "Tourn B2".
	/// Both callbacks are empty, so success and failure look the same here.
	/// </summary>
	public void updateTournLeaderboards()
	{
		string statisticName = "Tourn B" + tournBracket.ToString();
		int value = tournScore;
		if (Instance.isAutoBanned)
		{
			value = 0;
		}
		PlayFab.ClientModels.UpdatePlayerStatisticsRequest updatePlayerStatisticsRequest = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest();
		updatePlayerStatisticsRequest.Statistics = new List<StatisticUpdate>
		{
			new StatisticUpdate
			{
				StatisticName = statisticName,
				Value = value
			}
		};
		PlayFab.PlayFabClientAPI.UpdatePlayerStatistics(updatePlayerStatisticsRequest, delegate
		{
		}, delegate
		{
		});
	}

	/// <summary>
	/// Runs every 20 seconds from Update while connected. It first sets isAutoBanned from local
	/// limits; otherwise it fetches server time, fills first-run dates, grants offline gold, then
	/// fetches title data to set the bounty and tournament state and refreshes the timed-event
	/// buttons.
	/// </summary>
	public void checkTimes()
	{
		// Any one of these sets the flag: highest wave above 20000, daily money above 800, or
		// under 86400 seconds of play with 90000 or more scrolls or gems. Nothing here clears it.
		if (statHighestWave > 20000)
		{
			isAutoBanned = true;
		}
		else if (leadMoneyDaily > 800 || (statTimePlayed < 86400 && (resBps >= 90000 || resGems >= 90000)))
		{
			isAutoBanned = true;
		}
		if (isAutoBanned)
		{
			// Clearing the connection flag stops Update's checkTimes and leaderboard timers, which
			// only run while it is true.
			LoginManager.Instance.isConnectedPlayfab = false;
		}
		else
		{
			// When offline, this starts a new login, marks every server-timed button N/A and skips
			// the server calls.
			if (!LoginManager.Instance.isConnectedPlayfab)
			{
				Debug.Log("not connected to server... reconnecting...");
				LoginManager.Instance.loginToPlayFab();
				notConnectedUiAdjustments();
				return;
			}
			// Everything below runs in the GetTime callback, so all dates compare against this one
			// server time.
			PlayFab.PlayFabClientAPI.GetTime(new GetTimeRequest(), delegate(GetTimeResult result)
			{
				LoginManager.Instance.isConnectedPlayfab = true;
				currTime = result.Time;
				Debug.Log("server time: " + currTime);
				// First-run defaults. The daily play button unlocks at the next midnight, while
				// the epic boss, challenge map, bounty and gift are available right away.
				if (lastPlayTime == string.Empty)
				{
					lastPlayTime = currTime.ToString();
				}
				if (dailyPlayNextTime == string.Empty)
				{
					dailyPlayNextTime = currTime.AddDays(1.0).Date.ToString();
				}
				if (epicBossNextTime == string.Empty)
				{
					epicBossNextTime = currTime.ToString();
				}
				if (tournLastDate == string.Empty)
				{
					// Five days back with the reward marked claimed, so a player who never entered
					// sees no Claim prompt.
					tournLastDate = currTime.AddDays(-5.0).Date.ToString();
					tournClaimedReward = true;
				}
				if (challengeMapNextDate == string.Empty)
				{
					challengeMapNextDate = currTime.Date.ToString();
				}
				// A defeated bounty (hp 0 or below) is replaced on the next check.
				if (bountyCurrHp <= 0.0)
				{
					getNewBounty();
				}
				if (bountyLastDate == string.Empty)
				{
					bountyLastDate = currTime.AddDays(-1.0).Date.ToString();
				}
				if (lastGiftDate == string.Empty)
				{
					lastGiftDate = currTime.AddDays(-1.0).Date.ToString();
				}
				// lastPlayTime still holds the previous check's time here. At 300 seconds or more
				// the gap goes to doOfflineGold, and lastPlayTime then moves to now.
				DateTime lastPlay = Convert.ToDateTime(lastPlayTime);
				int offlineSeconds = (int)(currTime - lastPlay).TotalSeconds;
				Debug.Log("offline time = " + offlineSeconds.ToString("n0"));
				if (offlineSeconds >= 300)
				{
					UIManager.Instance.doOfflineGold(offlineSeconds);
				}
				lastPlayTime = currTime.ToString();
				DateTime dailyPlayTime = Convert.ToDateTime(dailyPlayNextTime);
				if (currTime >= dailyPlayTime)
				{
					UIManager.Instance.dailyPlayButton.SetActive(true);
				}
				// The challenge map opens at highest wave 80. Once the server date reaches the
				// stored date it shows Play; before that it shows the hours and minutes left.
				if (statHighestWave >= 80)
				{
					DateTime challengeDate = Convert.ToDateTime(challengeMapNextDate);
					if (currTime.Date >= challengeDate.Date)
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapText.color = UIManager.colorYellow;
						UIManager.Instance.challengeMapText.text = "Play!";
					}
					else
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
						int challengeSecondsLeft = (int)(challengeDate - currTime).TotalSeconds;
						TimeSpan challengeTimeLeft = TimeSpan.FromSeconds(challengeSecondsLeft);
						UIManager.Instance.challengeMapText.text = $"{challengeTimeLeft.Hours:D1}h {challengeTimeLeft.Minutes:D1}m";
					}
				}
				else
				{
					UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
					UIManager.Instance.challengeMapText.text = "N/A";
				}
				// The epic boss opens at highest wave 25 and shows Play once its stored time is
				// reached or passed.
				if (statHighestWave >= 25)
				{
					DateTime epicBossTime = Convert.ToDateTime(epicBossNextTime);
					int epicSecondsLeft = (int)(epicBossTime - currTime).TotalSeconds;
					if (epicSecondsLeft <= 0)
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhite;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhite;
						UIManager.Instance.epicBossText.color = UIManager.colorYellow;
						UIManager.Instance.epicBossText.text = "Play!";
					}
					else
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossText.color = UIManager.colorWhite;
						TimeSpan epicTimeLeft = TimeSpan.FromSeconds(epicSecondsLeft);
						UIManager.Instance.epicBossText.text = $"{epicTimeLeft.Hours:D1}h {epicTimeLeft.Minutes:D1}m";
					}
				}
				else
				{
					UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossText.color = UIManager.colorWhite;
					UIManager.Instance.epicBossText.text = "N/A";
				}
				// Title data is requested only after server time arrives, since the bounty and
				// tournament logic compare its dates with currTime.
				PlayFab.PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), delegate(GetTitleDataResult titleDataResult)
				{
					foreach (KeyValuePair<string, string> datum in titleDataResult.Data)
					{
						if (datum.Key == "TournamentDate")
						{
							Instance.tournOnDate = datum.Value;
						}
						else if (datum.Key == "TournamentType")
						{
							Instance.tournOnType = int.Parse(datum.Value);
						}
						else if (datum.Key == "OnVersionNum")
						{
							// The local build number is fixed at 1; any larger OnVersionNum in
							// title data opens the forced-update panel. A non-numeric value makes
							// int.Parse throw inside this callback.
							int currentVersion = 1;
							int serverVersion = int.Parse(datum.Value);
							if (serverVersion > currentVersion)
							{
								UIManager.Instance.forceUpdatePanel.SetActive(true);
							}
						}
					}
					DateTime now = currTime;
					DateTime lastTournDate = Convert.ToDateTime(tournLastDate);
					DateTime tournDate = Convert.ToDateTime(tournOnDate);
					DateTime lastBountyDate = Convert.ToDateTime(bountyLastDate);
					// At highest wave 500 or more, the first check on a new server day adds one
					// bounty spawn and records the date. The button shows Play while spawns
					// remain, or else the time to the next server midnight.
					if (statHighestWave >= 500)
					{
						bountyStatus = 3;
						if (now.Date > lastBountyDate.Date)
						{
							bountyLastDate = currTime.Date.ToString();
							bountySpawns++;
						}
						if (bountySpawns > 0)
						{
							UIManager.Instance.bountyImage.color = UIManager.colorWhite;
							UIManager.Instance.bountyImage1.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.color = UIManager.colorYellow;
							UIManager.Instance.bountyText.text = "Play!";
							UIManager.Instance.bountyNotif.SetActive(true);
						}
						else
						{
							DateTime nextDay = currTime.AddDays(1.0).Date;
							int bountySecondsLeft = (int)(nextDay - currTime).TotalSeconds;
							TimeSpan bountyTimeLeft = TimeSpan.FromSeconds(bountySecondsLeft);
							UIManager.Instance.bountyImage.color = UIManager.colorWhite;
							UIManager.Instance.bountyImage1.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.color = UIManager.colorWhite;
							UIManager.Instance.bountyText.text = $"{bountyTimeLeft.Hours:D1}h {bountyTimeLeft.Minutes:D1}m";
							UIManager.Instance.bountyNotif.SetActive(false);
						}
					}
					else
					{
						bountyStatus = 1;
						UIManager.Instance.bountyImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.bountyImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.bountyText.color = UIManager.colorWhite;
						UIManager.Instance.bountyText.text = "N/A";
					}
					// Tournaments run only on Sunday and Wednesday server days. The second half of
					// each date test compares now.Date with tournDate itself, so it matches only
					// when the title-data date has no time part.
					if (currTime.DayOfWeek == System.DayOfWeek.Sunday || currTime.DayOfWeek == System.DayOfWeek.Wednesday)
					{
						// The player last entered before today's tournament date, so it is offered
						// as Play.
						if (lastTournDate.Date < tournDate.Date && now.Date == tournDate)
						{
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorYellow;
							UIManager.Instance.tournamentText.text = "Play!";
							tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(true);
							tournStatus = 1;
						}
						else if (lastTournDate.Date == tournDate.Date && now.Date == tournDate)
						{
							DateTime tournEnd = currTime.AddDays(1.0).Date;
							int tournSecondsLeft = (int)(tournEnd - currTime).TotalSeconds;
							TimeSpan tournTimeLeft = TimeSpan.FromSeconds(tournSecondsLeft);
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorGreen;
							UIManager.Instance.tournamentText.text = $"{tournTimeLeft.Hours:D1}h {tournTimeLeft.Minutes:D1}m";
							Instance.tournActive = true;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 2;
						}
						else
						{
							UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
							UIManager.Instance.tournamentText.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.text = "N/A";
							Instance.tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 4;
						}
					}
					else if (!Instance.tournClaimedReward && lastTournDate.Date == tournDate.Date)
					{
						UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
						UIManager.Instance.tournamentText.color = UIManager.colorYellow;
						UIManager.Instance.tournamentText.text = "Claim!";
						Instance.tournActive = false;
						UIManager.Instance.tournamentNotif.SetActive(true);
						tournStatus = 3;
					}
					else
					{
						UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.tournamentText.color = UIManager.colorWhite;
						int secondsToTourn = 0;
						int daysToTourn = 0;
						// Counts whole days to the next tournament midnight: Monday (1) to Tuesday
						// (2) target Wednesday, with 3 - day; Thursday (4) to Saturday (6) target
						// Sunday, with 7 - day. On Thursday that is 3 days, shown as days and
						// hours; under a day, it shows hours and minutes.
						if ((int)currTime.DayOfWeek < day2)
						{
							daysToTourn = day2 - (int)currTime.DayOfWeek;
						}
						else if ((int)currTime.DayOfWeek < 7)
						{
							daysToTourn = 7 - (int)currTime.DayOfWeek;
						}
						DateTime nextTournDate = currTime.AddDays(daysToTourn).Date;
						secondsToTourn = (int)(nextTournDate - currTime).TotalSeconds;
						TimeSpan timeToTourn = TimeSpan.FromSeconds(secondsToTourn);
						if (secondsToTourn >= 86400)
						{
							UIManager.Instance.tournamentText.text = $"{timeToTourn.Days:D1}d {timeToTourn.Hours:D1}h";
						}
						else
						{
							UIManager.Instance.tournamentText.text = $"{timeToTourn.Hours:D1}h {timeToTourn.Minutes:D1}m";
						}
						tournActive = false;
						UIManager.Instance.tournamentNotif.SetActive(false);
						tournStatus = 4;
					}
				}, delegate(PlayFabError titleDataError)
				{
					Debug.Log("error getting tournament data");
					Debug.Log(titleDataError);
					UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.tournamentText.color = UIManager.colorWhite;
					UIManager.Instance.tournamentText.text = "N/A";
					tournActive = false;
					UIManager.Instance.tournamentNotif.SetActive(false);
					tournStatus = 4;
				});
			}, delegate(PlayFabError error)
			{
				Debug.Log("failed to get server time... reconnecting...");
				Debug.Log(error);
				LoginManager.Instance.isConnectedPlayfab = false;
				LoginManager.Instance.loginToPlayFab();
				notConnectedUiAdjustments();
			});
		}
	}

	/// <summary>
	/// Marks every server-dependent button as unavailable and sets the not-connected status codes
	/// (tournament 5, bounty 4), for use while the server clock is unknown.
	/// </summary>
	public void notConnectedUiAdjustments()
	{
		UIManager.Instance.dailyPlayButton.SetActive(false);
		UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
		UIManager.Instance.challengeMapText.text = "N/A";
		UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossText.color = UIManager.colorWhite;
		UIManager.Instance.epicBossText.text = "N/A";
		UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.tournamentText.color = UIManager.colorWhite;
		UIManager.Instance.tournamentText.text = "N/A";
		tournStatus = 5;
		UIManager.Instance.bountyImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.bountyImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.bountyText.color = UIManager.colorWhite;
		UIManager.Instance.bountyText.text = "N/A";
		bountyStatus = 4;
	}

	public void getNewBounty()
	{
		// The int overload of Random.Range excludes its maximum, so the enemy is 0 to 3 and the
		// multiplier below is 75 to 125.
		bountyEnemy = UnityEngine.Random.Range(0, 4);
		bountyMaxHp = calcBountyMaxHp();
		bountyCurrHp = bountyMaxHp;
		bountyBoss1Healed = false;
	}

	/// <summary>
	/// A random 75 to 125 times the highest-wave snapshot; a snapshot of 1000 gives between 75000
	/// and 125000.
	/// </summary>
	public double calcBountyMaxHp()
	{
		int multiplier = UnityEngine.Random.Range(75, 126);
		return baseHpAtHighestWave * multiplier;
	}

	/// <summary>
	/// Ids 0 to 2 have their own names, and every other value returns the fourth. getBountySkill
	/// and getBountySkillText follow the same mapping, so the three must be changed together.
	/// </summary>
	public string getBountyName()
	{
		if (bountyEnemy == 0)
		{
			return "Khargol";
		}
		if (bountyEnemy == 1)
		{
			return "Scourgemaw";
		}
		if (bountyEnemy == 2)
		{
			return "Zulrajas";
		}
		return "Duklauk";
	}

	public int getBountySkill()
	{
		if (bountyEnemy == 0)
		{
			return 1;
		}
		if (bountyEnemy == 1)
		{
			return 2;
		}
		if (bountyEnemy == 2)
		{
			return 4;
		}
		return 5;
	}

	public string getBountySkillText()
	{
		if (bountyEnemy == 0)
		{
			return "Skill: Heal Self";
		}
		if (bountyEnemy == 1)
		{
			return "Skill: Evade";
		}
		if (bountyEnemy == 2)
		{
			return "Skill: Spell Immune";
		}
		return "Skill: Teleport";
	}

	/// <summary>
	/// Returns the live active timer for skill numbers 1 to 8, or 0 for any other number.
	/// </summary>
	public float getCurrSkillActiveTime(int skillNum)
	{
		float result = 0f;
		if (skillNum == 1)
		{
			result = skillActive1;
		}
		else if (skillNum == 2)
		{
			result = skillActive2;
		}
		else if (skillNum == 3)
		{
			result = skillActive3;
		}
		else if (skillNum == 4)
		{
			result = skillActive4;
		}
		else if (skillNum == 5)
		{
			result = skillActive5;
		}
		else if (skillNum == 6)
		{
			result = skillActive6;
		}
		else if (skillNum == 7)
		{
			result = skillActive7;
		}
		else if (skillNum == 8)
		{
			result = skillActive8;
		}
		return result;
	}

	/// <summary>
	/// Full active duration per skill number, used as the fill denominator in Update; unknown
	/// numbers give 0. Skill 5 gets 0.25 seconds per research level above 1, floored at 0, so level
	/// 5 gives 3 + 1 = 4 seconds.
	/// </summary>
	public float getMaxSkillActiveTime(int skillNum)
	{
		float result = 0f;
		if (skillNum == 1)
		{
			result = 2f;
		}
		else if (skillNum == 2)
		{
			result = 15f;
		}
		else if (skillNum == 3)
		{
			result = 2f;
		}
		else if (skillNum == 4)
		{
			result = 15f;
		}
		else if (skillNum == 5)
		{
			float bonusTime = (resLvlSkill5 - 1) * 0.25f;
			if (bonusTime < 0f)
			{
				bonusTime = 0f;
			}
			result = 3f + bonusTime;
		}
		else if (skillNum == 6)
		{
			result = 2f;
		}
		else if (skillNum == 7)
		{
			result = 15f;
		}
		else if (skillNum == 8)
		{
			result = 15f;
		}
		return result;
	}

	public float getCurrSkillCooldownTime(int skillNum)
	{
		float result = 0f;
		if (skillNum == 1)
		{
			result = skillCooldown1;
		}
		else if (skillNum == 2)
		{
			result = skillCooldown2;
		}
		else if (skillNum == 3)
		{
			result = skillCooldown3;
		}
		else if (skillNum == 4)
		{
			result = skillCooldown4;
		}
		else if (skillNum == 5)
		{
			result = skillCooldown5;
		}
		else if (skillNum == 6)
		{
			result = skillCooldown6;
		}
		else if (skillNum == 7)
		{
			result = skillCooldown7;
		}
		else if (skillNum == 8)
		{
			result = skillCooldown8;
		}
		return result;
	}

	/// <summary>
	/// Base cooldown per skill number, cut by 2 percent for each level of aura 9. At aura level 10
	/// the multiplier is 0.8, so a 180-second cooldown becomes 144.
	/// </summary>
	public float getMaxSkillCooldownTime(int skillNum)
	{
		float cooldown = 0f;
		if (skillNum == 1)
		{
			cooldown = 180f;
		}
		else if (skillNum == 2)
		{
			cooldown = 240f;
		}
		else if (skillNum == 3)
		{
			cooldown = 240f;
		}
		else if (skillNum == 4)
		{
			cooldown = 240f;
		}
		else if (skillNum == 5)
		{
			cooldown = 300f;
		}
		else if (skillNum == 6)
		{
			cooldown = 180f;
		}
		else if (skillNum == 7)
		{
			cooldown = 300f;
		}
		else if (skillNum == 8)
		{
			cooldown = 360f;
		}
		float auraMultiplier = 1f - Instance.auraLvl9 * 0.02f;
		return cooldown * auraMultiplier;
	}

	/// <summary>
	/// Grants a gift from PlayFab title data once per server day, and only when GiftId matches this
	/// player's PlayFab ID and GiftDate is today's server date. GiftKeys is added to resSps.
	/// </summary>
	public void clickedGiftReward()
	{
		if (!LoginManager.Instance.isConnectedPlayfab)
		{
			return;
		}
		// The button stays disabled until one of the callbacks re-enables it, which blocks a
		// second request while one is pending.
		UIManager.Instance.giftButton.enabled = false;
		// Parsed before the request, so lastGiftDate must already hold a date, which the first
		// successful checkTimes provides.
		DateTime _lastGiftDate = Convert.ToDateTime(lastGiftDate);
		string giftId = string.Empty;
		DateTime giftDate = default(DateTime);
		int giftGold = 0;
		int giftBps = 0;
		int giftGems = 0;
		int giftOrbs = 0;
		int giftKeys = 0;
		PlayFab.PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), delegate(GetTitleDataResult result)
		{
			foreach (KeyValuePair<string, string> datum in result.Data)
			{
				if (datum.Key == "GiftId")
				{
					giftId = datum.Value;
				}
				else if (datum.Key == "GiftDate")
				{
					giftDate = Convert.ToDateTime(datum.Value);
				}
				else if (datum.Key == "GiftGold")
				{
					giftGold = int.Parse(datum.Value);
				}
				else if (datum.Key == "GiftBps")
				{
					giftBps = int.Parse(datum.Value);
				}
				else if (datum.Key == "GiftGems")
				{
					giftGems = int.Parse(datum.Value);
				}
				else if (datum.Key == "GiftOrbs")
				{
					giftOrbs = int.Parse(datum.Value);
				}
				else if (datum.Key == "GiftKeys")
				{
					giftKeys = int.Parse(datum.Value);
				}
			}
			// currTime comes from the last checkTimes, so "today" is the server date as of that
			// check.
			if (giftId == LoginManager.Instance.playFabID && currTime.Date == giftDate.Date && currTime.Date > _lastGiftDate.Date)
			{
				lastGiftDate = currTime.Date.ToString();
				resGold += giftGold;
				resBps += giftBps;
				resGems += giftGems;
				resOrbs += giftOrbs;
				resSps += giftKeys;
				UIManager.Instance.updateResourcePanel();
				UIManager.Instance.iapBlackBg.SetActive(true);
				UIManager.Instance.iapSuccessful.SetActive(true);
			}
			UIManager.Instance.giftButton.enabled = true;
		}, delegate
		{
			UIManager.Instance.giftButton.enabled = true;
		});
	}

	/// <summary>
	/// Does nothing until the scene has loaded. It runs the server timers while connected, then the
	/// one-second counters, then stops if the game is paused or the defeat panel is open. Otherwise
	/// it ticks skill timers and redraws the four skill slots.
	/// </summary>
	private void Update()
	{
		if (!SceneLoadManager.Instance.gameIsLoaded)
		{
			return;
		}
		// Caps gold just below int's maximum of 2,147,483,647, so later additions are less likely
		// to overflow.
		if (resGold > 2000000000)
		{
			resGold = 2000000000;
		}
		float scaledDelta = Time.deltaTime * settings2xSpeed;
		if (LoginManager.Instance.isConnectedPlayfab)
		{
			// The server timers use unscaled deltaTime, so game speed does not change how often
			// checks and pushes happen.
			timeCheckTimer += Time.deltaTime;
			if (timeCheckTimer >= 20f)
			{
				timeCheckTimer = 0f;
				checkTimes();
			}
			updateLeaderboardsTimer += Time.deltaTime;
			if (updateLeaderboardsTimer >= 60f)
			{
				updateLeaderboardsTimer = 0f;
				updateLeaderboards();
			}
			if (tournActive)
			{
				updateTournLeaderboardsTimer += Time.deltaTime;
				if (updateTournLeaderboardsTimer >= 30f)
				{
					updateTournLeaderboardsTimer = 0f;
					updateTournLeaderboards();
				}
			}
		}
		timePlayedTimer += Time.deltaTime;
		// Resetting to 0 instead of subtracting 1 drops the leftover fraction, so a counted second
		// can take slightly more than one real second.
		if (timePlayedTimer >= 1f)
		{
			timePlayedTimer = 0f;
			statTimePlayed++;
			statCurrRunTime++;
			// Once achievement 0 passes level 6 its threshold is 0, so from then on this calls
			// checkMissionCompletion every second.
			if (statTimePlayed >= getAchNeededValues(0))
			{
				checkMissionCompletion();
			}
			if (iap2xSpeedTemp > 0)
			{
				iap2xSpeedTemp--;
				if (iap2xSpeedTemp <= 0)
				{
					if (!iap2xGameSpeed)
					{
						settings2xSpeed = 1.15f;
					}
					UIManager.Instance.videoAdSpeedIcon.SetActive(false);
				}
			}
			if (statTimePlayed >= 10800 && UIManager.Instance.packStarterButton.activeSelf)
			{
				UIManager.Instance.packStarterButton.SetActive(false);
			}
			if (statTimePlayed >= 28800 && UIManager.Instance.packProButton.activeSelf)
			{
				UIManager.Instance.packProButton.SetActive(false);
			}
			if (statTimePlayed >= 86400 && UIManager.Instance.packEpicButton.activeSelf)
			{
				UIManager.Instance.packEpicButton.SetActive(false);
			}
			// Only the first of m4 to m6 whose Num is 1 gains a second.
			if (Instance.m4Num == 1)
			{
				Instance.m4CurrVal++;
				Instance.checkMissionCompletion();
			}
			else if (Instance.m5Num == 1)
			{
				Instance.m5CurrVal++;
				Instance.checkMissionCompletion();
			}
			else if (Instance.m6Num == 1)
			{
				Instance.m6CurrVal++;
				Instance.checkMissionCompletion();
			}
			// The orc horde counters run only while unpaused and once DataManager's tutorial
			// number is 99 or more. An active horde counts down first; otherwise the wait counts
			// down to 0, and then shows Play.
			if (!UIManager.Instance.gameIsPaused && DataManager.Instance.onTutNum >= 99)
			{
				if (orcHordeActiveTime > 0)
				{
					orcHordeActiveTime--;
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
					UIManager.Instance.orcHordeText.color = UIManager.colorGreen;
					UIManager.Instance.orcHordeText.text = orcHordeActiveTime.ToString("n0") + "s";
				}
				else if (orcHordeNextTime <= 0)
				{
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
					UIManager.Instance.orcHordeText.color = UIManager.colorYellow;
					UIManager.Instance.orcHordeText.text = "Play!";
				}
				else
				{
					orcHordeNextTime--;
					UIManager.Instance.orcHordeImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.orcHordeText.color = UIManager.colorWhite;
					TimeSpan hordeTimeLeft = TimeSpan.FromSeconds(orcHordeNextTime);
					UIManager.Instance.orcHordeText.text = $"{hordeTimeLeft.Minutes:D1}m {hordeTimeLeft.Seconds:D1}s";
				}
			}
		}
		// Pausing or the defeat panel freezes skill timers, but the one-second counters above keep
		// running.
		if (UIManager.Instance.gameIsPaused)
		{
			return;
		}
		if (UIManager.Instance.defeatPanel.activeSelf)
		{
			return;
		}
		// For each skill number, the active time drains first and the cooldown drains only after
		// it ends, both at game speed; cooldowns stop at or just below 0.
		if (skillActive1 > 0f)
		{
			skillActive1 -= scaledDelta;
		}
		else if (skillCooldown1 > 0f)
		{
			skillCooldown1 -= scaledDelta;
		}
		if (skillActive2 > 0f)
		{
			skillActive2 -= scaledDelta;
		}
		else if (skillCooldown2 > 0f)
		{
			skillCooldown2 -= scaledDelta;
		}
		if (skillActive3 > 0f)
		{
			skillActive3 -= scaledDelta;
		}
		else if (skillCooldown3 > 0f)
		{
			skillCooldown3 -= scaledDelta;
		}
		if (skillActive4 > 0f)
		{
			skillActive4 -= scaledDelta;
		}
		else if (skillCooldown4 > 0f)
		{
			skillCooldown4 -= scaledDelta;
		}
		if (skillActive5 > 0f)
		{
			skillActive5 -= scaledDelta;
		}
		else if (skillCooldown5 > 0f)
		{
			skillCooldown5 -= scaledDelta;
		}
		if (skillActive6 > 0f)
		{
			skillActive6 -= scaledDelta;
		}
		else if (skillCooldown6 > 0f)
		{
			skillCooldown6 -= scaledDelta;
		}
		if (skillActive7 > 0f)
		{
			skillActive7 -= scaledDelta;
		}
		else if (skillCooldown7 > 0f)
		{
			skillCooldown7 -= scaledDelta;
		}
		if (skillActive8 > 0f)
		{
			skillActive8 -= scaledDelta;
		}
		else if (skillCooldown8 > 0f)
		{
			skillCooldown8 -= scaledDelta;
		}
		if (useSkillCooldown1 > 0f)
		{
			skillCooldown1 -= scaledDelta;
		}
		if (useSkillCooldown2 > 0f)
		{
			skillCooldown2 -= scaledDelta;
		}
		if (useSkillCooldown3 > 0f)
		{
			skillCooldown3 -= scaledDelta;
		}
		if (useSkillCooldown4 > 0f)
		{
			skillCooldown4 -= scaledDelta;
		}
		// Each slot shows a yellow fill while its skill is active and a grey fill during cooldown,
		// each as remaining over max. The button is re-enabled only when both timers are done.
		if (useSkillNum1 > 0)
		{
			float currSkillActiveTime = getCurrSkillActiveTime(useSkillNum1);
			float currSkillCooldownTime = getCurrSkillCooldownTime(useSkillNum1);
			float maxSkillActiveTime = getMaxSkillActiveTime(useSkillNum1);
			float maxSkillCooldownTime = getMaxSkillCooldownTime(useSkillNum1);
			if (currSkillActiveTime > 0f)
			{
				UIManager.Instance.skillButton1.enabled = false;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow1.fillAmount = currSkillActiveTime / maxSkillActiveTime;
				UIManager.Instance.skillTimeText1.text = currSkillActiveTime.ToString("f0");
			}
			else if (currSkillCooldownTime > 0f)
			{
				UIManager.Instance.skillButton1.enabled = false;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey1.fillAmount = currSkillCooldownTime / maxSkillCooldownTime;
				UIManager.Instance.skillTimeText1.text = currSkillCooldownTime.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton1.enabled = true;
				UIManager.Instance.skillFillYellow1.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey1.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText1.gameObject.SetActive(false);
			}
		}
		if (useSkillNum2 > 0)
		{
			float currSkillActiveTime2 = getCurrSkillActiveTime(useSkillNum2);
			float currSkillCooldownTime2 = getCurrSkillCooldownTime(useSkillNum2);
			float maxSkillActiveTime2 = getMaxSkillActiveTime(useSkillNum2);
			float maxSkillCooldownTime2 = getMaxSkillCooldownTime(useSkillNum2);
			if (currSkillActiveTime2 > 0f)
			{
				UIManager.Instance.skillButton2.enabled = false;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow2.fillAmount = currSkillActiveTime2 / maxSkillActiveTime2;
				UIManager.Instance.skillTimeText2.text = currSkillActiveTime2.ToString("f0");
			}
			else if (currSkillCooldownTime2 > 0f)
			{
				UIManager.Instance.skillButton2.enabled = false;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey2.fillAmount = currSkillCooldownTime2 / maxSkillCooldownTime2;
				UIManager.Instance.skillTimeText2.text = currSkillCooldownTime2.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton2.enabled = true;
				UIManager.Instance.skillFillYellow2.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey2.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText2.gameObject.SetActive(false);
			}
		}
		if (useSkillNum3 > 0)
		{
			float currSkillActiveTime3 = getCurrSkillActiveTime(useSkillNum3);
			float currSkillCooldownTime3 = getCurrSkillCooldownTime(useSkillNum3);
			float maxSkillActiveTime3 = getMaxSkillActiveTime(useSkillNum3);
			float maxSkillCooldownTime3 = getMaxSkillCooldownTime(useSkillNum3);
			if (currSkillActiveTime3 > 0f)
			{
				UIManager.Instance.skillButton3.enabled = false;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(true);
				UIManager.Instance.skillFillYellow3.fillAmount = currSkillActiveTime3 / maxSkillActiveTime3;
				UIManager.Instance.skillTimeText3.text = currSkillActiveTime3.ToString("f0");
			}
			else if (currSkillCooldownTime3 > 0f)
			{
				UIManager.Instance.skillButton3.enabled = false;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(true);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(true);
				UIManager.Instance.skillFillGrey3.fillAmount = currSkillCooldownTime3 / maxSkillCooldownTime3;
				UIManager.Instance.skillTimeText3.text = currSkillCooldownTime3.ToString("f0");
			}
			else
			{
				UIManager.Instance.skillButton3.enabled = true;
				UIManager.Instance.skillFillYellow3.gameObject.SetActive(false);
				UIManager.Instance.skillFillGrey3.gameObject.SetActive(false);
				UIManager.Instance.skillTimeText3.gameObject.SetActive(false);
			}
		}
		// Slot 4 ends the method with an early return, so any later per-frame work has to go above
		// this check or it is skipped whenever slot 4 is empty.
		if (useSkillNum4 <= 0)
		{
			return;
		}
		float currSkillActiveTime4 = getCurrSkillActiveTime(useSkillNum4);
		float currSkillCooldownTime4 = getCurrSkillCooldownTime(useSkillNum4);
		float maxSkillActiveTime4 = getMaxSkillActiveTime(useSkillNum4);
		float maxSkillCooldownTime4 = getMaxSkillCooldownTime(useSkillNum4);
		if (currSkillActiveTime4 > 0f)
		{
			UIManager.Instance.skillButton4.enabled = false;
			UIManager.Instance.skillFillYellow4.gameObject.SetActive(true);
			UIManager.Instance.skillFillGrey4.gameObject.SetActive(false);
			UIManager.Instance.skillTimeText4.gameObject.SetActive(true);
			UIManager.Instance.skillFillYellow4.fillAmount = currSkillActiveTime4 / maxSkillActiveTime4;
			UIManager.Instance.skillTimeText4.text = currSkillActiveTime4.ToString("f0");
		}
		else if (currSkillCooldownTime4 > 0f)
		{
			UIManager.Instance.skillButton4.enabled = false;
			UIManager.Instance.skillFillYellow4.gameObject.SetActive(false);
			UIManager.Instance.skillFillGrey4.gameObject.SetActive(true);
			UIManager.Instance.skillTimeText4.gameObject.SetActive(true);
			UIManager.Instance.skillFillGrey4.fillAmount = currSkillCooldownTime4 / maxSkillCooldownTime4;
			UIManager.Instance.skillTimeText4.text = currSkillCooldownTime4.ToString("f0");
		}
		else
		{
			UIManager.Instance.skillButton4.enabled = true;
			UIManager.Instance.skillFillYellow4.gameObject.SetActive(false);
			UIManager.Instance.skillFillGrey4.gameObject.SetActive(false);
			UIManager.Instance.skillTimeText4.gameObject.SetActive(false);
		}
	}
}
