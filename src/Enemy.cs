/*
 * Drives each enemy from spawn to removal. Start sets HP and armor from GameManager and takes
 * pooled HP-bar and shield objects. Update ticks status timers and then moves the enemy along
 * EnemyManager.listUsePath. Every hit, whether from a tower, a bleed tick or a spell, runs through
 * takeDamage. A kill removes the enemy from EnemyManager.listCurrEnemies before checking for other
 * wave enemies, which lets the last kill call GameManager.completedWave. Epic boss damage is also
 * subtracted from GameManager.epicBossHp, so it outlives the boss object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One enemy: walks the map's path, takes hits through its armor, carries the status effects of
/// the heroes' spells, and on death counts the kill, drops gold and ends the wave when it was the
/// last one. Reaching the end of the path with a wave enemy is a defeat.
/// </summary>
public class Enemy : MonoBehaviour
{
    [Header("Prefab")]
    public bool isBoss;
    public bool isMiniBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isBountyBoss;
    /// <summary>
    /// Speed is in world units per second along the path, scaled by the game-speed setting and
    /// halved while frosted.
    /// </summary>
    public float speed;
    /// <summary>
    /// This scales GameManager.baseEnemyHp for this prefab; it is ignored for the epic boss, whose
    /// HP comes from GameManager.
    /// </summary>
    public float hpMultiplier = 1f;
    public int armorType; //0 none, 1 light (3 pips), 2 heavy (5 pips)

    [Header("Spawn")]
    public bool isOrcHorde;
    public bool isChallenge;
    public int challengePathNum;
    public int shieldType; //0 none, else the towerType that cannot target it
    /// <summary>
    /// These are seconds before the enemy starts moving; until they run out isInGameArea stays
    /// false, so damageAround skips the enemy, though status timers still run.
    /// </summary>
    public float waitToMoveTimer;

    [Header("State")]
    public double currHp;
    public double maxHp;
    public int armorHp;
    public bool isInGameArea;
    /// <summary>
    /// This is the index in listUsePath of the waypoint the enemy is heading to; reaching index
    /// Count ends the path.
    /// </summary>
    public int onPathNum;
    public int skillNum;
    public bool skillHasHealedYet;
    public bool isStunned, isConfused, isLightninged, isFrosted, isBleeding, isFrozen;
    /// <summary>
    /// 1 means unmarked; Gold Lust sets 2 for five seconds, and the value is handed to the gold
    /// drop on death.
    /// </summary>
    public int goldLustMark = 1;

    private float stunTimer, confuseTimer, lightningTimer, frostTimer, bleedTimer, frozenTimer, goldLustTimer;
    /// <summary>
    /// This is not reset when a bleed is renewed, so a renewed bleed keeps the current tick phase.
    /// </summary>
    private float bleedTickTimer;
    private double bleedDmg;
    private Tower bleedTower;
    private EnemyShield shield;

    private void Start()
    {
        // The epic boss resumes from the HP stored in GameManager, so its bar can start below
        // full.
        if (isEpicBoss)
        {
            currHp = GameManager.Instance.epicBossHp;
            maxHp = GameManager.Instance.calcEpicBossMaxHp();
        }
        else
        {
            // Example: baseEnemyHp 1000, hpMultiplier 2 and artLvl5 5 give 1000 × 2 × (1 − 0.10) =
            // 1800; each level of artLvl5 cuts 2 percent.
            maxHp = GameManager.Instance.baseEnemyHp * hpMultiplier * (1 - GameManager.Instance.artLvl5 * 0.02);
            currHp = maxHp;
        }
        // Armor pips count hits, not damage: each hit removes one pip whatever its size.
        if (armorType == 1)
        {
            armorHp = 3;
        }
        else if (armorType == 2)
        {
            armorHp = 5;
        }

        // A pool can come back empty; a null result just leaves this enemy without an HP bar.
        GameObject hpBar = UIManager.Instance.getPoolObject(UIManager.Instance.hpBarPool);
        if (hpBar != null)
        {
            hpBar.GetComponent<EnemyHpBar>().thisEnemy = this;
            hpBar.SetActive(true);
        }
        if (shieldType > 0)
        {
            GameObject shieldObject = UIManager.Instance.getPoolObject(UIManager.Instance.shieldPool);
            if (shieldObject != null)
            {
                shield = shieldObject.GetComponent<EnemyShield>();
                shield.targetEnemy = this;
                shieldObject.SetActive(true);
            }
        }
    }

    private void Update()
    {
        // Nothing moves or ticks while loading, while paused or while the defeat panel is up, so
        // status timers freeze too.
        if (!SceneLoadManager.Instance.gameIsLoaded || UIManager.Instance.gameIsPaused || UIManager.Instance.defeatPanel.activeSelf)
        {
            return;
        }
        // Example: a deltaTime of 0.016 at 2x speed gives 0.032 seconds of game time, used for
        // both the timers and movement.
        float deltaTimeToUse = Time.deltaTime * GameManager.Instance.settings2xSpeed;
        // Timers run before the death and wait checks, so effects expire even on a waiting enemy,
        // and a bleed tick can kill here.
        updateStatusEffects(deltaTimeToUse);
        // A bleed kill has already called die; Destroy only takes effect at the end of the frame,
        // so movement is skipped.
        if (currHp <= 0)
        {
            return;
        }
        if (waitToMoveTimer > 0)
        {
            waitToMoveTimer -= deltaTimeToUse;
            return;
        }
        isInGameArea = true;
        // Freeze, stun, lightning and GameManager.skillActive5 hold the enemy in place; confusion
        // and frost still let it move.
        if (isFrozen || isStunned || isLightninged || GameManager.Instance.skillActive5 > 0)
        {
            return;
        }
        float moveAmt = speed * deltaTimeToUse;
        if (isFrosted)
        {
            moveAmt *= 0.5f;
        }
        List<Transform> path = EnemyManager.Instance.listUsePath;
        // onPathNum is left unchanged, so once confusion ends the enemy heads for the same next
        // waypoint again; at index 0 it stands still.
        if (isConfused)
        {
            // A confused enemy walks back toward the waypoint it last passed.
            if (onPathNum > 0)
            {
                transform.position = Vector3.MoveTowards(transform.position, path[onPathNum - 1].position, moveAmt);
            }
            return;
        }
        Vector3 target = path[onPathNum].position;
        transform.LookAt(target);
        transform.position = Vector3.MoveTowards(transform.position, target, moveAmt);
        // Vector3.MoveTowards never overshoots, so the exact comparison becomes true once the
        // remaining distance fits within one step.
        if (transform.position == target)
        {
            onPathNum++;
            if (onPathNum == path.Count)
            {
                reachedEnd();
            }
        }
    }

    private void updateStatusEffects(float deltaTimeToUse)
    {
        if (isStunned)
        {
            stunTimer -= deltaTimeToUse;
            isStunned = stunTimer > 0;
        }
        if (isConfused)
        {
            confuseTimer -= deltaTimeToUse;
            isConfused = confuseTimer > 0;
        }
        if (isLightninged)
        {
            lightningTimer -= deltaTimeToUse;
            isLightninged = lightningTimer > 0;
        }
        if (isFrosted)
        {
            frostTimer -= deltaTimeToUse;
            isFrosted = frostTimer > 0;
        }
        if (isFrozen)
        {
            frozenTimer -= deltaTimeToUse;
            isFrozen = frozenTimer > 0;
        }
        // Gold Lust has no bool: a mark above 1 is the active state, and its timer resets it to 1.
        if (goldLustMark > 1)
        {
            goldLustTimer -= deltaTimeToUse;
            if (goldLustTimer <= 0)
            {
                goldLustMark = 1;
            }
        }
        if (isBleeding)
        {
            bleedTimer -= deltaTimeToUse;
            isBleeding = bleedTimer > 0;
            // Bleeding deals its damage once a second.
            bleedTickTimer += deltaTimeToUse;
            // The tick timer is set to 0 rather than reduced by one second, so overshoot is
            // dropped; a 3-second bleed gives about three ticks, the last one possibly in the
            // frame it expires.
            if (bleedTickTimer >= 1f)
            {
                bleedTickTimer = 0f;
                // Ticks go through takeDamage, so armor pips absorb them and a killing tick
                // credits bleedTower.
                takeDamage(bleedDmg, false, bleedTower, false, false);
            }
        }
    }

    /// <summary>
    /// A pip of armor takes the hit instead while any is left. Returns early for an enemy that is
    /// already dead, so a kill is counted once.
    /// </summary>
    public void takeDamage(double dmg, bool isCrit, Tower fromTower, bool firstHit, bool isBounce)
    {
        if (currHp <= 0)
        {
            return;
        }
        // Hit particles appear even when armor absorbs the hit.
        GameObject hitParticles = UIManager.Instance.getPoolObject(UIManager.Instance.hitParticlesPool);
        if (hitParticles != null)
        {
            hitParticles.transform.position = transform.position + new Vector3(0f, 1f, 0f);
            hitParticles.SetActive(true);
        }
        if (armorHp > 0)
        {
            // The pip is spent before crit handling, so an absorbed crit is not counted in
            // statCritHits.
            armorHp--;
            SoundManager.Instance.playHit();
            return;
        }
        if (isEpicBoss)
        {
            // The shared pool in GameManager drops along with the local HP, so the damage is kept
            // after the boss object is gone.
            GameManager.Instance.epicBossHp -= dmg;
        }
        currHp -= dmg;
        if (isCrit)
        {
            GameManager.Instance.statCritHits++;
            SoundManager.Instance.playCrit();
        }
        else
        {
            SoundManager.Instance.playHit();
        }
        if (currHp <= 0)
        {
            die(fromTower);
        }
    }

    private void die(Tower fromTower)
    {
        GameManager gm = GameManager.Instance;
        // The enemy is removed from the live list first, because waveEnemyLeft below must not see
        // it and Destroy only takes effect at the end of the frame.
        EnemyManager.Instance.listCurrEnemies.Remove(this);
        // With no tower credited, the drop gets fromTowerType 0.
        if (fromTower != null)
        {
            fromTower.statKills++;
        }
        gm.statEnemiesKilled++;
        gm.leadEnemiesKilled++;
        // The else-if chain counts only the first matching kind, so an enemy flagged as both mini
        // boss and boss counts as a mini boss.
        if (isMiniBoss)
        {
            gm.statMiniBossesKilled++;
        }
        else if (isBoss)
        {
            gm.statBossesKilled++;
        }
        else if (isChestMimic)
        {
            gm.statChestsKilled++;
        }
        else if (isEpicBoss)
        {
            // Counted before the drop pays, which reads the kill count.
            gm.statEpicBossesKilled++;
            gm.leadEpicBossKills++;
        }
        if (isOrcHorde)
        {
            gm.statOrcHordeKills++;
            gm.leadOrcHordeKills++;
            EnemyManager.Instance.orcsInPlay--;
        }
        gm.checkMissionCompletion();
        SoundManager.Instance.playDeath();

        // The drop is given the enemy's kind, Gold Lust mark and shield type here, since this
        // object is destroyed below.
        GameObject dropObject = UIManager.Instance.getPoolObject(UIManager.Instance.goldDropPool);
        if (dropObject != null)
        {
            GoldDrop drop = dropObject.GetComponent<GoldDrop>();
            dropObject.transform.position = transform.position;
            drop.fromTowerType = 0;
            if (fromTower != null)
            {
                drop.fromTowerType = fromTower.subClass.towerType;
            }
            drop.isMiniBoss = isMiniBoss;
            drop.isBoss = isBoss;
            drop.isChestMimic = isChestMimic;
            drop.isEpicBoss = isEpicBoss;
            drop.isOrcHorde = isOrcHorde;
            drop.goldLustMark = goldLustMark;
            drop.shieldType = shieldType;
            dropObject.SetActive(true);
        }

        if (isEpicBoss)
        {
            // The index wraps: with 4 epic bosses, index 3 becomes 0. epicBossHp is recalculated
            // after the index advances.
            gm.epicBossNum = (gm.epicBossNum + 1) % EnemyManager.Instance.listEpicBosses.Count;
            gm.epicBossHp = gm.calcEpicBossMaxHp();
        }
        // The focus arrow is reset when the enemy it targets dies.
        if (TowerManager.Instance.focusEnemy == this)
        {
            TowerManager.Instance.initEnemyFocusArrow();
        }
        Destroy(gameObject);

        // completedWave fires only for the last wave enemy in listCurrEnemies; orcs, epic bosses,
        // challenge and bounty enemies neither trigger it nor hold it back.
        if (isWaveEnemy() && !waveEnemyLeft())
        {
            gm.completedWave();
        }
    }

    private bool isWaveEnemy()
    {
        // Only enemies outside these four kinds belong to the wave, so only they can cause a
        // defeat or complete it.
        return !isOrcHorde && !isEpicBoss && !isChallenge && !isBountyBoss;
    }

    private bool waveEnemyLeft()
    {
        for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
        {
            if (EnemyManager.Instance.listCurrEnemies[i].isWaveEnemy())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Orcs and the epic boss leave (the boss keeps its HP in GameManager.epicBossHp); a wave
    /// enemy at the end is a defeat: the wave is cleared and restarts on retry.
    /// </summary>
    private void reachedEnd()
    {
        EnemyManager.Instance.listCurrEnemies.Remove(this);
        Destroy(gameObject);
        // An orc at the end only frees its slot in orcsInPlay; no kill is counted and no gold
        // drops.
        if (isOrcHorde)
        {
            EnemyManager.Instance.orcsInPlay--;
            return;
        }
        // Challenge and bounty enemies likewise just leave, with no defeat.
        if (!isWaveEnemy())
        {
            return;
        }
        // The loop iterates a copy because Remove changes listCurrEnemies; only wave enemies are
        // cleared, so orcs and other non-wave enemies stay on the field.
        List<Enemy> enemies = new List<Enemy>(EnemyManager.Instance.listCurrEnemies);
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].isWaveEnemy())
            {
                EnemyManager.Instance.listCurrEnemies.Remove(enemies[i]);
                Destroy(enemies[i].gameObject);
            }
        }
        TowerManager.Instance.initEnemyFocusArrow();
        UIManager.Instance.defeatPanel.SetActive(true);
        if (GameManager.Instance.settingsAutoRestart)
        {
            // Unity's Invoke calls UIManager.clickedRetry by name after 2 seconds, so renaming
            // that method breaks this without a compile error.
            UIManager.Instance.Invoke("clickedRetry", 2f);
        }
    }

    public void removeShield()
    {
        // Clearing shieldType also changes the shieldType passed to the gold drop on death.
        shieldType = 0;
        if (shield != null)
        {
            // initObject is called on the pooled shield, and the reference is dropped so this
            // enemy no longer holds it.
            shield.initObject();
            shield = null;
        }
    }

    /// <summary>
    /// Applies the caster's active spell, chosen by its title. Casting a spell whose effect is
    /// still running renews its time.
    /// </summary>
    public void useSpell(Tower fromTower)
    {
        // Titles are compared as exact strings; a title that matches none of these branches does
        // nothing.
        string spell = fromTower.subClass.activeTitle;
        if (spell == "Frost")
        {
            SoundManager.Instance.playFrost();
            // The follower is spawned only on the first application; renewing resets the timer
            // without adding another.
            if (!isFrosted)
            {
                showStatusEffect(1);
            }
            isFrosted = true;
            frostTimer = 3f;
        }
        else if (spell == "Freeze")
        {
            SoundManager.Instance.playFreeze();
            if (!isFrozen)
            {
                showStatusEffect(4);
            }
            isFrozen = true;
            frozenTimer = 2f;
        }
        else if (spell == "Bleed")
        {
            SoundManager.Instance.playBleed();
            if (!isBleeding)
            {
                showStatusEffect(3);
            }
            isBleeding = true;
            bleedTimer = 3f;
            // Each tick deals 25 percent of the caster's current damage: a getDmg of 400 gives 100
            // per tick. A new Bleed replaces both the damage and the credited tower.
            bleedDmg = fromTower.getDmg(false) * 0.25;
            bleedTower = fromTower;
        }
        else if (spell == "Seeing Stars")
        {
            SoundManager.Instance.playSeeingStars();
            // showStunEffect runs before the flag is set, so it can see whether a stun-type effect
            // is already showing.
            showStunEffect();
            isStunned = true;
            stunTimer = 2f;
        }
        else if (spell == "Confusion")
        {
            SoundManager.Instance.playConfusion();
            showStunEffect();
            isConfused = true;
            confuseTimer = 2f;
        }
        else if (spell == "Lightning")
        {
            SoundManager.Instance.playLightning();
            showStunEffect();
            isLightninged = true;
            // Lightning holds the enemy for one second and hits once at full damage; armor can
            // absorb that hit.
            lightningTimer = 1f;
            takeDamage(fromTower.getDmg(false), false, fromTower, false, false);
        }
        else if (spell == "Gold Lust")
        {
            SoundManager.Instance.playGoldLust();
            if (goldLustMark == 1)
            {
                GameObject markObject = UIManager.Instance.getPoolObject(UIManager.Instance.goldLustMarkPool);
                if (markObject != null)
                {
                    markObject.GetComponent<GoldLustMark>().targetEnemy = this;
                    markObject.SetActive(true);
                }
            }
            // The mark object is spawned only when the enemy was unmarked; recasting just renews
            // the five seconds.
            goldLustMark = 2;
            goldLustTimer = 5f;
        }
        else if (spell == "Power Shot")
        {
            SoundManager.Instance.playPowerShot();
            // This is twice the caster's damage in one hit, yet against armor it still only
            // removes one pip.
            takeDamage(fromTower.getDmg(false) * 2, false, fromTower, false, false);
        }
        else if (spell == "Pierce Shot")
        {
            SoundManager.Instance.playPierceShot();
            takeDamage(fromTower.getDmg(false), false, fromTower, false, false);
        }
        else if (spell == "Explosive Shot")
        {
            SoundManager.Instance.playExplosiveShot();
            // Explosive Shot hits every enemy within 2 units and Fire Explosion every enemy within
            // 3 units at 1.5× damage; both include this enemy at distance 0.
            damageAround(fromTower, fromTower.getDmg(false), 2f);
        }
        else if (spell == "Fire Explosion")
        {
            SoundManager.Instance.playFireExplosion();
            damageAround(fromTower, fromTower.getDmg(false) * 1.5, 3f);
        }
        else if (spell == "Bounce Shot")
        {
            // The bounce itself is set on the projectile by the tower.
            SoundManager.Instance.playBounceShot();
        }
    }

    private void damageAround(Tower fromTower, double dmg, float radius)
    {
        // The list is copied because a killing hit removes that enemy from listCurrEnemies during
        // the loop.
        List<Enemy> enemies = new List<Enemy>(EnemyManager.Instance.listCurrEnemies);
        for (int i = 0; i < enemies.Count; i++)
        {
            // Enemies still waiting to move are skipped, since isInGameArea is only set once their
            // wait ends.
            if (enemies[i].isInGameArea && Vector3.Distance(enemies[i].transform.position, transform.position) <= radius)
            {
                enemies[i].takeDamage(dmg, false, fromTower, false, false);
            }
        }
    }

    /// <summary>
    /// The int selects the follower's effect; this file passes 1 for frost, 3 for bleed and 4 for
    /// freeze.
    /// </summary>
    private void showStatusEffect(int statusEffect)
    {
        GameObject effectObject = UIManager.Instance.getPoolObject(UIManager.Instance.statusEffectPool);
        if (effectObject != null)
        {
            StatusEffectFollower follower = effectObject.GetComponent<StatusEffectFollower>();
            follower.targetEnemy = this;
            follower.statusEffect = statusEffect;
            effectObject.SetActive(true);
        }
    }

    private void showStunEffect()
    {
        // One stun follower serves stun, confusion and lightning together, so none is spawned
        // while any of them is active.
        if (isStunned || isConfused || isLightninged)
        {
            return;
        }
        GameObject effectObject = UIManager.Instance.getPoolObject(UIManager.Instance.stunEffectPool);
        if (effectObject != null)
        {
            effectObject.GetComponent<StunEffectFollower>().targetEnemy = this;
            effectObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unity calls this when the enemy's collider is clicked; the enemy becomes
    /// TowerManager.focusEnemy and the arrow is shown.
    /// </summary>
    private void OnMouseDown()
    {
        TowerManager.Instance.focusEnemy = this;
        UIManager.Instance.enemyFocusArrow.SetActive(true);
    }
}
