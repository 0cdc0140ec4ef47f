/*
 * Tests hero summoning and upgrades, artifacts, research, power skills and settings by driving the
 * game through TestGame.Run commands and then reading GameManager fields and panel widgets. Most
 * tests start from TestGame.StartPlaying, set resources or progress directly on GameManager to
 * reach a case, click the buttons, and check both the changed state and the shown text. Field
 * reads numbered public fields by name with reflection, so one test body can work on any artifact
 * slot. KillWave and Num let tests finish a wave at once and format numbers exactly as the UI
 * does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    // The numbered fields of a panel (packButton1, cost5, skillEquipButton3, ...).
    static T Field<T>(object owner, string name)
    {
        // Reads public instance fields only. A name with no such field makes GetField return null
        // and the read throw; a field of another type makes the cast throw.
        return (T)owner.GetType().GetField(name).GetValue(owner);
    }

    static int[] ArtifactLevels()
    {
        // Element n - 1 is artLvl n, so index 0 is artifact 1.
        return Enumerable.Range(1, 10).Select(n => Field<int>(GameManager.Instance, "artLvl" + n)).ToArray();
    }

    static void KillWave()
    {
        // The list is copied because each kill removes its enemy from the live list.
        foreach (Enemy enemy in new List<Enemy>(EnemyManager.Instance.listCurrEnemies))
        {
            enemy.takeDamage(enemy.currHp, false, null, true, false);
        }
    }

    static string Num(double value)
    {
        // Rounds to a whole number with "0" before applying the UI's number format, so expected
        // stat text matches what TowerInfoMenu shows.
        return UIManager.Instance.convertNumberFormat(value.ToString("0"));
    }

    // Heroes bought, tier exp, tier levels and collections, as the summary shows them.
    static string Summary(NewTowersPanel panel)
    {
        // Joined with spaces: one hero bought with no tier exp, tier levels or collections reads
        // "1 0 0 0".
        return string.Join(" ", panel.summaryHeroesBoughtText.text, panel.summaryTierExpText.text,
            panel.summaryTierLevelsText.text, panel.summaryCollectionsText.text);
    }

    [Fact]
    public void ASummonChargesOneHeroUnlocksOrAddsTierExpAndShowsItsRows()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        TowerManager tm = TowerManager.Instance;
        NewTowersPanel panel = tm.newTowersPanel.GetComponent<NewTowersPanel>();
        TowerUnlockMenu menu = panel.towerUnlockMenuScript;
        gm.resBps = 14;
        gm.resGems = 34;

        // Short packs: their buttons are disabled and a click opens nothing.
        TestGame.Run("close NewTowersPanel", "close TowerUnlockMenu", "open TowerUnlockMenu",
            "click TowerUnlockMenu.packButton2", "click TowerUnlockMenu.packButton3");
        Assert.False(menu.packButton2.enabled || menu.packButton3.enabled || panel.gameObject.activeSelf);
        Assert.Equal(14, gm.resBps);

        // A covered pack with few heroes owned draws a locked one: it joins at tier 1.
        List<Tower> owned = tm.listTowers.Where(t => t.isUnlocked).ToList();
        int unlocked = gm.statHeroesUnlocked;
        // Pack 1 costs 10 scrolls (14 becomes 4) and no gems. The wait lets the reveal finish
        // before the panel is read.
        TestGame.Run("click TowerUnlockMenu.packButton1", "wait 3");
        Assert.Equal((4, 34), (gm.resBps, gm.resGems));
        // Exactly one hero that was locked before must now be unlocked.
        Tower drawn = Assert.Single(tm.listTowers, t => t.isUnlocked && !owned.Contains(t));
        Assert.Equal((1, unlocked + 1), (drawn.tierLevel, gm.statHeroesUnlocked));
        UnlockedCellNormal cell = panel.listNormalCells[0];
        Assert.True(cell.gameObject.activeSelf && cell.newTowerStuff.activeSelf);
        Assert.Equal(drawn.subClass.towerName, cell.name.text);
        Assert.Equal("1 0 0 0", Summary(panel));
        // With 4 scrolls left the pack 1 button is disabled.
        Assert.False(menu.packButton1.enabled);

        // Every hero of the pack owned, 5 exp short of tier 2: the draw adds 5 exp and a tier.
        List<Tower> pack = tm.commonTowers.Concat(tm.uncommonTowers).Concat(tm.rareTowers).ToList();
        // Every hero of the pack is unlocked at tier 1 with 5 of 10 exp, so any draw adds exp
        // rather than unlocking a hero.
        foreach (Tower t in pack)
        {
            t.isUnlocked = true;
            t.tierLevel = 1;
            t.currTierAmt = 5;
            t.lastTierAmt = 0;
            t.nextTierAmt = 10;
        }
        // Exactly one more pack's worth of scrolls: 10 becomes 0 after the draw.
        gm.resBps = 10;
        gm.m7Num = 4; // Reach tier 4: a raise to tier 2 does not count
        int tiers = gm.statHeroTiers;
        int collections = gm.statHeroCollections;
        TestGame.Run("close NewTowersPanel", "close TowerUnlockMenu", "open TowerUnlockMenu",
            "click TowerUnlockMenu.packButton1", "wait 3");
        // Exactly one hero is drawn: 5 + 5 exp reaches 10, so it rises to tier 2, its last
        // threshold becomes 10 and its next 20.
        Tower raised = Assert.Single(pack, t => t.tierLevel == 2);
        Assert.Equal((10, 10, 20), (raised.currTierAmt, raised.lastTierAmt, raised.nextTierAmt));
        // The rest of its rarity is still at tier 1: no collection.
        Assert.Equal((0, tiers + 1, collections, 0), (gm.resBps, gm.statHeroTiers, gm.statHeroCollections, gm.m7CurrVal));
        Assert.Equal("+5 Tier EXP", cell.tierExpText.text);
        Assert.True(cell.tierExpStuff.activeSelf && panel.listTierCells[0].gameObject.activeSelf);
        Assert.Contains("Tier Level 2", panel.listTierCells[0].mainText.text);
        Assert.False(panel.listCollCells[0].gameObject.activeSelf);
        Assert.Equal("1 5 1 0", Summary(panel));
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void TheUpgradeMenuLevelsBuysTheMilestoneRemovesAndShowsInfoAndCollections()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        TowerManager tm = TowerManager.Instance;
        Tower hero = tm.commonTowers[0];
        TowerUpgradeMenu menu = tm.upgradeTowerMenu.GetComponent<TowerUpgradeMenu>();
        gm.resGold = 0;
        // Closing the tower manager and clicking the placement at Dungeon 2 opens the upgrade menu
        // for the hero placed there.
        TestGame.Run("click TowerManager.clickedExitButton", "click Dungeon 2/TowerPlacement.OnMouseDown");
        Assert.True(menu.gameObject.activeSelf);

        // Too little gold: the level-up button is disabled. The only placed hero cannot be removed.
        int level = hero.level;
        Assert.False(menu.upgradeButton.enabled || menu.moveTowerButton.enabled);
        Assert.Equal("Only Active\nTower", menu.moveTowerText.text);
        // Both clicks must do nothing: the level and placement 2 stay the same.
        TestGame.Run("click TowerUpgradeMenu.upgradeButton", "click TowerUpgradeMenu.moveTowerButton");
        Assert.Equal((level, 2), (hero.level, hero.onPlaceNum));

        // Gold comes in while the menu is open: it refreshes and the level-up goes through.
        gm.resGold = 100000;
        // One frame lets the open menu see the new gold and enable its buttons.
        Player.Frame();
        int cost = hero.levelCost;
        TestGame.Run("click TowerUpgradeMenu.upgradeButton");
        // A level-up spends the current cost and raises the next cost by 5.
        Assert.Equal((level + 1, 100000 - cost, cost + 5), (hero.level, gm.resGold, hero.levelCost));
        Assert.Equal("Lv. " + hero.level, menu.levelText.text);

        // At level 25 the milestone replaces the level-up until it is bought.
        for (int i = 0; i < 30 && hero.level < 25; i++)
        {
            TestGame.Run("click TowerUpgradeMenu.upgradeButton");
        }
        // At level 25 one more click on the level-up button must leave the level at 25.
        TestGame.Run("click TowerUpgradeMenu.upgradeButton");
        Assert.Equal(25, hero.level);
        Assert.True(menu.milestoneMenu.activeSelf);
        int gold = gm.resGold;
        TestGame.Run("click TowerUpgradeMenu.milestoneButton");
        // The milestone costs 5 times the level cost. It moves the next milestone to 50 and adds a
        // 1.1 damage bonus.
        Assert.Equal((gold - 5 * hero.levelCost, 50, 1), (gm.resGold, hero.nextLevelMilestone, gm.statLevelMilestones));
        Assert.Equal(1.1f, hero.milestonesBonus, 4);
        Assert.True(menu.upgradeMenu.activeSelf);

        // Hero info shows the stats that Tower computes.
        TestGame.Run("click TowerUpgradeMenu.buttonInfo");
        TowerInfoMenu info = tm.infoTowerMenu.GetComponent<TowerInfoMenu>();
        Assert.Equal("Level 25", info.levelText.text);
        // The stats text has six lines, built from Tower's own getters with the formats the menu
        // uses.
        Assert.Equal(Num(hero.getDmg(true)) + "\n" + Num(hero.getDps(true, false, false)) + "\n"
            + hero.getCritChance(true).ToString("n0") + "%\n" + hero.getAttSpeed(true).ToString("f2") + "\n"
            + hero.getRange(true).ToString("f2") + "\n" + hero.statKills.ToString("n0"), info.statsText.text);
        Assert.Equal(("Tier 1", "(Common)"), (info.tierLevelText.text, info.rareText.text));
        // A tier-1 hero shows one active star.
        Assert.Equal(1, info.starsList.Count(s => s.gameObject.activeSelf));
        TestGame.Run("click TowerInfoMenu.clickExitButton");

        // With a second hero placed, the first can be removed.
        Tower second = tm.commonTowers[1];
        second.isUnlocked = true;
        second.tierLevel = 1;
        // The second hero is built on Dungeon 1, then the menu is reopened on Dungeon 2.
        TestGame.Run("click Dungeon 1/TowerPlacement.OnMouseDown",
            "click Build " + second.name + "/TowerBuildCell.clickedBuild",
            "click Dungeon 2/TowerPlacement.OnMouseDown");
        Assert.Equal(2, tm.numActiveTowers);
        Assert.True(menu.moveTowerButton.enabled);
        TestGame.Run("click TowerUpgradeMenu.moveTowerButton");
        // Removal clears the hero's placement (onPlaceNum 0) and empties placement index 1, the
        // one clicked as Dungeon 2.
        Assert.Equal((0, 1), (hero.onPlaceNum, tm.numActiveTowers));
        Assert.Null(tm.listPlacementsDungeon[1].thisTower);
        Assert.True(gm.movedTower && !menu.gameObject.activeSelf);

        // The collection: each rarity's level, bonus and progress.
        foreach (Tower t in tm.uncommonTowers)
        {
            t.isUnlocked = true;
            t.tierLevel = 1;
        }
        tm.uncommonTowers[0].tierLevel = 2;
        tm.uncommonTowers[3].tierLevel = 2;
        gm.heroColl2 = 1;
        TestGame.Run("open ViewHeroesPanel");
        ViewHeroesPanel view = Object.FindObjectOfType<ViewHeroesPanel>();
        // Two commons are unlocked (the hero and the second), so the slider reads 2 / 6.
        Assert.Equal("2 / 6 Unlocked", view.progressText1.text);
        Assert.Equal(2f / 6, view.slider1.value, 4);
        Assert.Equal(("Level 1", "+10% Dmg", "2 / 6 at Tier 2"), (view.levelText2.text, view.dmgText2.text, view.progressText2.text));
        // The rare collection stays empty: 0 / 6.
        Assert.Equal("0 / 6 Unlocked", view.progressText3.text);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void WaveTenGrantsOneArtifactOnceAndScrollsUpgradeIt()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        GameObject newPanel = UIManager.Instance.artifactsLoadingNewPanel;
        gm.onWaveNum = 10;
        EnemyManager.Instance.spawnNewWave();
        Player.Run(0.1f);
        // Killing wave 10 completes it and grants the first artifact.
        KillWave();

        Assert.True(newPanel.activeSelf);
        int[] levels = ArtifactLevels();
        // The wave moves to 11, exactly one artifact is at level 1 and the next artifact wave
        // becomes 30.
        Assert.Equal((11, 1, 30), (gm.onWaveNum, levels.Sum(), gm.artNextLvl));
        // The granted artifact is found by its level of 1; its 1-based number names its panel
        // fields.
        int art = System.Array.IndexOf(levels, 1) + 1;
        // Four seconds let the reveal show the artifact's name.
        Player.Run(4f);
        ArtifactsLoadingNewPanel reveal = newPanel.GetComponent<ArtifactsLoadingNewPanel>();
        Assert.Equal("Artifact " + art, reveal.artName.text);
        TestGame.Run("click ArtifactsLoadingNewPanel.clickedContinue");
        Assert.False(newPanel.activeSelf);

        // The next wave brings no other artifact.
        gm.completedWave();
        Assert.False(newPanel.activeSelf);
        Assert.Equal(1, ArtifactLevels().Sum());

        // Upgrading costs scrolls; short of them the button is disabled.
        ArtifactsPanel panel = Object.FindObjectOfType<ArtifactsPanel>(true);
        // 10 scrolls is less than the first upgrade's cost, so the button is disabled and the
        // level stays 1.
        gm.resBps = 10;
        TestGame.Run("open ArtifactsPanel", "click ArtifactsPanel.button" + art);
        Assert.False(Field<Button>(panel, "button" + art).enabled);
        Assert.Equal(1, ArtifactLevels()[art - 1]);
        gm.resBps = 100;
        // Reopening refreshes the panel with 100 scrolls. The cost is then read from its text, not
        // hard-coded.
        TestGame.Run("close ArtifactsPanel", "open ArtifactsPanel");
        int cost = int.Parse(Field<Text>(panel, "cost" + art).text);
        TestGame.Run("click ArtifactsPanel.button" + art);
        Assert.Equal((2, 100 - cost), (ArtifactLevels()[art - 1], gm.resBps));
        Assert.Equal("Lv. 2", Field<Text>(panel, "level" + art).text);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void ALockedArtifactOrOneAtItsCapCannotBeUpgraded()
    {
        TestGame.StartPlaying();
        GameManager.Instance.resBps = 100;
        GameManager.Instance.artLvl5 = 20;
        // Artifact 1 is locked at level 0 and artifact 5 is held at 20: neither click may change a
        // level or spend scrolls.
        TestGame.Run("open ArtifactsPanel", "click ArtifactsPanel.button1", "click ArtifactsPanel.button5");
        Assert.Equal((0, 20), (GameManager.Instance.artLvl1, GameManager.Instance.artLvl5));
        Assert.Equal(100, GameManager.Instance.resBps);
    }

    [Fact]
    public void ResearchBuysForGemsSkillsForGoldAndEquipsIntoFourSlots()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        UIManager ui = UIManager.Instance;
        ResearchPanel panel = Object.FindObjectOfType<ResearchPanel>(true);
        gm.resGems = 60;
        gm.resGold = 1500;
        gm.statHighestWave = 100;

        // Research: 50 gems for damage level 1, then 55 is more than is left.
        TestGame.Run("open ResearchPanel", "click ResearchPanel.resButton1", "click ResearchPanel.resButton1");
        Assert.Equal(1, gm.resLvlDamage);
        Assert.Equal(10, gm.resGems);
        Assert.False(panel.resButton1.enabled);

        // Skills 1-5 for 100 + 200 + 300 + 400 + 500 gold; skill 1 level 2 is then out of reach.
        for (int n = 1; n <= 5; n++)
        {
            TestGame.Run("click ResearchPanel.skillButton" + n);
        }
        TestGame.Run("click ResearchPanel.skillButton1");
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { gm.resLvlSkill1, gm.resLvlSkill2, gm.resLvlSkill3, gm.resLvlSkill4, gm.resLvlSkill5 });
        Assert.False(gm.resGold != 0 || panel.skillButton1.enabled);

        // Equip fills the slots in order; a fifth finds them full.
        Assert.False(ui.skillButton1.gameObject.activeSelf);
        // The first four equips take slots 1 to 4 in order; the fifth finds no free slot.
        for (int n = 1; n <= 5; n++)
        {
            TestGame.Run("click ResearchPanel.skillEquipButton" + n);
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { gm.useSkillNum1, gm.useSkillNum2, gm.useSkillNum3, gm.useSkillNum4 });
        Assert.Equal(("Slots Full", "4"), (panel.skillEquipButtonText5.text, ui.skillNumText4.text));
        Assert.True(ui.skillButton4.gameObject.activeSelf);

        // Unequip frees its slot, which the next equip takes.
        TestGame.Run("click ResearchPanel.skillEquipButton2");
        Assert.Equal((0, "Equip"), (gm.useSkillNum2, panel.skillEquipButtonText5.text));
        Assert.False(ui.skillButton2.gameObject.activeSelf);
        // Skill 5 takes the first free slot, slot 2, so that slot's number text reads "5".
        TestGame.Run("click ResearchPanel.skillEquipButton5");
        Assert.Equal((5, "5", "Unequip"), (gm.useSkillNum2, ui.skillNumText2.text, panel.skillEquipButtonText5.text));
        Assert.True(ui.skillButton2.gameObject.activeSelf);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void PowerSkillsDamageAndUnshieldEveryEnemyOrFreezeThem()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        UIManager ui = UIManager.Instance;
        // High hp keeps every enemy alive through the skill damage. Wave 100 is set so the skills
        // can be equipped.
        gm.baseEnemyHp = 1e6;
        gm.resLvlSkill1 = 1;
        gm.resLvlSkill5 = 1;
        gm.statHighestWave = 100;
        // Skill 1 goes in slot 1 and skill 5 in slot 2, which is why skill 5 is later fired with
        // skillButton2.
        TestGame.Run("open ResearchPanel", "click ResearchPanel.skillEquipButton1",
            "click ResearchPanel.skillEquipButton5", "close ResearchPanel");
        Player.Run(1f);
        List<Enemy> enemies = new List<Enemy>(EnemyManager.Instance.listCurrEnemies);
        Assert.Equal(5, enemies.Count);
        // Only the first enemy gets a shield, so that its removal can be checked.
        enemies[0].shieldType = 2;
        Assert.True(ui.skillButton1.enabled);

        // Skill 1 at level 1: 150 damage to every enemy, shields off; then its button waits.
        TestGame.Run("click UIManager.skillButton1");
        Assert.All(enemies, e => Assert.Equal(e.maxHp - 150, e.currHp));
        Assert.Equal((0, 1), (enemies[0].shieldType, gm.statPowerSpellsUsed));
        // Above 170 s of cooldown remain and the button is disabled, so the second click below
        // uses nothing.
        Assert.True(gm.skillCooldown1 > 170 && !ui.skillButton1.enabled);
        TestGame.Run("click UIManager.skillButton1");
        Assert.Equal(1, gm.statPowerSpellsUsed);

        // Skill 5 stops every walking enemy for its 3 seconds.
        Player.Run(4f);
        Assert.Contains(enemies, e => e.isInGameArea);
        TestGame.Run("click UIManager.skillButton2");
        Assert.True(gm.skillActive5 > 2.5f);
        List<Vector3> positions = enemies.Select(e => e.transform.position).ToList();
        // For 2.5 seconds no enemy moves; after 1.5 seconds more, 4 in all, the 3-second freeze
        // has ended and they move again.
        Player.Run(2.5f);
        Assert.Equal(positions, enemies.Select(e => e.transform.position).ToList());
        Player.Run(1.5f);
        Assert.NotEqual(positions, enemies.Select(e => e.transform.position).ToList());
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void SettingsToggleTheirFieldsAndChecksMusicStopsAndTheNameIsReadOnly()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        SettingsPanel panel = Object.FindObjectOfType<SettingsPanel>(true);
        AudioSource music = MusicManager.Instance.audioSource;
        Assert.True(music.isPlaying);
        TestGame.Run("open SettingsPanel");
        Assert.True(panel.soundCheck.activeSelf && panel.musicCheck.activeSelf && !panel.restartCheck.activeSelf);

        // Locked: 2x speed without the perk, speedy waves below wave 250.
        TestGame.Run("click SettingsPanel.clickedCellButton 0", "click SettingsPanel.clickedCellButton 5");
        // 1.15 is the speed value when 2x is off.
        Assert.Equal((1.15f, false), (gm.settings2xSpeed, gm.settingsSpeedyWaves));
        Assert.True(panel.speedLock.activeSelf && panel.speedyLock.activeSelf);
        gm.iap2xGameSpeed = true;
        gm.statHighestWave = 250;
        // Clicking cells 0 to 5 turns on speed, auto restart and speedy waves, turns off sounds
        // and music, and cell 4 opens the language panel.
        for (int n = 0; n <= 5; n++)
        {
            TestGame.Run("click SettingsPanel.clickedCellButton " + n);
        }
        Assert.Equal((2f, true, false, false, true), (gm.settings2xSpeed, gm.settingsAutoRestart, gm.settingsSounds,
            gm.settingsMusic, gm.settingsSpeedyWaves));
        Assert.Equal(new[] { true, true, false, false, true }, new[] { panel.speedCheck, panel.restartCheck,
            panel.soundCheck, panel.musicCheck, panel.speedyCheck }.Select(c => c.activeSelf));
        // Sounds off disables the sound source, and music off stops the music source.
        Assert.False(SoundManager.Instance.audioSource.enabled || music.isPlaying);
        Assert.True(UIManager.Instance.languagePanel.activeSelf);
        Assert.Equal(UIManager.colorGreen, UIManager.Instance.listLanguageButtonTexts[gm.settingsLanguage].color);

        // And back.
        foreach (int n in new[] { 0, 1, 2, 3, 5 })
        {
            TestGame.Run("click SettingsPanel.clickedCellButton " + n);
        }
        Assert.Equal((1.15f, false, true, true, false), (gm.settings2xSpeed, gm.settingsAutoRestart, gm.settingsSounds,
            gm.settingsMusic, gm.settingsSpeedyWaves));
        Assert.Equal(new[] { false, false, true, true, false }, new[] { panel.speedCheck, panel.restartCheck,
            panel.soundCheck, panel.musicCheck, panel.speedyCheck }.Select(c => c.activeSelf));
        Assert.True(SoundManager.Instance.audioSource.enabled && music.isPlaying);

        // On the WebGL build the name field is read-only (the name is Kongregate's): typing is ignored.
        TestGame.Run("type SettingsPanel.playerNameField Someone");
        Assert.Equal("NewPlayer", panel.playerNameField.text);
        TestGame.NoScriptErrors();
    }
}
