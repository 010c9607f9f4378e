/*
 * Plays the game's sound cues through two audio sources. PlayEffects maps an Effects value to a
 * clip and plays it once on effectsAudioSource, through a coroutine that does nothing after the
 * switch but yield one frame. PlayMusic maps a Music value to a clip on musicAudioSource. Instance
 * lazily finds the scene's AudioManager, and Mute silences effects, pauses all audio through
 * AudioListener and stops the spin sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Separate source that Mute stops; nothing else in this class plays it.
	/// </summary>
	public AudioSource wheelSpinSound;
    public AudioClip wheel1Clip;
    public AudioClip wheel2Clip;
    public AudioClip chipClip;
    public AudioClip finalChanceClip;
    public AudioClip winClip;
    public AudioClip undoClip;
    public AudioClip buttonClip;
    public AudioClip coinClip;
    public AudioClip noMoreBetClip;
    public AudioClip placeYourChips;
    public AudioClip placeYourBet;
    public AudioClip wheelSpinClipTC;
    public AudioClip wheelSpinClipJJ;
    public AudioClip winClipJJ;
    //AndarBahar
    [Header("Andar Bahar")]
    public AudioClip wheelSoundClipAB;
    public AudioClip buttonClipAB;
    public AudioClip winClipAB;
    public AudioClip chipSoundAB;
    public AudioClip infoBtnAB;
    public AudioClip undoAB;
    public AudioClip spinLC12;
    public AudioClip finalNumber;

    public AudioSource effectsAudioSource;
	public AudioSource musicAudioSource;
    /// <summary>
    /// Backing field for Instance; Awake does not set it, only the lookup does.
    /// </summary>
    private static AudioManager audioManager;

	/// <summary>
	/// The result is cached after the first non-null find; while no AudioManager exists, each
	/// access searches the scene again and returns null.
	/// </summary>
	public static AudioManager Instance
    {
        get
        {
            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }
            return audioManager;
        }
    }



	public void PlayEffects(Effects effects)
    {
        // Starts a coroutine, so this component's GameObject must be active when called.
        StartCoroutine(AudioEffects(effects));
	}

	IEnumerator AudioEffects(Effects effects)
    {
		// An Effects value with no case here plays nothing.
		switch (effects)
        {
            case Effects.WHEEL1:
                {
                    effectsAudioSource.PlayOneShot(wheel1Clip);
                }
                break;
            case Effects.WHEEL2:
                {
                    effectsAudioSource.PlayOneShot(wheel2Clip);
                }
                break;
            case Effects.FINAL_CHANCE:
                {
                    effectsAudioSource.PlayOneShot(finalChanceClip);
                }
                break;
            case Effects.WIN:
                {
                    effectsAudioSource.PlayOneShot(winClip);
                }
                break;
            case Effects.WIN_JJ:
                {
                    effectsAudioSource.PlayOneShot(winClipJJ);
                }
                break;
            case Effects.COIN_ANIMATION:
                {
                    effectsAudioSource.PlayOneShot(coinClip);
                }
                break;
            case Effects.NO_MORE_BET:
                {
                    effectsAudioSource.PlayOneShot(noMoreBetClip);
                }
                break;
            case Effects.PLACE_YOUR_CHIPS:
                {
                    effectsAudioSource.PlayOneShot(placeYourChips);
                }
                break;
            case Effects.WIN_AB:
                {
                    effectsAudioSource.PlayOneShot(winClipAB);
                }
                break;
            case Effects.PLACE_BETS:
                {
                    effectsAudioSource.PlayOneShot(placeYourBet);
                }
                break;
            case Effects.FINAL_NUMBER_LC:
                {
                    effectsAudioSource.PlayOneShot(finalNumber);
                }
                break;


        }
		// The clip has already started before this yield; the one-frame wait only ends the
		// coroutine.
		yield return null;
	}

	public void PlayMusic(Music music){
		// Music values without a case play nothing; each cue is a PlayOneShot, so rapid calls
		// overlap instead of cutting each other off.
		switch (music) {
		    case Music.BUTTON:
			    {
				    musicAudioSource.PlayOneShot(buttonClip);
			    }
			    break;
		    case Music.CHIPS:
			    {
				    musicAudioSource.PlayOneShot(chipClip);
			    }
			    break;
		    case Music.UNDO:
			    {
				    musicAudioSource.PlayOneShot(undoClip);
			    }
			    break;
            //AndarBahar
            case Music.BUTTON_AB:
                {
                    musicAudioSource.PlayOneShot(buttonClipAB);
                }
                break;
            case Music.CHIPS_AB:
                {
                    musicAudioSource.PlayOneShot(chipSoundAB);
                }
                break;
            case Music.UNDO_AB:
                {
                    musicAudioSource.PlayOneShot(undoAB);
                }
                break;
            case Music.INFO_AB:
                {
                    musicAudioSource.PlayOneShot(infoBtnAB);
                }
                break;

        }
	}

	/// <summary>
	/// The mute flag touches only effectsAudioSource, but AudioListener.pause pauses every source,
	/// music included; unmuting resumes them but does not restart wheelSpinSound, which is stopped
	/// either way.
	/// </summary>
	public void Mute(bool mute){
	
			Debug.Log (mute + " Mute status");
			effectsAudioSource.mute = mute;
			AudioListener.pause = mute;
            wheelSpinSound.Stop();
    }

}
