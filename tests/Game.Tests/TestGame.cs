using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player as the host does: IntroScene, skip, GameScene; the save in a folder of the
/// test's own. Every test starts with an empty PlayFab server and no Kongregate user.
/// </summary>
public static class TestGame
{
    public static string NewSaveDir()
    {
        Environment.SetEnvironmentVariable(Kongregate.Page.UserVariable, null);
        Environment.SetEnvironmentVariable(PlayFabServer.TitleDataVariable, null);
        PlayFabServer.Clear();
        return Directory.CreateTempSubdirectory("game-save").FullName;
    }

    /// <summary>
    /// Starts the player with the save in saveDir and skips the intro: GameScene is loaded.
    /// </summary>
    public static void Start(string saveDir)
    {
        StartIntro(saveDir);
        Run("click IntroSceneManager.clickedSkipButton");
        Player.Run(0.5f);
        Assert.True(SceneLoadManager.Instance.gameIsLoaded);
    }

    /// <summary>
    /// Starts the player at IntroScene with the save in saveDir.
    /// </summary>
    public static void StartIntro(string saveDir)
    {
        Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, saveDir);
        Player.Reset();
        Scenes.Register();
        Player.Start("IntroScene");
    }

    public static string StartNew()
    {
        string saveDir = NewSaveDir();
        Start(saveDir);
        return saveDir;
    }

    /// <summary>
    /// A new game with a Kongregate user signed in on the page.
    /// </summary>
    public static void StartLoggedIn(string user)
    {
        string saveDir = NewSaveDir();
        Environment.SetEnvironmentVariable(Kongregate.Page.UserVariable, user);
        Start(saveDir);
    }

    /// <summary>
    /// Quits (the game saves) and starts again on the same save.
    /// </summary>
    public static void Restart(string saveDir)
    {
        Run("quit");
        Start(saveDir);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    public static void RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && !done(); t += 0.5f)
        {
            Player.Run(0.5f);
        }
        Assert.True(done());
    }

    /// <summary>
    /// The tutorial as a new player plays it: summon the first hero, look at it, tap placement 2
    /// of the dungeon, build it there and level it up.
    /// </summary>
    public static void PlayTutorial()
    {
        Run("open TowerUnlockMenu",
            "click TowerUnlockMenu.packButton1",
            "wait 3",
            "click UnlockedCellNormal.clickedCell",
            "click TowerInfoMenu.clickExitButton",
            "click Dungeon 2/TowerPlacement.OnMouseDown",
            "click Build " + TowerManager.Instance.commonTowers[0].name + "/TowerBuildCell.clickedBuild",
            "click TowerUpgradeMenu.upgradeButton");
    }

    /// <summary>
    /// A new game past the tutorial, its hero on placement 2 of the dungeon.
    /// </summary>
    public static string StartPlaying()
    {
        string saveDir = StartNew();
        PlayTutorial();
        Assert.Equal(99, DataManager.Instance.onTutNum);
        return saveDir;
    }

    public static void NoScriptErrors()
    {
        Assert.Empty(Player.Errors);
    }
}
