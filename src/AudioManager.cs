/*
 * Central sound player: Awake publishes the instance, takes the sibling AudioSource for one-shot
 * effects and loads the mute flag from PlayerPrefs, and Start applies that flag. Looping sources
 * are silenced by setting their volume to zero rather than by stopping them. The effect, music and
 * loop methods check Muted before making sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager Instance;
    AudioSource AS;

    public AudioSource Audio_Music;
    public AudioSource Audio_BonusLevelMusic;
    public AudioSource Audio_WaterSplashLoop;

    public AudioClip Audio_Click;
    public AudioClip Audio_GetCoins;
    public AudioClip Audio_GetDiamonds;
    public AudioClip Audio_BuyIAP;
    public AudioClip Audio_NotEnoughCurrency;
    public AudioClip Audio_SelectSkin;
    public AudioClip Audio_GroundImpact;

    public AudioClip[] Audio_FootSteps;
    public AudioClip[] Audio_WaterSplash;
    public AudioClip[] Audio_Jump;

    public bool Muted;

    void Awake()
    {
        Instance = this;
        AS = GetComponent<AudioSource>();

        // Stored as an int where 1 means muted; a missing key reads as 0, so audio starts unmuted.
        Muted = PlayerPrefs.GetInt("MuteAudio", 0) == 1 ? true : false;

    }
    private void Start()
    {
        Mute(Muted);
    }

    public void Mute(bool SET)
    {
        Muted = SET;

        if (Muted)
        {
            // The sources are silenced through volume only; nothing here stops them.
            Audio_Music.volume = 0;
            Audio_BonusLevelMusic.volume = 0;
            Audio_WaterSplashLoop.volume = 0;
        }
        else
        {
            // Unmuting restores only the music volumes; the water loop stays at 0 until
            // WaterSplashLoop(true) is called again.
            PlayMusic();
        }
    }

    #region Music

    public void PlayClick()
    {
        if (!Muted)
        {
            AS.PlayOneShot(Audio_Click);
        }
    }

    public void PlayCoinSound(int Amount = 1)
    {
        if (Amount <= 0)
        {
            // Zero or negative amounts still give one sound.
            Amount = 1;
        }

        if (!Muted)
        {
            // Amount 3 plays shots at 0, 0.15 and 0.30 seconds through LoopSound.
            StartCoroutine(LoopSound(Audio_GetCoins, Amount));
        }
    }

    public void playSingleShot(AudioClip AC)
    {
        if (!Muted)
        {
            AS.PlayOneShot(AC);
        }
    }

    public void PlayRandomSingleShot(AudioClip[] AC)
    {
        if (!Muted)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Length-1; the array must not be empty.
            AS.PlayOneShot(AC[Random.Range(0, AC.Length)]);
        }
    }
    public void PlayMusic()
    {
        if (!Muted)
        {
            bool StopMusic = false;

            if (StopMusic)
            {
                Audio_Music.volume = 0;
                Audio_BonusLevelMusic.volume = 0.2f;
            }
            else
            {
                // Main music plays at 0.2 while the bonus track is kept at 0.
                Audio_Music.volume = 0.2f;
                Audio_BonusLevelMusic.volume = 0;
            }


        }
    }

    public void WaterSplashLoop(bool Play)
    {
        if (Play && !Muted)
        {
            // The loop is audible at 0.15 only when requested and unmuted; every other case sets
            // it to 0.
            Audio_WaterSplashLoop.volume = 0.15f;
        }
        else
        {
            Audio_WaterSplashLoop.volume = 0;
        }
    }

    #endregion

    #region Coroutine

    IEnumerator LoopSound(AudioClip Clip, int Amount)
    {
        for (int i = 0; i < Amount; i++)
        {
            // Each shot re-checks Muted, so muting partway through silences the remaining shots.
            playSingleShot(Clip);
            yield return new WaitForSeconds(0.15f);
        }
    }

    #endregion

}
