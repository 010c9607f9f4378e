using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The last results, one a line, newest first: winning seat, bonus multiplier when there was
    /// one, draw time.
    /// </summary>
    public class ScoreCard_SC : MonoBehaviour
    {
        public Text historyTxt;

        public void Reset()
        {
            historyTxt.text = string.Empty;
        }

        public void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistory)
        {
            historyTxt.text = string.Join("\n", spinHistory.OrderBy(entry => entry.Key).Select(entry =>
                entry.Value.luckyNo + (entry.Value.bonusSpin > 1 ? " " + entry.Value.bonusSpin + "X" : string.Empty) + "  " + entry.Value.drawTime).ToArray());
        }
    }
}
