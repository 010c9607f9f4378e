using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Unity_Scripts.GameLC1.Scripts
{
    /// <summary>
    /// The twelve-number game (room LC12_1, scene GameLC12_1): numbers "1"-"12", each shown by its
    /// icon, numberIcons[n - 1]. The round, tickets and messages run in PrintGame; the scene holds
    /// no seat board.
    /// </summary>
    public class GameLC12 : PrintGame
    {
        // The icons of the numbers 1 to 12, in order.
        public Sprite[] numberIcons;

        public Image resultImg;
        public Image timerBg;

        // Latest result first; each row shows the number's icon and its draw time.
        public Image[] historyImg;
        public Text[] spinTime;

        protected override string Marker { get { return "LC"; } }

        Sprite NumberIcon(string luckyNo)
        {
            return numberIcons[int.Parse(luckyNo) - 1];
        }

        protected override void ShowResult(string luckyNo)
        {
            resultImg.enabled = luckyNo != string.Empty;
            if (resultImg.enabled) resultImg.sprite = NumberIcon(luckyNo);
        }

        protected override void ShowLucky(string luckyNo, int winAmount, TotalWinAmount totalWin)
        {
            AudioManager.Instance.PlayEffects(Effects.FINAL_NUMBER_LC);
            ShowResult(luckyNo);
        }

        protected override void UpdateTimer(int sec)
        {
            base.UpdateTimer(sec);
            timerBg.fillAmount = sec / 90f;
        }

        protected override void ShowSpinHistory()
        {
            for (int i = 0; i < historyImg.Length; i++)
            {
                bool has = i < spinHistory.Count;
                if (has) historyImg[i].sprite = NumberIcon(spinHistory[i].luckyNo);
                historyImg[i].enabled = has;
                spinTime[i].text = has ? spinHistory[i].drawTime : string.Empty;
            }
        }
    }
}
