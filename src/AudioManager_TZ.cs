using UnityEngine;

/// <summary>
/// GameTez's own sounds (a component of the game object).
/// </summary>
public class AudioManager_TZ : MonoBehaviour
{
    public AudioSource musicAudioSource;
    public AudioSource wheelSpinSound;

    public AudioClip buttonClip;
    public AudioClip chipClip;
    public AudioClip undoClip;
    public AudioClip winClip;
    public AudioClip placeBetsClip;
    public AudioClip noMoreBetClip;
    public AudioClip finalChanceClip;

    public void PlayMusic(Music music)
    {
        switch (music)
        {
            case Music.BUTTON:
                musicAudioSource.PlayOneShot(buttonClip);
                break;
            case Music.CHIPS:
                musicAudioSource.PlayOneShot(chipClip);
                break;
            case Music.UNDO:
                musicAudioSource.PlayOneShot(undoClip);
                break;
            case Music.WIN:
                musicAudioSource.PlayOneShot(winClip);
                break;
            case Music.PLACE_BETS:
                musicAudioSource.PlayOneShot(placeBetsClip);
                break;
            case Music.NO_MORE_BET:
                musicAudioSource.PlayOneShot(noMoreBetClip);
                break;
            case Music.FINAL_CHANCE:
                musicAudioSource.PlayOneShot(finalChanceClip);
                break;
        }
    }

    public void StopWheelSpin()
    {
        wheelSpinSound.Stop();
    }

    /// <summary>
    /// Mutes this game's sources only; the shell's AudioManager keeps its state.
    /// </summary>
    public void Mute(bool mute)
    {
        musicAudioSource.mute = mute;
        wheelSpinSound.mute = mute;
    }
}
