/*
 * Tests the battle loop by advancing simulated time with Player.Run or TestGame.RunUntil and then
 * reading the counters on GameManager, the kill counts on towers and the panels on UIManager.
 * TestGame.StartPlaying opens each test on a running game in which the first common tower fights.
 * Some tests skip waiting by setting onWaveNum and calling spawnNewWave directly, or by calling
 * takeDamage on an enemy. Most tests end with NoScriptErrors so that an exception thrown during
 * the run fails the test even when every assertion held.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Returns the live list, not a copy: a kill removes the enemy from it, so tests that kill in a
    /// loop copy it first.
    /// </summary>
    static List<Enemy> Enemies()
    {
        return EnemyManager.Instance.listCurrEnemies;
    }

    [Fact]
    public void PlacedHeroKillsWaveOneAndTheWaveAdvances()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        int goldBefore = gm.resGold;
        int earnedBefore = gm.statGoldEarned;
        // The first common tower is the hero that the tests expect to have made every kill of wave
        // one.
        Tower hero = TowerManager.Instance.commonTowers[0];

        // The second argument bounds how long the loop may run before the test fails. Three more
        // seconds follow so that gold paid after the kills is counted.
        TestGame.RunUntil(() => gm.onWaveNum == 2, 120);
        Player.Run(3f);

        Assert.Equal(5, gm.statEnemiesKilled);
        Assert.Equal(5, hero.statKills);
        // The expected base hp comes from the game's own formula, so the test holds even if the
        // formula's constants change.
        Assert.Equal(gm.calcNewEnemyHp(10, 2, 2), gm.baseEnemyHp);
        Assert.True(gm.statGoldEarned - earnedBefore >= 5);
        // All gold earned must reach resGold: the earned delta and the resource delta must match.
        Assert.Equal(gm.statGoldEarned - earnedBefore, gm.resGold - goldBefore);
        Assert.Equal("Wave 2", UIManager.Instance.waveNumText.text);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void WaveFiveBringsAMiniBossAndWaveTenABoss()
    {
        TestGame.StartPlaying();
        // Setting the wave number and spawning directly skips playing through waves one to four.
        GameManager.Instance.onWaveNum = 5;
        EnemyManager.Instance.spawnNewWave();
        Assert.Single(Enemies(), e => e.isMiniBoss);
        Assert.True(UIManager.Instance.miniBossIncomingPanel.activeSelf);

        // The wave-5 enemies may still be in the list, but the predicate counts only bosses.
        GameManager.Instance.onWaveNum = 10;
        EnemyManager.Instance.spawnNewWave();
        Assert.Single(Enemies(), e => e.isBoss);
        Assert.True(UIManager.Instance.bossIncomingPanel.activeSelf);
    }

    [Fact]
    public void TheWaveCompletesOnlyWhenItsLastRegularEnemyDies()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // One second is enough for all five enemies of wave one to spawn.
        Player.Run(1f);
        List<Enemy> wave = new List<Enemy>(Enemies());
        Assert.Equal(5, wave.Count);

        for (int i = 0; i < wave.Count - 1; i++)
        {
            // The second argument is the crit flag (it drives statCritHits below) and null means
            // no tower gets credit for the kill.
            wave[i].takeDamage(1000, false, null, true, false);
        }
        // With one regular enemy still alive, the wave must not complete.
        Assert.Equal(1, gm.onWaveNum);
        Assert.Equal(4, gm.statEnemiesKilled);

        // A dead enemy hit again counts nothing more.
        wave[0].takeDamage(1000, false, null, true, false);
        Assert.Equal(4, gm.statEnemiesKilled);

        int scrolls = gm.resBps;
        // The last kill is a crit: statCritHits goes to 1 and the wave completes at once.
        wave[wave.Count - 1].takeDamage(1000, true, null, true, false);
        Assert.Equal(2, gm.onWaveNum);
        Assert.Equal(1, gm.statCritHits);
        // A new highest wave pays a scroll.
        Assert.Equal((1, scrolls + 1), (gm.statHighestWave, gm.resBps));
        Assert.True(UIManager.Instance.highestWavePanel.activeSelf);
        // Kill gold arrives only after a delay: three seconds later the five kills have paid 5.
        Player.Run(3f);
        Assert.Equal(5, gm.statGoldEarned);
    }

    [Fact]
    public void ArmorPipsTakeHitsBeforeHp()
    {
        TestGame.StartPlaying();
        Player.Run(1f);
        Enemy enemy = Enemies()[0];
        // Armor type 2 with 5 pips: each of the next five hits of 1 takes one pip and leaves hp as
        // it is.
        enemy.armorType = 2;
        enemy.armorHp = 5;
        double hp = enemy.currHp;

        for (int i = 0; i < 5; i++)
        {
            enemy.takeDamage(1, false, null, true, false);
        }
        Assert.Equal(0, enemy.armorHp);
        Assert.Equal(hp, enemy.currHp);

        // With no pips left the sixth hit lowers hp by exactly its 1 damage.
        enemy.takeDamage(1, false, null, true, false);
        Assert.Equal(hp - 1, enemy.currHp);
    }

    [Fact]
    public void KillsCountByKindAndPayTheBossDrop()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        Tower hero = TowerManager.Instance.commonTowers[0];
        gm.onWaveNum = 10;
        EnemyManager.Instance.spawnNewWave();
        Enemy boss = Enemies().First(e => e.isBoss);
        // A tenth of a second lets the spawned boss enter play before it is hit.
        Player.Run(0.1f);
        int scrolls = gm.resBps;

        // Passing the hero as the source credits the kill to hero.statKills.
        boss.takeDamage(boss.currHp, false, hero, true, false);
        Player.Run(3f);

        Assert.Equal(1, gm.statBossesKilled);
        // A boss kill counts both as a boss kill and as an enemy kill.
        Assert.Equal(1, gm.statEnemiesKilled);
        Assert.Equal(1, hero.statKills);
        Assert.DoesNotContain(boss, Enemies());
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that the boss's object was destroyed.
        Assert.True(boss == null);
        // A wave-10 boss pays 3 scrolls and 2 gems on top of its gold.
        Assert.Equal(scrolls + 3, gm.resBps);
        Assert.True(gm.waveAttempted);
    }

    [Fact]
    public void AnEnemyAtThePathEndIsADefeatAndTheWaveRestartsOnRetry()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // No hero can kill an enemy with this hp, so one reaches the end of the path.
        gm.baseEnemyHp = 1e12;

        TestGame.RunUntil(() => UIManager.Instance.defeatPanel.activeSelf, 120);
        Player.Run(0.1f);
        // A defeat clears every enemy but keeps the wave number at 1.
        Assert.Empty(Enemies());
        Assert.Equal(1, gm.onWaveNum);
        // Five more seconds without a retry must spawn nothing.
        Player.Run(5f);
        Assert.Empty(Enemies());

        TestGame.Run("click UIManager.clickedRetry");
        Player.Run(0.1f);
        Assert.False(UIManager.Instance.defeatPanel.activeSelf);
        // The retry respawns wave one with all five enemies.
        Assert.Equal(5, Enemies().Count);

        // With auto restart the next defeat restarts by itself.
        gm.settingsAutoRestart = true;
        TestGame.RunUntil(() => UIManager.Instance.defeatPanel.activeSelf, 120);
        // The panel must close and wave one must respawn within the bound of 5, with no click.
        TestGame.RunUntil(() => !UIManager.Instance.defeatPanel.activeSelf && Enemies().Count == 5, 5);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void AHeroSpellFreezesItsTargetAndShowsItsMarker()
    {
        TestGame.StartPlaying();
        Tower hero = TowerManager.Instance.commonTowers[0];
        // The hero's active spell is chosen by its title. The high hp keeps the frozen target
        // alive long enough to check.
        hero.subClass.activeTitle = "Freeze";
        GameManager.Instance.baseEnemyHp = 1e9;

        TestGame.RunUntil(() => Enemies().Any(e => e.isFrozen), 60);

        Enemy frozen = Enemies().First(e => e.isFrozen);
        Vector3 position = frozen.transform.position;
        // The status marker is taken from the UI pool: the first active follower is the one shown
        // over the frozen enemy.
        StatusEffectFollower marker = UIManager.Instance.statusEffectPool
            .Select(o => o.GetComponent<StatusEffectFollower>()).First(f => f.gameObject.activeSelf);
        Assert.Same(frozen, marker.targetEnemy);
        // The marker's statusEffect code is expected to be 4.
        Assert.Equal(4, marker.statusEffect);
        Player.Run(0.5f);
        // Half a second later a frozen enemy must not have moved at all.
        Assert.Equal(position, frozen.transform.position);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void ClickingAnEnemyFocusesItAndAHeroSetToFocusAttacksIt()
    {
        TestGame.StartPlaying();
        // With attack priority 3 the hero is expected to attack the focused enemy.
        TowerManager.Instance.commonTowers[0].attPriority = 3;
        Player.Run(1f);
        Enemy enemy = Enemies()[2];
        // The rename gives the click command a unique object path to find.
        enemy.name = "Picked Orc";
        double hp = enemy.currHp;

        TestGame.Run("click " + enemy.name + "/Enemy.OnMouseDown");

        Assert.Same(enemy, TowerManager.Instance.focusEnemy);
        Assert.True(UIManager.Instance.enemyFocusArrow.activeSelf);
        // The focused enemy must lose hp within the bound of 30.
        TestGame.RunUntil(() => enemy.currHp < hp, 30);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void TheSummonedEpicBossWalksTakesDamageAndPaysOnDeath()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // Below wave 25 a placeholder lies over the summon button.
        TestGame.Run("open EpicBossPanel", "click EpicBossPanel.summonButton", "close EpicBossPanel");
        // The summon click was blocked, so no epic boss is in the list.
        Assert.DoesNotContain(Enemies(), e => e.isEpicBoss);
        // Wave 25 unlocks the summon; a next time an hour in the past together with currTime set
        // to now makes it due.
        gm.statHighestWave = 25;
        gm.baseHpAtHighestWave = 1000;
        gm.epicBossHp = gm.calcEpicBossMaxHp();
        gm.epicBossNextTime = System.DateTime.UtcNow.AddHours(-1).ToString();
        gm.currTime = System.DateTime.UtcNow;

        TestGame.Run("open EpicBossPanel", "click EpicBossPanel.summonButton");
        Enemy boss = Enemies().First(e => e.isEpicBoss);
        Assert.True(UIManager.Instance.epicBossIncomingPanel.activeSelf);
        Vector3 start = boss.transform.position;
        Player.Run(4f);
        // Four seconds must move the boss along the path.
        Assert.NotEqual(start, boss.transform.position);

        double bossHp = gm.epicBossHp;
        boss.takeDamage(10000, false, null, true, false);
        // Damage to the summoned boss must lower the shared gm.epicBossHp by exactly the same
        // amount.
        Assert.Equal(bossHp - 10000, gm.epicBossHp);
        int gold = gm.resGold;
        boss.takeDamage(boss.currHp, false, null, true, false);
        Assert.Equal(1, gm.statEpicBossesKilled);
        // A kill advances epicBossNum and refills epicBossHp with the next boss's maximum.
        Assert.Equal(1, gm.epicBossNum);
        Assert.Equal(gm.calcEpicBossMaxHp(), gm.epicBossHp);
        Player.Run(3f);
        // The payout of at least 250 gold arrives within three seconds.
        Assert.True(gm.resGold >= gold + 250);
        TestGame.NoScriptErrors();
    }
}
