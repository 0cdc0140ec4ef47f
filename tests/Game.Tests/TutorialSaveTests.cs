/*
 * Checks the tutorial's step counter from a new game to the end of the tutorial, then checks what
 * a save restores. A quit followed by a restart brings back the game state and the placed hero,
 * and a save marked older than version 9 gets its mastery aura refunded. Completing a wave also
 * saves without any quit. Each test reads the state through the game's singleton managers after
 * each step.
 */
using Xunit;

public class TutorialSaveTests
{
    [Fact]
    public void TutorialRunsFromTheFirstSummonToTheFirstLevelUpThenWavesBegin()
    {
        TestGame.StartNew();
        // A new game starts on tutorial step 2, shows the new-towers panel and has no enemies.
        Assert.Equal(2, DataManager.Instance.onTutNum);
        Assert.True(UIManager.Instance.tut25NewTowersPanel.activeSelf);
        Assert.Empty(EnemyManager.Instance.listCurrEnemies);

        TestGame.Run("open TowerUnlockMenu", "click TowerUnlockMenu.packButton1", "wait 3");
        Tower hero = TowerManager.Instance.commonTowers[0];
        Assert.True(hero.isUnlocked);
        // Summoning the first hero leaves the scroll balance at 0.
        Assert.Equal(0, GameManager.Instance.resBps);

        TestGame.Run("click UnlockedCellNormal.clickedCell", "click TowerInfoMenu.clickExitButton");
        Assert.Equal(3, DataManager.Instance.onTutNum);
        Assert.True(UIManager.Instance.tut3Panel.activeSelf);

        // Another placement than the one the tutorial points at does nothing.
        TestGame.Run("click Dungeon 5/TowerPlacement.OnMouseDown");
        Assert.Equal(3, DataManager.Instance.onTutNum);
        Assert.Null(TowerManager.Instance.activePlacement);

        TestGame.Run("click Dungeon 2/TowerPlacement.OnMouseDown");
        Assert.Equal(4, DataManager.Instance.onTutNum);
        TestGame.Run("click Build " + hero.name + "/TowerBuildCell.clickedBuild");
        // Building on placement 2 moves the tutorial to step 5 and records 2 as the hero's
        // placement number.
        Assert.Equal(5, DataManager.Instance.onTutNum);
        Assert.Equal(2, hero.onPlaceNum);
        TestGame.Run("click TowerUpgradeMenu.upgradeButton");

        // Step 99 marks the tutorial as finished; the level-up raised the hero to level 2 and hid
        // the tutorial backdrop.
        Assert.Equal(99, DataManager.Instance.onTutNum);
        Assert.Equal(2, hero.level);
        Assert.False(UIManager.Instance.tutBg.activeSelf);
        TestGame.Run("wait 1");
        // One second after the tutorial ends, the first wave has spawned enemies.
        Assert.NotEmpty(EnemyManager.Instance.listCurrEnemies);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void QuitSavesAndTheNextStartRestoresTheGameAndItsHeroes()
    {
        string saveDir = TestGame.StartPlaying();
        GameManager.Instance.onWaveNum = 7;
        GameManager.Instance.resGold = 1234;
        GameManager.Instance.settingsAutoRestart = true;
        Tower hero = TowerManager.Instance.commonTowers[0];
        hero.tierLevel = 2;
        // A save of a version before 9: loading refunds the mastery aura levels in orbs.
        GameManager.Instance.hasV9 = 0;
        GameManager.Instance.auraLvl11 = 2;
        GameManager.Instance.resOrbs = 0;

        TestGame.Restart(saveDir);

        GameManager gm = GameManager.Instance;
        Assert.Equal(99, DataManager.Instance.onTutNum);
        Assert.Equal(7, gm.onWaveNum);
        // Gold is compared with at least rather than equals because play after the restart can add
        // gold.
        Assert.True(gm.resGold >= 1234);
        Assert.True(gm.settingsAutoRestart);
        Assert.Equal(1500, gm.resOrbs);
        Assert.Equal(0, gm.auraLvl11);
        Assert.Equal(1, gm.hasV9);
        hero = TowerManager.Instance.commonTowers[0];
        Assert.True(hero.isUnlocked);
        Assert.Equal(2, hero.level);
        Assert.Equal(2, hero.tierLevel);
        Assert.Equal(2, hero.onPlaceNum);
        // Index 1 is placement 2; the restored hero must be that placement's tower and stand at
        // its position.
        Assert.Same(hero, TowerManager.Instance.listPlacementsDungeon[1].thisTower);
        Assert.Equal(TowerManager.Instance.listPlacementsDungeon[1].transform.position, hero.transform.position);
        Assert.Equal(1, TowerManager.Instance.numActiveTowers);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void EachCompletedWaveSaves()
    {
        string saveDir = TestGame.StartPlaying();
        GameManager.Instance.completedWave();
        int wave = GameManager.Instance.onWaveNum;

        // No quit: what the wave saved is what the next start finds.
        TestGame.Start(saveDir);

        Assert.Equal(wave, GameManager.Instance.onWaveNum);
    }
}
