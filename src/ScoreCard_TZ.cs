using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameTez's last results: slot i shows the winning seat of history entry i (0 the latest).
/// </summary>
public class ScoreCard_TZ : MonoBehaviour
{
    public Text[] resultTxt;

    public void Reset()
    {
        foreach (Text txt in resultTxt)
        {
            txt.text = string.Empty;
        }
    }

    public void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistory)
    {
        for (int i = 0; i < resultTxt.Length; i++)
        {
            resultTxt[i].text = spinHistory.ContainsKey(i) ? spinHistory[i].luckyNo : string.Empty;
        }
    }
}
