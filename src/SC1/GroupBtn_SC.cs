using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SC1
{
    /// <summary>
    /// Row or column button: a left-click places the selected chip on each of its four seats, a
    /// right-click takes its last such bet back. A row holds the seats "0t" to "3t", a column "t0"
    /// to "t3" (t = tab). valueChipG shows the total on those seats.
    /// </summary>
    public class GroupBtn_SC : MonoBehaviour, IPointerClickHandler
    {
        public bool row;
        public int tab;

        [HideInInspector]
        public int GroupbetCount;
        // The chip of each bet made through this button, newest last.
        [HideInInspector]
        public List<int> chipValueHistory = new List<int>();
        // Per seat, by its varying digit: how many of those bets it still holds.
        [HideInInspector]
        public int[] childBetValue = new int[4];

        GameObject chipG;

        /// <summary>
        /// Set by GameSC when it sets up the table, after it has emptied grpBetButtons: the button
        /// starts afresh and registers there.
        /// </summary>
        public GameObject valueChipG
        {
            get { return chipG; }
            set
            {
                chipG = value;
                GroupbetCount = 0;
                chipValueHistory = new List<int>();
                childBetValue = new int[4];
                GameSC.grpBetButtons.Add(this);
            }
        }

        public string[] ConnectButtons
        {
            get { return Enumerable.Range(0, 4).Select(i => row ? i + "" + tab : tab + "" + i).ToArray(); }
        }

        GameSC gameS { get { return UIManager.Instance.game.GetComponent<GameSC>(); } }

        Text chipTxt { get { return valueChipG.transform.GetChild(0).GetComponent<Text>(); } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                gameS.PlayMusic(Music.BUTTON);
                // The table's seats are all section 1.
                gameS.SendBetArrayRequest(1, row, tab, name, gameS.OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                gameS.PlayMusic(Music.UNDO);
                UndoLastBet();
            }
        }

        /// <summary>
        /// Takes the last chip placed through this button off every seat that still holds it.
        /// </summary>
        void UndoLastBet()
        {
            if (chipValueHistory.Count <= 0)
                return;

            int chip = chipValueHistory[chipValueHistory.Count - 1];
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
            GroupbetCount--;

            Dictionary<string, int> bets = new Dictionary<string, int>();
            foreach (string seat in ConnectButtons)
            {
                int i = int.Parse(seat.Substring(row ? 0 : 1, 1));
                int held;
                if (childBetValue[i] <= 0 || !gameS.seatBetDict.TryGetValue(seat, out held) || held < chip)
                    continue;

                childBetValue[i]--;
                bets[seat] = chip;
                Button_SC btn = GameObject.Find(seat).GetComponent<Button_SC>();
                int k = btn.parentName.LastIndexOf(name);
                if (k >= 0)
                {
                    btn.parentName.RemoveAt(k);
                    btn.groupBetCount--;
                }
            }
            gameS.SendUndoGroupBetRequest(bets);
        }

        public void UpdateTotalAmount()
        {
            int total = 0;
            foreach (string seat in ConnectButtons)
            {
                int chips;
                if (gameS.seatBetDict.TryGetValue(seat, out chips))
                    total += chips;
            }
            ValueUpdates(total, false);
        }

        public void ValueUpdates(int chip, bool undo)
        {
            valueChipG.GetComponent<Image>().enabled = chip > 0;
            chipTxt.text = chip > 0 ? chip.ToString() : "Play";
        }

        /// <summary>
        /// Once betting is closed an empty row or column drops its "Play" prompt.
        /// </summary>
        public void ClearPlay(bool enable)
        {
            if (enable && chipTxt.text == "Play")
                chipTxt.text = string.Empty;
        }

        public void clearV()
        {
            GroupbetCount = 0;
            chipValueHistory.Clear();
            Array.Clear(childBetValue, 0, childBetValue.Length);
            ValueUpdates(0, false);
        }
    }
}
