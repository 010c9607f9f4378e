/*
 * Writes the countdown text and hides it while hide is true.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameTez's countdown text.
/// </summary>
public class Timer_TZ : MonoBehaviour
{
    public Text timerTxt;

    public void UpdateTimer(string time, bool hide)
    {
        timerTxt.text = time;
        timerTxt.enabled = !hide;
    }
}
