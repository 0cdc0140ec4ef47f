/*
 * Mirrors GameManager's settings into the panel's toggles and writes player choices back. OnEnable
 * redraws the panel each time it is shown. clickedCellButton flips one setting by index and then
 * redraws. updatePlayerName stores and saves the name, and clickedMediaButton opens external pages
 * on the mobile and WebGL builds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingsPanel : MonoBehaviour {


    public InputField playerNameField;
    /// <summary>
    /// Each lock, background and check trio works together: the lock shows while the option is
    /// unavailable, and the background and check show once it is available, with the check marking
    /// it as on.
    /// </summary>
    public GameObject speedLock;
    public GameObject speedBg;
    public GameObject speedCheck;
    public GameObject speedyLock;
    public GameObject speedyBg;
    public GameObject speedyCheck;
    public GameObject restartCheck;
    public GameObject soundCheck;
    public GameObject musicCheck;

    public Image countryImage;
    public Text countryText;
    /// <summary>
    /// Both lists are indexed by settingsLanguage, so each needs an entry for every language index
    /// in use.
    /// </summary>
    public List<Sprite> listFlags;
    public List<string> listLanguages;


    /// <summary>
    /// Redrawing on each activation picks up values changed elsewhere, such as the adjustments made
    /// while loading.
    /// </summary>
    private void OnEnable()
    {
        updatePanel();
    }

    private void updatePanel()
    {
        playerNameField.text = GameManager.Instance.playerName;

        //Disable player name if connect to Kongregate
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // On WebGL the name field is read-only, because loading may already have replaced the
            // name with the Kongregate username.
            playerNameField.interactable = false;
        }

        //game speed
        if (GameManager.Instance.iap2xGameSpeed == false)
        {
            speedLock.SetActive(true);
            speedBg.SetActive(false);
            speedCheck.SetActive(false);
        }
        else
        {
            speedLock.SetActive(false);
            speedBg.SetActive(true);

            // The check shows only when the speed equals exactly 2. Any other value, including
            // 1.15, shows it unchecked.
            if (GameManager.Instance.settings2xSpeed == 2f)
            {
                speedCheck.SetActive(true);
            }
            else
            {
                speedCheck.SetActive(false);
            }
        }

        //speedy waves
        if (GameManager.Instance.statHighestWave < 250)
        {
            // The 250 wave cutoff matches the loading step that switches speedy waves off below
            // that wave.
            speedyLock.SetActive(true);
            speedyBg.SetActive(false);
            speedyCheck.SetActive(false);
        } else
        {
            speedyLock.SetActive(false);
            speedyBg.SetActive(true);
            if (GameManager.Instance.settingsSpeedyWaves)
            {
                speedyCheck.SetActive(true);
            } else
            {
                speedyCheck.SetActive(false);
            }
        }

        //restart
        if (GameManager.Instance.settingsAutoRestart)
        {
            restartCheck.SetActive(true);
        }   else
        {
            restartCheck.SetActive(false);
        }

        //sound
        if (GameManager.Instance.settingsSounds)
        {
            soundCheck.SetActive(true);
        } else
        {
            soundCheck.SetActive(false);
        }

        //music
        if (GameManager.Instance.settingsMusic)
        {
            musicCheck.SetActive(true);
        } else
        {
            musicCheck.SetActive(false);
        }

        //language
        countryImage.sprite = listFlags[GameManager.Instance.settingsLanguage];
        // An out-of-range settingsLanguage would throw here and stop the redraw.
        countryText.text = listLanguages[GameManager.Instance.settingsLanguage];
    }

    public void updatePlayerName()
    {
        string playerName = playerNameField.text;
        // Only an exactly empty string is replaced. The field and GameManager both get the
        // default, so an empty name is never stored.
        if (playerName == string.Empty)
        {
            playerName = "NewPlayer";
            playerNameField.text = "NewPlayer";
        }

        GameManager.Instance.playerName = playerName;

        //update to playfab - blocked when connect to Kongregate
        if (LoginManager.Instance.isConnectedPlayfab == true && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            // The name is pushed to PlayFab only when connected and not on WebGL, but it is saved
            // locally on every call.
            DataManager.Instance.updatePlayfabDisplayName(playerName);
        }
        DataManager.Instance.saveData(false);
    }

    /// <summary>
    /// Indexes outside 0 to 5 change nothing, but the panel is still redrawn at the end.
    /// </summary>
    public void clickedCellButton(int _num)
    {
        //0 - game speed
        //1 - auto restart
        //2 - sound
        //3 - music
        //4 - language
        //5 - speedy waves
       
        if (_num == 0)
        {
            if (GameManager.Instance.iap2xGameSpeed == true)
            {
                // This toggles between 1.15 and 2 only with the speed purchase. A current value of
                // 2 or any other value goes to 1.15; only exactly 1.15 goes to 2.
                if (GameManager.Instance.settings2xSpeed == 1.15f)
                {
                    GameManager.Instance.settings2xSpeed = 2f;
                } else
                {
                    GameManager.Instance.settings2xSpeed = 1.15f;
                }
            }
        } else if (_num == 1)
        {
            if (GameManager.Instance.settingsAutoRestart)
            {
                GameManager.Instance.settingsAutoRestart = false;
            } else
            {
                GameManager.Instance.settingsAutoRestart = true;
            }
        } else if (_num == 2)
        {
            if (GameManager.Instance.settingsSounds)
            {
                GameManager.Instance.settingsSounds = false;
                // The SoundManager audio source is switched together with the flag, so the change
                // is heard immediately.
                SoundManager.Instance.audioSource.enabled = false;
            }
            else
            {
                GameManager.Instance.settingsSounds = true;
                SoundManager.Instance.audioSource.enabled = true;
            }
        } else if (_num == 3)
        {
            if (GameManager.Instance.settingsMusic)
            {
                GameManager.Instance.settingsMusic = false;
                // Music is stopped before its source is disabled. When turning music back on, the
                // source is enabled first, because a disabled AudioSource cannot play.
                MusicManager.Instance.audioSource.Stop();
                MusicManager.Instance.audioSource.enabled = false;
            }
            else
            {
                GameManager.Instance.settingsMusic = true;
                MusicManager.Instance.audioSource.enabled = true;
                MusicManager.Instance.playMusic();
            }
        } else if (_num == 4)
        {
            //open the language panel
            UIManager.Instance.languagePanel.SetActive(true);

            for (int i = 0; i < UIManager.Instance.listLanguageButtonTexts.Count; i++)
            {
                // The current language's button text is colored green and every other one light
                // grey.
                if (i == GameManager.Instance.settingsLanguage)
                {
                    UIManager.Instance.listLanguageButtonTexts[i].color = UIManager.colorGreen;
                }   else
                {
                    UIManager.Instance.listLanguageButtonTexts[i].color = UIManager.colorGreyLight;
                }
            }
        } else if (_num == 5)
        {
            // Below wave 250 the click is ignored, matching the locked display.
            if (GameManager.Instance.statHighestWave >= 250)
            {
                if (GameManager.Instance.settingsSpeedyWaves)
                {
                    GameManager.Instance.settingsSpeedyWaves = false;
                }
                else
                {
                    GameManager.Instance.settingsSpeedyWaves = true;
                }
            }
        }

        // A single redraw after the branch covers every index.
        updatePanel();
    }

    public void clickedMediaButton(int _num)
    {
        // Each index opens its page with Application.OpenURL on Android and iOS, or through a
        // page-script window.open on WebGL. Any other platform, or an index outside 0 to 3, does
        // nothing.
        if (_num == 0)
        {
            //facebook
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://facebook.example/game-page/");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("https://facebook.example/game-page/");
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Application.ExternalEval("window.open(\"https://facebook.example/game-page\")");
            }
        }
        else if (_num == 1)
        {
            //twitter
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://twitter.example/studio");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("https://twitter.example/studio");
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {

                Application.ExternalEval("window.open(\"https://twitter.example/studio\")");
            }

        }
        else if (_num == 2)
        {
            //reddit
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("http://reddit.example/r/game-forum");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("http://reddit.example/r/game-forum");
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Application.ExternalEval("window.open(\"http://reddit.example/r/game-forum\")");
            }
        }
        else if (_num == 3)
        {
            //discord
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://discord.example/invite-code");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("https://discord.example/invite-code");
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Application.ExternalEval("window.open(\"https://discord.example/invite-code\")");
            }
        }
    }
}
