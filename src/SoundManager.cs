/*
 * Plays the game's sound effects through one shared AudioSource, which other scripts reach through
 * the static Instance set in Awake. Each play method reads GameManager.Instance.settingsSounds at
 * the moment it is called. Only when that is true does it fire its clip with PlayOneShot and a
 * fixed volume scale. Because the check happens per call, turning sounds off stops new effects
 * from starting but does not cut off ones already playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if more than one SoundManager exists, the one whose Awake runs last is
    /// the one every caller reaches; a caller running before any Awake finds it null.
    /// </summary>
    public static SoundManager Instance;

    /// <summary>
    /// Every clip plays on this one source. PlayOneShot layers overlapping clips instead of
    /// replacing the one already playing, and each volume scale below multiplies this source's own
    /// volume.
    /// </summary>
    public AudioSource audioSource;
    /// <summary>
    /// Clip fields are public so they can be assigned in the Unity Inspector; each one is played
    /// only by its matching play method.
    /// </summary>
    public AudioClip death;
    public AudioClip reward;
    public AudioClip chest;
    public AudioClip coin;
    public AudioClip boss;
    public AudioClip prestige;
    public AudioClip spawn;

    public AudioClip skill;

    public AudioClip normalHit;
    public AudioClip critHit;

    public AudioClip evilLaugh;
    public AudioClip swordDraw;

    public AudioClip rainOfFire;
    public AudioClip powerAura;
    public AudioClip deathAwaits;
    public AudioClip frenzyAura;
    public AudioClip freeze;
    public AudioClip powerShot;
    public AudioClip fireExplosion;
    public AudioClip seeingStars;
    public AudioClip goldLust;

    public AudioClip explosiveShot;
    public AudioClip pierceShot;
    public AudioClip bounceShot;
    public AudioClip frost;
    public AudioClip bleed;
    public AudioClip confusion;
    public AudioClip lightning;

    /// <summary>
    /// Awake runs before Start on objects loaded together, so scripts that use Instance from their
    /// own Start find it already set.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    public void playSwordDraw()
    {
        // settingsSounds is the single switch each play method checks; this class has no separate
        // per-effect mute.
        if (GameManager.Instance.settingsSounds)
        {
            // A scale of 2.0 makes the draw twice the source volume, so a source volume of 0.5
            // gives an effective 1.0.
            audioSource.PlayOneShot(swordDraw, 2.0f);
        }
    }

    public void playDeath()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // Death and playPowerAura use the largest scale here, 3, so they stand out over other
            // effects.
            audioSource.PlayOneShot(death, 3f);
        }
    }

    public void playEvilLaugh()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(evilLaugh, 1.0f);
        }
    }

    public void playReward()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(reward, 1.0f);
        }
    }

    public void playChest()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(chest, 1.0f);
        }
    }

    public void playCoin()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(coin, 1.0f);
        }
    }

    public void playBoss()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // Boss plays at half the source volume.
            audioSource.PlayOneShot(boss, 0.5f);
        }
    }

    public void playPrestige()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(prestige, 1f);
        }
    }

    public void playSpawn()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // At 0.35, a source volume of 1 gives roughly a third of full loudness, keeping this
            // quieter than most effects.
            audioSource.PlayOneShot(spawn, 0.35f);
        }
    }

    public void playSkill()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(skill, 1f);
        }
    }

    public void playHit()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(normalHit, 1f);
        }
    }

    public void playCrit()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(critHit, 1f);
        }
    }

    public void playRainOfFire()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(rainOfFire, 1f);
        }
    }

    public void playPowerAura()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // Scale 3 matches playDeath, the loudest setting in this class.
            audioSource.PlayOneShot(powerAura, 3f);
        }
    }

    public void playDeathAwaits()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(deathAwaits, 2f);
        }
    }
    public void playFrenzyAura()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(frenzyAura, 2f);
        }
    }
    public void playFreeze()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // 1.5 puts freeze between the default 1 and the boosted 2 used by playFrenzyAura.
            audioSource.PlayOneShot(freeze, 1.5f);
        }
    }

    public void playPowerShot()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(powerShot, 1f);
        }
    }

    public void playFireExplosion()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(fireExplosion, 1f);
        }
    }

    public void playSeeingStars()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(seeingStars, 1f);
        }
    }

    public void playGoldLust()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(goldLust, 1f);
        }
    }

    public void playExplosiveShot()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(explosiveShot, 1f);
        }
    }

    public void playPierceShot()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(pierceShot, 1f);
        }
    }

    public void playBounceShot()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(bounceShot, 0.5f);
        }
    }

    public void playFrost()
    {
        if (GameManager.Instance.settingsSounds)
        {
            // Frost and playBleed both play at three quarters of the source volume.
            audioSource.PlayOneShot(frost, 0.75f);
        }
    }

    public void playBleed()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(bleed, 0.75f);
        }
    }

    public void playConfusion()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(confusion, 1.5f);
        }
    }

    public void playLightning()
    {
        if (GameManager.Instance.settingsSounds)
        {
            audioSource.PlayOneShot(lightning, 1f);
        }
    }
}
