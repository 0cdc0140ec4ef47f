/*
 * Runs once at scene start to rebuild the game from saved data. Awake publishes the static
 * Instance, and Start calls loadData. loadData fills GameManager first, then the map and camera,
 * the 51 towers and the UI panels. It then migrates older saves through the hasV flags, applies
 * purchase unlocks and clamps, hides the loading screen, and finally sets gameIsLoaded and
 * requests a wave. Almost every step reads or writes the shared singletons, so the order of the
 * steps matters.
 */
using UnityEngine;

public class SceneLoadManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. Unity runs every Awake in a scene before any Start, so this reference and the
	/// other managers' Instance fields exist by the time loadData runs from Start.
	/// </summary>
	public static SceneLoadManager Instance;
	/// <summary>
	/// Stays false until the last steps of loadData, after every saved value has been loaded,
	/// migrated and clamped.
	/// </summary>
	public bool gameIsLoaded;



    private void Awake()
    {       
        // Each Awake overwrites the reference, so a second SceneLoadManager in the scene would
        // replace the first.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {   
        // Calling from Start rather than Awake lets the other managers' Awake methods set their
        // Instance fields first.
        loadData();     
    }

    /// <summary>
    /// GameManager.loadData must come first, because every later check reads the fields it fills.
    /// The UI update calls below also depend on the towers having been loaded before them.
    /// </summary>
    public void loadData()
    {
        //load game variables
        GameManager.Instance.loadData(DataManager.Instance.GameManagerData);

        // Music starts only when the loaded setting allows it.
        if (GameManager.Instance.settingsMusic)
        {
            MusicManager.Instance.playMusic();
        }

        //check if time has expired
        GameManager.Instance.checkTimes();

        // A negative epic boss HP is treated as invalid and replaced with a freshly calculated
        // maximum.
        if (GameManager.Instance.epicBossHp < 0)
        {
            GameManager.Instance.epicBossHp = GameManager.Instance.calcEpicBossMaxHp();
        }

        //Set Map
        if (GameManager.Instance.onMapNum > 0)
        {
            // Map 0 is assumed active by default. For any other map it is hidden and the saved
            // map's object is shown instead, so listMaps needs an entry at index onMapNum.
            UIManager.Instance.listMaps[0].SetActive(false);
            UIManager.Instance.listMaps[GameManager.Instance.onMapNum].SetActive(true);
        }

        //Assign the towers placements
        if (GameManager.Instance.onMapNum == 0)
        {
            // Each map from 0 to 4 gets its own tower placement list and camera position. Any
            // other onMapNum matches no branch and leaves both unchanged.
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDungeon;
            UIManager.Instance.mainCamera.transform.position = (new Vector3(0f, 20f, 3.0f));
        } else if (GameManager.Instance.onMapNum == 1)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsIslands;
            UIManager.Instance.mainCamera.transform.position = (new Vector3(-9.0f, 20f, 3.0f));
        } else if (GameManager.Instance.onMapNum == 2)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsTemple;
            UIManager.Instance.mainCamera.transform.position = (new Vector3(-5.0f, 20f, 3.0f));
        } else if (GameManager.Instance.onMapNum == 3)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsUndead;
            UIManager.Instance.mainCamera.transform.position = (new Vector3(-1.0f, 20f, 4.0f));
        } else if (GameManager.Instance.onMapNum == 4)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDesert;
            UIManager.Instance.mainCamera.transform.position = (new Vector3(-4.0f, 20f, -2.0f));
        }


        // Only in the WebGL build does a player logged into Kongregate with a live PlayFab
        // connection have the Kongregate username copied to both the PlayFab display name and the
        // local playerName.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            if (LoginManager.Instance.PlayerLoggedIntoKongregate && LoginManager.Instance.isConnectedPlayfab)
            {
                // This overwrites whatever name was saved. SettingsPanel also locks the name field
                // on WebGL.
                DataManager.Instance.updatePlayfabDisplayName(LoginManager.Instance.KongregateUsername);
                GameManager.Instance.playerName = LoginManager.Instance.KongregateUsername;
            }
        }

        //Each tower object loads it's own saved variables
        TowerManager.Instance.listTowers[0].loadData(DataManager.Instance.Tower0Data);
        // The 51 calls pair index N with TowerNData one to one, so listTowers must hold at least
        // 51 entries. Adding a tower means adding both a DataManager field and a line here.
        TowerManager.Instance.listTowers[1].loadData(DataManager.Instance.Tower1Data);
        TowerManager.Instance.listTowers[2].loadData(DataManager.Instance.Tower2Data);
        TowerManager.Instance.listTowers[3].loadData(DataManager.Instance.Tower3Data);
        TowerManager.Instance.listTowers[4].loadData(DataManager.Instance.Tower4Data);
        TowerManager.Instance.listTowers[5].loadData(DataManager.Instance.Tower5Data);
        TowerManager.Instance.listTowers[6].loadData(DataManager.Instance.Tower6Data);
        TowerManager.Instance.listTowers[7].loadData(DataManager.Instance.Tower7Data);
        TowerManager.Instance.listTowers[8].loadData(DataManager.Instance.Tower8Data);
        TowerManager.Instance.listTowers[9].loadData(DataManager.Instance.Tower9Data);
        TowerManager.Instance.listTowers[10].loadData(DataManager.Instance.Tower10Data);
        TowerManager.Instance.listTowers[11].loadData(DataManager.Instance.Tower11Data);
        TowerManager.Instance.listTowers[12].loadData(DataManager.Instance.Tower12Data);
        TowerManager.Instance.listTowers[13].loadData(DataManager.Instance.Tower13Data);
        TowerManager.Instance.listTowers[14].loadData(DataManager.Instance.Tower14Data);
        TowerManager.Instance.listTowers[15].loadData(DataManager.Instance.Tower15Data);
        TowerManager.Instance.listTowers[16].loadData(DataManager.Instance.Tower16Data);
        TowerManager.Instance.listTowers[17].loadData(DataManager.Instance.Tower17Data);
        TowerManager.Instance.listTowers[18].loadData(DataManager.Instance.Tower18Data);
        TowerManager.Instance.listTowers[19].loadData(DataManager.Instance.Tower19Data);
        TowerManager.Instance.listTowers[20].loadData(DataManager.Instance.Tower20Data);
        TowerManager.Instance.listTowers[21].loadData(DataManager.Instance.Tower21Data);
        TowerManager.Instance.listTowers[22].loadData(DataManager.Instance.Tower22Data);
        TowerManager.Instance.listTowers[23].loadData(DataManager.Instance.Tower23Data);
        TowerManager.Instance.listTowers[24].loadData(DataManager.Instance.Tower24Data);
        TowerManager.Instance.listTowers[25].loadData(DataManager.Instance.Tower25Data);
        TowerManager.Instance.listTowers[26].loadData(DataManager.Instance.Tower26Data);
        TowerManager.Instance.listTowers[27].loadData(DataManager.Instance.Tower27Data);
        TowerManager.Instance.listTowers[28].loadData(DataManager.Instance.Tower28Data);
        TowerManager.Instance.listTowers[29].loadData(DataManager.Instance.Tower29Data);
        TowerManager.Instance.listTowers[30].loadData(DataManager.Instance.Tower30Data);
        TowerManager.Instance.listTowers[31].loadData(DataManager.Instance.Tower31Data);
        TowerManager.Instance.listTowers[32].loadData(DataManager.Instance.Tower32Data);
        TowerManager.Instance.listTowers[33].loadData(DataManager.Instance.Tower33Data);
        TowerManager.Instance.listTowers[34].loadData(DataManager.Instance.Tower34Data);
        TowerManager.Instance.listTowers[35].loadData(DataManager.Instance.Tower35Data);
        TowerManager.Instance.listTowers[36].loadData(DataManager.Instance.Tower36Data);
        TowerManager.Instance.listTowers[37].loadData(DataManager.Instance.Tower37Data);
        TowerManager.Instance.listTowers[38].loadData(DataManager.Instance.Tower38Data);
        TowerManager.Instance.listTowers[39].loadData(DataManager.Instance.Tower39Data);
        TowerManager.Instance.listTowers[40].loadData(DataManager.Instance.Tower40Data);
        TowerManager.Instance.listTowers[41].loadData(DataManager.Instance.Tower41Data);
        TowerManager.Instance.listTowers[42].loadData(DataManager.Instance.Tower42Data);
        TowerManager.Instance.listTowers[43].loadData(DataManager.Instance.Tower43Data);
        TowerManager.Instance.listTowers[44].loadData(DataManager.Instance.Tower44Data);
        TowerManager.Instance.listTowers[45].loadData(DataManager.Instance.Tower45Data);
        TowerManager.Instance.listTowers[46].loadData(DataManager.Instance.Tower46Data);
        TowerManager.Instance.listTowers[47].loadData(DataManager.Instance.Tower47Data);
        TowerManager.Instance.listTowers[48].loadData(DataManager.Instance.Tower48Data);
        TowerManager.Instance.listTowers[49].loadData(DataManager.Instance.Tower49Data);
        TowerManager.Instance.listTowers[50].loadData(DataManager.Instance.Tower50Data);

        //Update the UI
        UIManager.Instance.updateWavePanel();
        // The panels are drawn here from the loaded values, and later steps redraw them whenever
        // they change wave or resource values.
        UIManager.Instance.updateResourcePanel();
        UIManager.Instance.updateSkillPanel();
        UIManager.Instance.updateBossRushButton();
        UIManager.Instance.checkForNewArtifact();

        //assign version number
        GameManager.Instance.onVersionNum = 1;

        //IAP Button enabled
        if (GameManager.Instance.statHighestWave >= 15)
        {
            // The three pack buttons only appear once the highest wave reaches 15. Each one needs
            // its pack not yet bought and statTimePlayed below its own cutoff: 10800, 28800 and
            // 86400 respectively.
            if (GameManager.Instance.iapStarterPack == false && GameManager.Instance.statTimePlayed < 10800)
            {
                UIManager.Instance.packStarterButton.SetActive(true);
            }

            if (GameManager.Instance.iapProPack == false && GameManager.Instance.statTimePlayed < 28800)
            {
                UIManager.Instance.packProButton.SetActive(true);
            }

            if (GameManager.Instance.iapEpicPack == false && GameManager.Instance.statTimePlayed < 86400)
            {
                UIManager.Instance.packEpicButton.SetActive(true);
            }
        }

        // Past a statTimePlayed of 86400, the ad button shows when any listed pair of purchases is
        // both unowned. The non-WebGL branch also checks the skip-ads and 2x-ad-reward pair.
        if (GameManager.Instance.statTimePlayed > 86400)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                if (GameManager.Instance.iapSkipAds == false && GameManager.Instance.iap2xAdRewards == false || GameManager.Instance.iap2xHeroDamage == false && GameManager.Instance.iap2xGoldDrop == false || GameManager.Instance.iap2xGameSpeed == false && GameManager.Instance.iap2xRarerHeroes == false)
                {
                    UIManager.Instance.iapAdButton.SetActive(true);
                }
            } else
            {
                if (GameManager.Instance.iap2xHeroDamage == false && GameManager.Instance.iap2xGoldDrop == false || GameManager.Instance.iap2xGameSpeed == false && GameManager.Instance.iap2xRarerHeroes == false)
                {
                    UIManager.Instance.iapAdButton.SetActive(true);
                }
            }
        }

        // Without the game speed purchase, speed is 2 only while iap2xSpeedTemp is above 240.
        // Otherwise the temporary counter is zeroed and speed falls back to 1.15.
        if (GameManager.Instance.iap2xGameSpeed == false)
        {
            if (GameManager.Instance.iap2xSpeedTemp > 240)
            {
                GameManager.Instance.settings2xSpeed = 2;
            } else
            {
                GameManager.Instance.iap2xSpeedTemp = 0;
                GameManager.Instance.settings2xSpeed = 1.15f;
            }
        }

        // Cleared on every load, so a moved-tower flag never carries over between sessions.
        GameManager.Instance.movedTower = false;

        //Update to newer version fix
        if (GameManager.Instance.baseHpAtHighestWave == 0)
        {
            // A zero value is read as missing. It is rebuilt from the wave-1 base of 10 at the
            // highest wave, and the epic boss HP is recalculated from it.
            GameManager.Instance.baseHpAtHighestWave = GameManager.Instance.calcNewEnemyHp(10d, 1, GameManager.Instance.statHighestWave);
            GameManager.Instance.epicBossHp = GameManager.Instance.calcEpicBossMaxHp();
        }

        //update data from previous versions
        if (DataManager.Instance.onTutNum == 99)
        {
            //add version 2 data (update 1.1.6.6) when placing towers switched to tower group
            if (GameManager.Instance.hasV2 == 0)
            {
                // Each hasV block sets its flag before doing its work, so it runs at most once per
                // save. All pending blocks run in order within a single load.
                GameManager.Instance.hasV2 = 1;
                int refundGold = 0;
                for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
                {
                    //determine total gold to refund
                    Tower currTower = TowerManager.Instance.listTowers[i];

                    // The refund adds j*5 for each level above 1. For example, a level-4 tower
                    // gives 20+15+10 = 45 gold before being reset to level 1.
                    for (int j = currTower.level; j > 1; j--)
                    {
                        refundGold = refundGold + (j * 5);
                    }
                    currTower.level = 1;
                    currTower.levelCost = 5;
                    currTower.baseDps = 8f;
                   
                    currTower.nextLevelMilestone = 25;
                    currTower.milestonesBonus = 1f;
                }
                //give gold
                GameManager.Instance.resGold = GameManager.Instance.resGold + refundGold;
                // Progress restarts from wave 1 with the base enemy HP of 10, and both the
                // highest-wave stat and the leaderboard value are set to 1.
                GameManager.Instance.onWaveNum = 1;
                GameManager.Instance.baseEnemyHp = 10d; //start from beginning

                //progress collection
                GameManager.Instance.heroColl8 = 0;

                //Update the UI
                GameManager.Instance.statHighestWave = 1;
                GameManager.Instance.leadHighestWave = 1;
                UIManager.Instance.updateWavePanel();
                UIManager.Instance.updateResourcePanel();
            }

            //add version 3 data (update 1.1.7)
            if (GameManager.Instance.hasV3 == 0)
            {
                GameManager.Instance.hasV3 = 1;

                //50 golf cup in wave 10s
                int modVal = GameManager.Instance.statHighestWave % 10;
                // This rounds up to the next multiple of 10 that is strictly above the current
                // value. For example, 37 gives 40 and 40 gives 50. Only the first of slots m7, m8
                // and m9 whose Num is 3 is re-targeted.
                int nextWave10 = GameManager.Instance.statHighestWave + (10 - modVal);
                if (GameManager.Instance.m7Num == 3)
                {
                    GameManager.Instance.m7CurrVal = 0;
                    GameManager.Instance.m7NeedVal = nextWave10;
                } else if (GameManager.Instance.m8Num == 3)
                {
                    GameManager.Instance.m8CurrVal = 0;
                    GameManager.Instance.m8NeedVal = nextWave10;
                } else if (GameManager.Instance.m9Num == 3)
                {
                    GameManager.Instance.m9CurrVal = 0;
                    GameManager.Instance.m9NeedVal = nextWave10;
                }
            }

            //add version 4 data (update 1.1.8.2)
            if (GameManager.Instance.hasV4 == 0)
            {
                GameManager.Instance.hasV4 = 1;

                //reset to wave 1 and half the highest wave
                GameManager.Instance.onWaveNum = 1;
                GameManager.Instance.baseEnemyHp = 10d; //start from beginning
                // Integer halving truncates, so 37 becomes 18. Because the blocks run in sequence,
                // a save that still lacks both V4 and V8 is halved and then thirded: 120 becomes
                // 60, then 20.
                GameManager.Instance.statHighestWave = GameManager.Instance.statHighestWave / 2;
                GameManager.Instance.leadHighestWave = GameManager.Instance.statHighestWave;
            }

            //add version 5 data - hero collections total (update 1.1.9)
            if (GameManager.Instance.hasV5 == 0)
            {
                GameManager.Instance.hasV5 = 1;

                int totalTiers = 0;
                for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
                {
                    Tower currTower = TowerManager.Instance.listTowers[i];
                    if (currTower.isUnlocked)
                    {
                        // Each unlocked tower contributes its tiers above 1. Locked towers add
                        // nothing, whatever their tierLevel.
                        totalTiers = totalTiers + (currTower.tierLevel - 1);
                    }
                }
                GameManager.Instance.statHeroTiers = totalTiers;
                // The collection total is the sum of the eight heroColl counters.
                GameManager.Instance.statHeroCollections = GameManager.Instance.heroColl1 + GameManager.Instance.heroColl2 + GameManager.Instance.heroColl3
                    + GameManager.Instance.heroColl4 + GameManager.Instance.heroColl5 + GameManager.Instance.heroColl6 + GameManager.Instance.heroColl7
                    + GameManager.Instance.heroColl8;
            }

            //add version 6 data - Orb + aura update
            if (GameManager.Instance.hasV6 == 0)
            {
                GameManager.Instance.hasV6 = 1;

                //new aura section
                GameManager.Instance.resOrbs = 0;
                // Orbs and the first ten aura levels start from zero for saves made before the
                // aura system existed.
                GameManager.Instance.auraLvl1 = 0;
                GameManager.Instance.auraLvl2 = 0;
                GameManager.Instance.auraLvl3 = 0;
                GameManager.Instance.auraLvl4 = 0;
                GameManager.Instance.auraLvl5 = 0;
                GameManager.Instance.auraLvl6 = 0;
                GameManager.Instance.auraLvl7 = 0;
                GameManager.Instance.auraLvl8 = 0;
                GameManager.Instance.auraLvl9 = 0;
                GameManager.Instance.auraLvl10 = 0;

                //reset the daily challenge time, so all players can play again with the addition of orb rewards.
                GameManager.Instance.challengeMapNextDate = GameManager.Instance.currTime.Date.ToString();
                GameManager.Instance.challengeMapKillRecord = 0;
            }

            //add version 7 data - Daily Challenge bugfix
            if (GameManager.Instance.hasV7 == 0)
            {
                GameManager.Instance.hasV7 = 1;
                // The same date reset as in V6, applied once more to saves that already carry the
                // V6 flag.
                GameManager.Instance.challengeMapNextDate = GameManager.Instance.currTime.Date.ToString(); //reset the daily challenge date
            }

            //add verison 8 data - update 1.1.11 - Update to new wave HP calculation
            if (GameManager.Instance.hasV8 == 0)
            {
                GameManager.Instance.hasV8 = 1;

                //reset to wave 1 and a third of the highest wave
                GameManager.Instance.onWaveNum = 1;
                GameManager.Instance.baseEnemyHp = 10d; //start from beginning
                UIManager.Instance.updateWavePanel();

                // Integer division by 3 truncates, so 50 becomes 16. The milestone target below is
                // then recomputed from this reduced value, using the same rounding as in V3.
                GameManager.Instance.statHighestWave = GameManager.Instance.statHighestWave / 3;
                GameManager.Instance.leadHighestWave = GameManager.Instance.statHighestWave;

                //50 golf cup in wave 10s
                int modVal = GameManager.Instance.statHighestWave % 10;
                int nextWave10 = GameManager.Instance.statHighestWave + (10 - modVal);
                if (GameManager.Instance.m7Num == 3)
                {
                    GameManager.Instance.m7CurrVal = 0;
                    GameManager.Instance.m7NeedVal = nextWave10;
                }
                else if (GameManager.Instance.m8Num == 3)
                {
                    GameManager.Instance.m8CurrVal = 0;
                    GameManager.Instance.m8NeedVal = nextWave10;
                }
                else if (GameManager.Instance.m9Num == 3)
                {
                    GameManager.Instance.m9CurrVal = 0;
                    GameManager.Instance.m9NeedVal = nextWave10;
                }

                // The epic boss maximum is recalculated after the highest wave has changed.
                GameManager.Instance.epicBossHp = GameManager.Instance.calcEpicBossMaxHp();
            }

            //add version 9 data - update 1.1.13
            if (GameManager.Instance.hasV9 == 0)
            {
                GameManager.Instance.hasV9 = 1;

                //add refund orbs for mastery auras pre 1.12.1
                int totalGain = 0;
                // Level i refunds 500*i orbs. For example, auraLvl11 = 3 returns 500+1000+1500 =
                // 3000 orbs, and then the level is zeroed.
                for (int i = 1; i <= GameManager.Instance.auraLvl11; i++)
                {
                    totalGain = totalGain + (100 * 5 * i);
                }
                GameManager.Instance.resOrbs = GameManager.Instance.resOrbs + totalGain;
              
                GameManager.Instance.auraLvl11 = 0;
            }
        }   else
        {
            //set new user to true so never update
            GameManager.Instance.hasV2 = 1;
            // A save that has not finished the tutorial (onTutNum not 99) gets every flag set to
            // 1, so none of the blocks above will run on it later.
            GameManager.Instance.hasV3 = 1;
            GameManager.Instance.hasV4 = 1;
            GameManager.Instance.hasV5 = 1;
            GameManager.Instance.hasV6 = 1;
            GameManager.Instance.hasV7 = 1;
            GameManager.Instance.hasV8 = 1;
            GameManager.Instance.hasV9 = 1;
        }

        // Owning the pro or epic pack unlocks its hero at tier 1. The isUnlocked guard keeps
        // statHeroesUnlocked from being incremented again on later loads.
        if (GameManager.Instance.iapProPack && TowerManager.Instance.necromancer.isUnlocked == false)
        {
            TowerManager.Instance.necromancer.isUnlocked = true;      
            TowerManager.Instance.necromancer.tierLevel = 1;
            GameManager.Instance.statHeroesUnlocked = GameManager.Instance.statHeroesUnlocked + 1;
        }
        if (GameManager.Instance.iapEpicPack && TowerManager.Instance.godOfWar.isUnlocked == false)
        {
            TowerManager.Instance.godOfWar.isUnlocked = true;
            TowerManager.Instance.godOfWar.tierLevel = 1;
            GameManager.Instance.statHeroesUnlocked = GameManager.Instance.statHeroesUnlocked + 1;
        }

        //check for updates to the game speed items
        if (GameManager.Instance.settings2xSpeed == 1f)
        {
            // Older speed values are mapped onto the current pair: 1 becomes 1.15 and 1.9 becomes
            // 2. Other values are left unchanged.
            GameManager.Instance.settings2xSpeed = 1.15f;
        }
        else if (GameManager.Instance.settings2xSpeed == 1.9f)
        {
            GameManager.Instance.settings2xSpeed = 2f;
        }

        if (GameManager.Instance.baseEnemyHp < 0)
        {
            // A negative base enemy HP restarts progress from wave 1 with HP 10, and the wave
            // panel is redrawn.
            GameManager.Instance.baseEnemyHp = 10d; //start from beginning
            GameManager.Instance.onWaveNum = 1;
            UIManager.Instance.updateWavePanel();
        }

        if (GameManager.Instance.statHighestWave < 250)
        {
            // Speedy waves are forced off below a highest wave of 250. SettingsPanel uses the same
            // cutoff to lock the toggle.
            GameManager.Instance.settingsSpeedyWaves = false;
        }

        if (GameManager.Instance.onWaveNum > 600 && GameManager.Instance.hasShowedHardPanel == false)
        {
            // Each of these panels opens at most once: the flag is set as soon as it is shown, and
            // the 600 and 2500 wave checks test it first.
            UIManager.Instance.hardModePanel.SetActive(true);
            GameManager.Instance.hasShowedHardPanel = true;
        }

        if (GameManager.Instance.onWaveNum > 2500 && GameManager.Instance.hasShowedChalPanel == false)
        {
            UIManager.Instance.chalModePanel.SetActive(true);
            GameManager.Instance.hasShowedChalPanel = true;
        }

        //MISSIONS - check if any of the missions are complete
        GameManager.Instance.checkMissionCompletion();

        //Hide the mode buttons until the tutorial is done
        if (DataManager.Instance.onTutNum < 99)
        {
            // Below tutorial step 99 all six mode entry images are hidden.
            UIManager.Instance.bountyImage.gameObject.SetActive(false);
            UIManager.Instance.tournamentImage.gameObject.SetActive(false);
            UIManager.Instance.challengeMapImage.gameObject.SetActive(false);
            UIManager.Instance.epicBossImage.gameObject.SetActive(false);
            UIManager.Instance.orcHordeImage.gameObject.SetActive(false);
            UIManager.Instance.bossRushImage.gameObject.SetActive(false);
        }

        //anti cheating
        if (GameManager.Instance.resGold > 2000000000 || GameManager.Instance.resGold < -10000000)
        {
            // Any gold value above 2,000,000,000 or below -10,000,000 is replaced by
            // 2,000,000,000. The resource panel is then redrawn because it was already drawn
            // earlier.
            GameManager.Instance.resGold = 2000000000;
            UIManager.Instance.updateResourcePanel();
        }

        if (GameManager.Instance.bountyCurrHp < 0)
        {
            // A negative bounty HP triggers a new bounty.
            GameManager.Instance.getNewBounty();
        }

        //hide loading screen
        UIManager.Instance.loadingScreen.SetActive(false);

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            if (LoginManager.Instance.PlayerLoggedIntoKongregate)
            {
                // WebGL only: when logged into Kongregate, an "initialized" stat with the value 1
                // is sent to the page script.
                Application.ExternalCall("kongregate.stats.submit", "initialized", 1);
            }
        }

        //Allow the background logic to take over from here.
        gameIsLoaded = true;
        // These flags are set only after the loading screen is hidden and all corrections are
        // done, so the first wave is requested against the final state.
        EnemyManager.Instance.needNewWave = true;

        if (DataManager.Instance.onTutNum == 0)
        {
            //start the tut here.
            DataManager.Instance.onTutNum = 1;
            // A brand-new save (step 0) moves to step 1 and starts the tutorial. The mode images
            // were already hidden above because 0 is below 99.
            UIManager.Instance.doTutorial();
        }
    }


}
