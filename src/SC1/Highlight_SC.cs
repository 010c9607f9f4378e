using System.Collections;
using UnityEngine;

namespace SC1
{
    /// <summary>
    /// The lights at the wheel's pointer: frame blinks over the winning card, HighLightBG glows
    /// behind it when the player won.
    /// </summary>
    public class Highlight_SC : MonoBehaviour
    {
        public GameObject frame;
        public GameObject HighLightBG;

        public void ResetResult()
        {
            StopAllCoroutines();
            frame.SetActive(false);
            HighLightBG.SetActive(false);
        }

        /// <summary>
        /// Blinks the frame the given number of times and leaves it lit; the glow shows only for a
        /// win.
        /// </summary>
        public void ShowResult(int blinks, int winAmount)
        {
            HighLightBG.SetActive(winAmount > 0);
            StartCoroutine(Blink(blinks));
        }

        public void PlayHighlightAnim()
        {
            StartCoroutine(Blink(3));
        }

        IEnumerator Blink(int blinks)
        {
            for (int i = 0; i < blinks; i++)
            {
                frame.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                frame.SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
            frame.SetActive(true);
        }
    }
}
