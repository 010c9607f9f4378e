/*
 * Plays the table's sound effects from two AudioSources. PlayMusic maps a Music value to its clip
 * and fires it as a one-shot on musicAudioSource, while the wheel sound gets its own source so it
 * can be started and stopped on its own. Mute applies to both sources at once.
 */
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// The table's own sounds, on the game object beside GameSC. Clicks and table calls play as one
    /// shots on musicAudioSource; the wheel's sound runs on wheelSpinSound while the wheel turns.
    /// </summary>
    public class AudioManager_SC : MonoBehaviour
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
        public AudioClip wheelSpinClip;

        /// <summary>
        /// PlayOneShot lets a new clip overlap one still playing, without replacing the source's
        /// clip.
        /// </summary>
        public void PlayMusic(Music music)
        {
            // A Music value with no case here plays nothing.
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

        public void PlayWheelSpin()
        {
            // Calling this while the wheel sound is playing restarts it from the beginning.
            wheelSpinSound.clip = wheelSpinClip;
            wheelSpinSound.Play();
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }

        public void Mute(bool mute)
        {
            musicAudioSource.mute = mute;
            wheelSpinSound.mute = mute;
            // Muting stops the wheel sound, so unmuting does not bring it back until PlayWheelSpin
            // is called again.
            if (mute)
                StopWheelSpin();
        }
    }
}
