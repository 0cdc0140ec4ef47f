/*
 * Plays a fixed-length intro cutscene, then loads GameScene in the background. Update adds frame
 * time to timer and fires each step once, when timer passes its threshold, with a bool flag per
 * step. A long frame can fire several steps in the same call, in code order. The skip button sets
 * skipIntro and loadedScene, which stops the timeline and starts the same AsynchronousLoad
 * coroutine the timeline would start at 47 seconds, so only one load begins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroSceneManager : MonoBehaviour {
  public GameObject enemyMap, heroesMap;
  public Image fadeBg;
  public GameObject skipButton;
  public GameObject muteButton;
  public AudioSource audioSource;
  public Image soundButtonImage;
  public Sprite soundOnSprite, soundOffSprite;
  public GameObject loadingPanel;
  public Slider loadingSlider;
  public Text loadingText;
  public Animator cameraAnimator, fadeBg1Animator, doorsAnimator;
  public Animator text1Animator, text2Animator, text3Animator, text4Animator, textBg1Animator, textBg2Animator, textBg3Animator, textBg4Animator;
  public Animator druidAnimator, skymageAnimator, gladiatorAnimator, militiaAnimator;
  /// <summary>
  /// Seconds of intro elapsed, advanced only while skipIntro is false.
  /// </summary>
  float timer;
  bool cameraEnemies, cameraHeroes, fadeOutBg1, fadeInBg2, fadeOutBg2, fadeInBg3, fadeOutBg3, loadedHeroesMap, openedDoors;
  bool showedText1, showedText2, showedText3, showedText4, hidText1, hidText2, hidText3, hidText4;
  bool didDruid1Anim, didSkymage1Anim, didGladiator1Anim, didGladiator2Anim, didMilitia1Anim, didMilitia2Anim;
  bool showLoadScreen, loadedScene, skipIntro;
  bool soundStatus = true;

  /// <summary>
  /// Setting loadedScene keeps the timeline from starting a second load. The fade overlay is hidden
  /// and the loading panel shown at once.
  /// </summary>
  public void clickedSkipButton() {
    skipIntro = true;
    loadedScene = true;
    skipButton.SetActive(false);
    muteButton.SetActive(false);
    fadeBg.gameObject.SetActive(false);
    loadingPanel.SetActive(true);
    StartCoroutine(AsynchronousLoad("GameScene"));
  }

  /// <summary>
  /// Toggles mute by setting the volume to 0 or 1 and swapping the button sprite. soundStatus also
  /// decides whether the 1-second step restores the volume.
  /// </summary>
  public void clickedSoundButton() {
    if (soundStatus) {
      soundStatus = false;
      soundButtonImage.sprite = soundOffSprite;
      audioSource.volume = 0f;
    } else {
      soundStatus = true;
      soundButtonImage.sprite = soundOnSprite;
      audioSource.volume = 1f;
    }
  }

  void Update () {
    if (skipIntro) return;
    timer += Time.deltaTime;

    // These two steps run on the first frame, starting the fade out of the opening overlay and the
    // enemy camera move.
    if (!fadeOutBg1) {
      fadeOutBg1 = true;
      fadeBg1Animator.Play("Fade Out");
    }

    if (!cameraEnemies) {
      cameraEnemies = true;
      cameraAnimator.Play("Enemies");
    }

    if (timer >= 1f && !showedText1) {
      showedText1 = true;
      text1Animator.Play("Fade In");
      textBg1Animator.Play("Fade In");
      // Audio starts at 1 second. The volume returns to 1 only if sound is on, so muting before
      // this point stays in effect.
      if (!audioSource.isPlaying) audioSource.Play();
      if (soundStatus) audioSource.volume = 1f;
    }

    if (timer >= 9f && !hidText1) {
      hidText1 = true;
      text1Animator.Play("Fade Out");
      textBg1Animator.Play("Fade Out");
    }

    if (timer >= 10.5f && !openedDoors) {
      openedDoors = true;
      doorsAnimator.Play("Intro Doors");
    }

    if (timer >= 13f && !showedText2) {
      showedText2 = true;
      text2Animator.Play("Fade In");
      textBg2Animator.Play("Fade In");
    }

    if (timer >= 20f && !hidText2) {
      hidText2 = true;
      text2Animator.Play("Fade Out");
      textBg2Animator.Play("Fade Out");
    }

    // Fades in at 21 s so that the map swap at 24 s happens while the overlay is up; it fades out
    // again in that same frame.
    if (timer >= 21f && !fadeInBg2) {
      fadeInBg2 = true;
      fadeBg1Animator.Play("Fade In");
    }

    if (timer >= 24f && !loadedHeroesMap) {
      loadedHeroesMap = true;
      enemyMap.SetActive(false);
      heroesMap.SetActive(true);
    }

    if (timer >= 24f && !fadeOutBg2) {
      fadeOutBg2 = true;
      fadeBg1Animator.Play("Fade Out");
    }

    if (timer >= 24f && !cameraHeroes) {
      cameraHeroes = true;
      cameraAnimator.Play("Heroes");
    }

    if (timer >= 26f && !showedText3) {
      showedText3 = true;
      text3Animator.Play("Fade In");
      textBg3Animator.Play("Fade In");
    }

    if (timer >= 29f && !didMilitia1Anim) {
      didMilitia1Anim = true;
      militiaAnimator.Play("Talking");
    }

    if (timer >= 30f && !didDruid1Anim) {
      didDruid1Anim = true;
      druidAnimator.Play("Talking");
    }

    if (timer >= 32f && !hidText3) {
      hidText3 = true;
      text3Animator.Play("Fade Out");
      textBg3Animator.Play("Fade Out");
    }

    if (timer >= 32f && !didGladiator1Anim) {
      didGladiator1Anim = true;
      gladiatorAnimator.Play("Attack");
    }

    if (timer >= 34f && !didSkymage1Anim) {
      didSkymage1Anim = true;
      skymageAnimator.Play("Spell");
    }

    if (timer >= 35f && !showedText4) {
      showedText4 = true;
      text4Animator.Play("Fade In");
      textBg4Animator.Play("Fade In");
    }

    if (timer >= 37f && !didGladiator2Anim) {
      didGladiator2Anim = true;
      gladiatorAnimator.Play("Victory");
    }

    if (timer >= 40f && !didMilitia2Anim) {
      didMilitia2Anim = true;
      militiaAnimator.Play("Attack");
    }

    if (timer >= 41f && !hidText4) {
      hidText4 = true;
      text4Animator.Play("Fade Out");
      textBg4Animator.Play("Fade Out");
    }

    // The overlay is set to white before this last fade in, so the intro ends on a white screen.
    if (timer >= 42f && !fadeInBg3) {
      fadeInBg3 = true;
      fadeBg.color = Color.white;
      fadeBg1Animator.Play("Fade In");
    }

    if (skipIntro) return;
    // At 45 s the buttons are hidden and the loading panel is shown, two seconds before the load
    // starts at 47 s.
    if (timer >= 45f && !showLoadScreen) {
      showLoadScreen = true;
      skipButton.SetActive(false);
      muteButton.SetActive(false);
      loadingPanel.SetActive(true);
    }

    if (timer >= 45f && !fadeOutBg3) {
      fadeOutBg3 = true;
      fadeBg1Animator.Play("Fade Out");
    }

    if (skipIntro) return;
    if (timer >= 47f && !loadedScene) {
      loadedScene = true;
      StartCoroutine(AsynchronousLoad("GameScene"));
    }

  }

  /// <summary>
  /// Loads the scene asynchronously with activation held back, driving the slider from progress.
  /// Unity holds progress at 0.9 while activation is blocked, so progress is divided by 0.9 to fill
  /// the slider; for example, 0.45 shows as 0.5.
  /// </summary>
  IEnumerator AsynchronousLoad (string scene) {
    // Yields one frame before starting the load, so a panel activated just before can render
    // first.
    yield return null;
    AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
    ao.allowSceneActivation = false;

    while (!ao.isDone) {
      float progress = Mathf.Clamp01(ao.progress / 0.9f);
      loadingSlider.value = progress;

      // At 0.9 everything is loaded except activation. The slider is set full, the text changed
      // and activation allowed, after which isDone becomes true and the loop exits.
      if (ao.progress == 0.9f) {
        loadingSlider.value = 1f;
        loadingText.text = "Starting Scene ...";
        ao.allowSceneActivation = true;
      }

      yield return null;
    }
  }
}
