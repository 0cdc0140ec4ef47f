/*
 * Builds and spawns the enemies for each wave and runs two continuous spawners, one for an orc
 * horde and one for a challenge map, adding every enemy it instantiates to listCurrEnemies. Update
 * waits until the scene has loaded and the tutorial counter reaches 99. It then calls spawnNewWave
 * when needNewWave is set and at least one tower is active. spawnNewWave clears the flag, picks
 * the path and enemy lists from the map and wave number, sizes the wave, and staggers enemies by
 * giving each a growing waitToMoveTimer. Shield types come from getShieldType, which reads the
 * shieldChance that spawnNewWave computed, and spawn gaps come from getSpawnWaitTime.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System;

public class EnemyManager: MonoBehaviour {

    /// <summary>
    /// Set in Awake; with more than one EnemyManager, the last one to wake is the one other classes
    /// reach.
    /// </summary>
    public static EnemyManager Instance;

    [Header("General")]
    public bool needNewWave;
    public Transform enemiesParent;
    /// <summary>
    /// Percent chance, out of 100, that getShieldType returns a shield; set at the start of each
    /// wave and also used by orc horde spawns.
    /// </summary>
    public int shieldChance;

    [Header("Current Enemies")]
    public List<Enemy> listCurrEnemies;

    [Header("Walking Paths")]
    public List<Transform> listUsePath;
    public List<Transform> listDungeonPath;
    public List<Transform> listIslandsPath;
    public List<Transform> listTemplePath;
    public List<Transform> listUndeadPath;
    public List<Transform> listDesertPath;
    public List<Transform> listChallengePath1;
    public List<Transform> listChallengePath2;
    public List<Transform> listChallengePath3;

    [Header("Use Enemies Lists")]
    public List<Enemy> listUseEnemies;
    public List<Enemy> listUseMiniBosses;
    public List<Enemy> listUseBosses;

    [Header("Orc Enemies")]
    public List<Enemy> listOrcEnemies;
    public List<Enemy> listOrcMiniBosses;
    public List<Enemy> listOrcBosses;

    [Header("Toon 1 Enemies")]
    public List<Enemy> listToon1Enemies;
    public List<Enemy> listToon1MiniBosses;
    public List<Enemy> listToon1Bosses;

    [Header("Pirate Enemies")]
    public List<Enemy> listPirateEnemies;
    public List<Enemy> listPirateMiniBosses;
    public List<Enemy> listPirateBosses;

    [Header("Toon 2 Enemies")]
    public List<Enemy> listToon2Enemies;
    public List<Enemy> listToon2MiniBosses;
    public List<Enemy> listToon2Bosses;

    [Header("Epic Bosses")]
    public List<Enemy> listEpicBosses;

    [Header("Bounty Bosses")]
    public List<Enemy> listBountyBosses;

    [Header("Chest Mimic")]
    public Enemy chestMimic;

    [Header("Orc Horde Stuff")]
    public int orcsInPlay;
    private float orcSpawnTimer;

    [Header("Challenge Map Stuff")]
    public int challengeMapEnemyCount;
    private float challengeSpawnTimer;
    public List<Enemy> challengeListMonsters;
    public int challengeKills;
    /// <summary>
    /// Multiplied by a factor that depends on the best wave, then rounded to a whole number, after
    /// every challenge spawn.
    /// </summary>
    public double challengeEnemyHp;

    #region Private Attributes
    #endregion

    private void Awake() {
        Instance = this;
    }

    public void spawnNewWave() {
        needNewWave = false;
        TowerManager.Instance.initEnemyFocusArrow();
        // Delay before the first enemy moves; each spawn adds a getSpawnWaitTime gap, so enemies
        // leave the shared spawn point one after another.
        var waitTime = 3.0f;
        if (GameManager.Instance.settingsSpeedyWaves == true) {
            waitTime = 0.5f;
        }

        var spawnPos = new Vector3(0, -1, 50);
        // An onMapNum outside 0 to 4 leaves listUsePath as it was.
        if (GameManager.Instance.onMapNum == 0) {
            //Cave Map
            listUsePath = listDungeonPath;
        }
        else if (GameManager.Instance.onMapNum == 1) {
            //Islands Map
            listUsePath = listIslandsPath;
        }
        else if (GameManager.Instance.onMapNum == 2) {
            //Temple Map
            listUsePath = listTemplePath;
        }
        else if (GameManager.Instance.onMapNum == 3) {
            //Undead Map
            listUsePath = listUndeadPath;
        }
        else if (GameManager.Instance.onMapNum == 4) {
            //Desert Map
            listUsePath = listDesertPath;
        }

        //Which block of 10 waves we are on
        int waveBlock = (GameManager.Instance.onWaveNum - 1) / 10;
        //The enemy lists cycle every 40 waves
        int listNum = waveBlock % 4;
        // The lists cycle with period 40: wave 45 has waveBlock 4 and listNum 0, so it uses the
        // orc lists again.
        if (listNum == 0) {
            //Waves 1-10, use orc enemy list
            listUseEnemies = listOrcEnemies;
            listUseMiniBosses = listOrcMiniBosses;
            listUseBosses = listOrcBosses;
        }
        else if (listNum == 1) {
            //Waves 11-20, use toon 1 enemy list
            listUseEnemies = listToon1Enemies;
            listUseMiniBosses = listToon1MiniBosses;
            listUseBosses = listToon1Bosses;
        }
        else if (listNum == 2) {
            //Waves 21-30, use Pirate enemy list
            listUseEnemies = listPirateEnemies;
            listUseMiniBosses = listPirateMiniBosses;
            listUseBosses = listPirateBosses;
        }
        else if (listNum == 3) {
            //Waves 31-40, use toon 2 enemy list
            listUseEnemies = listToon2Enemies;
            listUseMiniBosses = listToon2MiniBosses;
            listUseBosses = listToon2Bosses;
        }
        
        int thisWave = 4;
        // spawns is the wave's position 1 to 10 within its block: wave 30 gives 0, which is mapped
        // to 10, and wave 15 gives 5.
        int spawns = GameManager.Instance.onWaveNum % 10;
        if (spawns == 0) {
            spawns = 10;
        }
        
        thisWave += spawns;
        
        // Only the very first wave 10 is held at 10; waveBlock is 0 there, so it stays 10.
        if (GameManager.Instance.onWaveNum == 10) {
            thisWave = 10;
        }

        // Example: wave 20 has spawns 10 and waveBlock 1, so 4 + 10 + 1 = 15 loop passes; wave
        // 1234 gives 4 + 4 + 123 = 131, which the cap below cuts to 25.
        thisWave += waveBlock;

        int maxSpawns = 20;
        
        if (GameManager.Instance.onWaveNum > 2500) {
            maxSpawns = 30;
        }
        else if (GameManager.Instance.onWaveNum > 600) {
            maxSpawns = 25;
        }

        if (thisWave>maxSpawns) {
            //Cap it so it never spawns too many enemies
            thisWave = maxSpawns;
        }

        // Integer division steps the chance every 50 waves: wave 120 gives 2 * 2 = 4. The aura
        // subtraction runs after the cap, so the result can drop below 0, and then no roll
        // succeeds and no enemy gets a shield.
        shieldChance = (2 * (GameManager.Instance.onWaveNum / 50)); //Increase by 2% for every 50 waves
        if (shieldChance > 100) {
            //Shouldn't happen, just checks for large wave sizes
            shieldChance = 100;
        }
        shieldChance -= (GameManager.Instance.auraLvl3 * 2);

        // At most one special enemy spawns per wave, on the first pass past the halfway index, and
        // it is extra because that pass also spawns its regular enemy. With 15 passes, i = 8 is
        // the first where i > 15 / 2 = 7, so the wave has 16 enemies.
        bool specialSpawned = false;
        for (var i = 0; i < thisWave; i++) {
            if (specialSpawned == false) {
                // Position 10 gets a boss, position 5 a mini boss, and positions 3 or 8 a chest
                // mimic; other positions spawn only regular enemies.
                if (spawns == 10) {
                    if (i > thisWave/2) {
                        //On the second half of waves, spawn a boss enemy
                        var rand = Random.Range(0, listUseBosses.Count);
                        var newEnemy = Instantiate(listUseBosses[rand], spawnPos, Quaternion.identity);
                        newEnemy.waitToMoveTimer = waitTime;
                        waitTime += getSpawnWaitTime();
                        newEnemy.shieldType = getShieldType();
                        listCurrEnemies.Add(newEnemy);
                        specialSpawned = true;
                        // During a boss rush the incoming panel and the boss sound are skipped,
                        // but the boss still spawns.
                        if (UIManager.Instance.bossRushActive == false) {
                            UIManager.Instance.bossIncomingPanel.SetActive(true);
                            SoundManager.Instance.playBoss();
                        }
                    }
                }
                else if (spawns == 5) {
                    if (i > thisWave / 2) {
                        //On the second half of waves, spawn a mini boss enemy
                        var rand = Random.Range(0, listUseMiniBosses.Count);
                        var newEnemy = Instantiate(listUseMiniBosses[rand], spawnPos, Quaternion.identity);
                        newEnemy.waitToMoveTimer = waitTime;
                        waitTime += getSpawnWaitTime();
                        newEnemy.shieldType = getShieldType();
                        listCurrEnemies.Add(newEnemy);
                        specialSpawned = true;
                        if (UIManager.Instance.bossRushActive == false) {
                            UIManager.Instance.miniBossIncomingPanel.SetActive(true);
                            SoundManager.Instance.playBoss();
                        }
                    }
                }
                else if (spawns == 3 || spawns == 8) {
                    if (i > thisWave / 2) {
                        //Spawn a box mimic
                        var newEnemy = Instantiate(chestMimic, spawnPos, Quaternion.identity);
                        newEnemy.waitToMoveTimer = waitTime;
                        waitTime += getSpawnWaitTime();
                        newEnemy.shieldType = getShieldType();
                        listCurrEnemies.Add(newEnemy);
                        specialSpawned = true;
                    }
                }
            }

            //Spawn a regular enemy
            var regularIndex = Random.Range(0, listUseEnemies.Count);
            var regularEnemy = Instantiate(listUseEnemies[regularIndex], spawnPos, Quaternion.identity);
            // isOrcHorde is cleared here and set true only by the horde spawner in Update.
            regularEnemy.isOrcHorde = false;
            regularEnemy.waitToMoveTimer = waitTime;
            waitTime += getSpawnWaitTime();
            regularEnemy.shieldType = getShieldType();
            listCurrEnemies.Add(regularEnemy);
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so the roll is 0 to 99 and a shield comes
    /// up shieldChance percent of the time; a shield is type 1, 2 or 3 with equal odds, and 0 means
    /// none.
    /// </summary>
    public int getShieldType() {
        var rand = Random.Range(0, 100);
        if (rand < shieldChance) {
            return Random.Range(1, 4); //1,2,3
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Float Random.Range includes both bounds: 0.25 to 2.0 seconds normally and 0.15 to 0.75 with
    /// speedy waves. The result is then scaled by 0.8 above wave 600 or by 0.65 above wave 2500, so
    /// a 2.0 gap at wave 3000 becomes 1.3.
    /// </summary>
    private float getSpawnWaitTime() {
        var time = 1.0f;
        if (GameManager.Instance.settingsSpeedyWaves == true) {
            time = Random.Range(0.15f, 0.75f);
        }else {
            time = Random.Range(0.25f, 2.0f);
        }
        //Also do We need to make them come out faster at times for people with higher levels (so they can kill them)
        if (GameManager.Instance.onWaveNum > 2500) {
            time *= 0.65f;
        }else if (GameManager.Instance.onWaveNum > 600) {
            time *= 0.8f;
        }
        return time;
    }

    // Update is called once per frame
	private void Update () {
        if (SceneLoadManager.Instance.gameIsLoaded == false) {
            //Wait while the game loads
            return;
        }
        // Both gates return before the horde and challenge spawners as well, so nothing spawns
        // until loading and the tutorial are done.
        if (DataManager.Instance.onTutNum < 99) {
            //Wait while we are still doing the tutorial
            return;
        }
        if (needNewWave == true) {
            // needNewWave stays set while no tower is active, so the wave starts on the first
            // frame a tower is active.
            if (TowerManager.Instance.numActiveTowers > 0) {
                //Only spawn if there are active towers
                spawnNewWave();
            }
        }
        // The horde timer only advances while the game is unpaused. Every 0.33 seconds one orc
        // spawns at the wave spawn point with a 0.1 second start delay, as long as fewer than 25
        // are in play.
        if (UIManager.Instance.gameIsPaused == false && GameManager.Instance.orcHordeActiveTime > 0) {
            //Constant spawn of orcs
            orcSpawnTimer += Time.deltaTime;
            if (orcSpawnTimer >= 0.33f && orcsInPlay < 25) {
                //Spawn another orc
                orcSpawnTimer = 0;
                var spawnPos = new Vector3(0, -1, 50);
                var rand = Random.Range(0, listOrcEnemies.Count);
                var newEnemy = Instantiate(listOrcEnemies[rand], spawnPos, Quaternion.identity);
                newEnemy.isOrcHorde = true;
                orcsInPlay++;
                newEnemy.waitToMoveTimer = 0.1f;
                newEnemy.shieldType = getShieldType();
                listCurrEnemies.Add(newEnemy);
            }
        }
        if (UIManager.Instance.gameIsPaused == false && UIManager.Instance.challengeMapReadyToSpawn == true) {
            //Constant spawn of challenge map enemies
            challengeSpawnTimer += Time.deltaTime;
            if (challengeSpawnTimer >= 0.33f && challengeMapEnemyCount < 30) {
                //Spawn another enemy
                challengeSpawnTimer = 0;
                var spawnPos = new Vector3(0, -1, 50);
                var rand = Random.Range(0, challengeListMonsters.Count);
                var newEnemy = Instantiate(challengeListMonsters[rand], spawnPos, Quaternion.identity);
                newEnemy.isChallenge = true;
                // Each challenge enemy picks one of three paths, 0, 1 or 2, since the int upper
                // bound is excluded.
                newEnemy.challengePathNum = Random.Range(0, 3);
                challengeMapEnemyCount++;
                newEnemy.waitToMoveTimer = 0.1f;
                // Integer division: statHighestWave 1000 gives 1000 / 2 / 50 = 10, the cap, so the
                // shield chance tops out at 10 percent from wave 1000 on.
                var shieldBonus = GameManager.Instance.statHighestWave / 2 / 50; //Increase by 1% for every 100 waves
                if (shieldBonus > 10) {
                    shieldBonus = 10;
                }
                var shieldRoll = Random.Range(0, 100);
                if (shieldRoll < shieldBonus) {
                    newEnemy.shieldType = Random.Range(1, 4); //1,2,3
                }
                else {
                    newEnemy.shieldType = 0;
                }
                listCurrEnemies.Add(newEnemy);
                //Increase enemy hp
                if (GameManager.Instance.statHighestWave >= 2500) {
                    challengeEnemyHp *= 1.0175;
                }
                else if (GameManager.Instance.statHighestWave >= 2000) {
                    challengeEnemyHp *= 1.0185;
                }
                else if (GameManager.Instance.statHighestWave >= 1500) {
                    challengeEnemyHp *= 1.0196;
                }
                else if (GameManager.Instance.statHighestWave >= 1000) {
                    challengeEnemyHp *= 1.0205;
                }
                else if (GameManager.Instance.statHighestWave >= 750) {
                    challengeEnemyHp *= 1.0215;
                }
                else if (GameManager.Instance.statHighestWave >= 500) {
                    challengeEnemyHp *= 1.0225;
                }
                else if (GameManager.Instance.statHighestWave >= 250) {
                    challengeEnemyHp *= 1.0235;
                }
                else {
                    challengeEnemyHp *= 1.0245;
                }
                challengeEnemyHp = Math.Round(challengeEnemyHp);
                UIManager.Instance.updateWavePanel();
            }
        }
	}
}
