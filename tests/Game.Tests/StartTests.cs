/*
 * Starts the player at IntroScene on a new save and checks both ways into GameScene: letting the
 * timeline play until it loads the game at 47 seconds, or clicking skip. The skip test also checks
 * that the sound button mutes and unmutes the intro music. Both tests end with the game loaded and
 * no script errors logged.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void IntroPlaysItsTimelineAndLoadsGameSceneAt47Seconds()
    {
        TestGame.StartIntro(TestGame.NewSaveDir());
        IntroSceneManager intro = Object.FindObjectOfType<IntroSceneManager>();
        // At 46 seconds the intro is still in its own scene, with the loading panel up and the
        // fade running.
        Player.Run(46f);
        Assert.Equal("IntroScene", Player.ActiveScene);
        Assert.True(intro.loadingPanel.activeSelf);
        Assert.True(intro.fadeBg1Animator.GetCurrentAnimatorStateInfo(0).IsName("Fade Out"));

        // Another 1.5 seconds takes the clock to 47.5, past the 47-second load.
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
        // The first click mutes to volume 0 with the off sprite, and the second click returns to
        // volume 1 with the on sprite.
        Assert.Equal(0f, intro.audioSource.volume);
        Assert.Same(intro.soundOffSprite, intro.soundButtonImage.sprite);
        TestGame.Run("click IntroSceneManager.clickedSoundButton");
        Assert.Equal(1f, intro.audioSource.volume);
        Assert.Same(intro.soundOnSprite, intro.soundButtonImage.sprite);

        TestGame.Run("click IntroSceneManager.clickedSkipButton");
        // Skipping needs only 0.2 seconds to reach a loaded GameScene.
        Player.Run(0.2f);

        Assert.Equal("GameScene", Player.ActiveScene);
        Assert.True(SceneLoadManager.Instance.gameIsLoaded);
        TestGame.NoScriptErrors();
    }
}
