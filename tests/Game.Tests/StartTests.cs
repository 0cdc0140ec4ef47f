using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void CompletedWaveGrowsEnemyHpPaysTheHighestWaveScrollAndCountsTheWave()
    {
        TestGame.StartNew();
        GameManager gm = GameManager.Instance;
        gm.onWaveNum = 30;
        gm.statHighestWave = 29;
        gm.baseEnemyHp = 1000;
        int scrolls = gm.resBps;
        int totalWaves = gm.statTotalWaves;

        gm.completedWave();

        Assert.Equal(31, gm.onWaveNum);
        Assert.Equal(gm.calcNewEnemyHp(1000, 31, 31), gm.baseEnemyHp);
        Assert.Equal(30, gm.statHighestWave);
        Assert.Equal(scrolls + 1, gm.resBps);
        Assert.Equal(totalWaves + 1, gm.statTotalWaves);
        Assert.True(UIManager.Instance.highestWavePanel.activeSelf);

        // A wave below the highest pays no scroll.
        gm.onWaveNum = 3;
        gm.completedWave();
        Assert.Equal(scrolls + 1, gm.resBps);
        Assert.Equal(totalWaves + 2, gm.statTotalWaves);
    }

    [Fact]
    public void IntroPlaysItsTimelineAndLoadsGameSceneAt47Seconds()
    {
        TestGame.StartIntro(TestGame.NewSaveDir());
        IntroSceneManager intro = Object.FindObjectOfType<IntroSceneManager>();
        Player.Run(46f);
        Assert.Equal("IntroScene", Player.ActiveScene);
        Assert.True(intro.loadingPanel.activeSelf);
        Assert.True(intro.fadeBg1Animator.GetCurrentAnimatorStateInfo(0).IsName("Fade Out"));

        Player.Run(1.5f);

        Assert.Equal("GameScene", Player.ActiveScene);
        Assert.True(SceneLoadManager.Instance.gameIsLoaded);
        Assert.False(UIManager.Instance.loadingScreen.activeSelf);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void SkipLoadsGameSceneAtOnceAndMuteTogglesTheMusic()
    {
        TestGame.StartIntro(TestGame.NewSaveDir());
        IntroSceneManager intro = Object.FindObjectOfType<IntroSceneManager>();

        TestGame.Run("click IntroSceneManager.clickedSoundButton");
        Assert.Equal(0f, intro.audioSource.volume);
        Assert.Same(intro.soundOffSprite, intro.soundButtonImage.sprite);
        TestGame.Run("click IntroSceneManager.clickedSoundButton");
        Assert.Equal(1f, intro.audioSource.volume);
        Assert.Same(intro.soundOnSprite, intro.soundButtonImage.sprite);

        TestGame.Run("click IntroSceneManager.clickedSkipButton");
        Player.Run(0.2f);

        Assert.Equal("GameScene", Player.ActiveScene);
        Assert.True(SceneLoadManager.Instance.gameIsLoaded);
        TestGame.NoScriptErrors();
    }
}
