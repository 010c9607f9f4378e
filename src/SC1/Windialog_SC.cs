/*
 * Shows a win amount on the panel, then hides it four seconds after the latest call, because each
 * new win cancels the pending hide first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// Shows the round's win for a few seconds.
    /// </summary>
    public class Windialog_SC : MonoBehaviour
    {
        public Text winTxt;

        public void DisablePanel()
        {
            gameObject.SetActive(false);
        }

        public void SetWinData(int winAmount, TotalWinAmount totalWin)
        {
            winTxt.text = winAmount.ToString();
            gameObject.SetActive(true);
            CancelInvoke("DisablePanel");
            Invoke("DisablePanel", 4f);
        }
    }
}
