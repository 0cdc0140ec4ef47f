using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    public AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the music while the music setting is on, unless it is already playing.
    /// </summary>
    public void playMusic()
    {
        if (GameManager.Instance.settingsMusic && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
}
