using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SC1
{
    /// <summary>
    /// Seat button, named after its seat. A left-click places the selected chip (or, with keyboard
    /// input, opens the seat's field for a typed amount), a right-click takes back the last bet.
    /// valueChipG shows the stake: its Image is the chip, its child 0 the amount text.
    /// </summary>
    public class Button_SC : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector]
        public string seat;
        public GameObject valueChipG;
        public InputField inputField;

        /// <summary>
        /// Undo trail: "S" for a bet on the seat itself, else the name of the row or column button
        /// that bet through it; groupBetCount is its length.
        /// </summary>
        public List<string> parentName = new List<string>();
        public int groupBetCount = 0;
        public bool lastbetGroup;

        // The increments that made up chipValue, newest last.
        LinkedList<int> betHistory = new LinkedList<int>();
        int chipValue;

        GameSC gameS { get { return UIManager.Instance.game.GetComponent<GameSC>(); } }

        AudioManager_SC audioManager { get { return UIManager.Instance.game.GetComponent<AudioManager_SC>(); } }

        protected Text chipTxt { get { return valueChipG.transform.GetChild(0).GetComponent<Text>(); } }

        protected virtual void Register()
        {
            GameSC.betButtons.Add(this);
        }

        protected virtual void Bet()
        {
            gameS.SendBetRequest(seat, OnError);
        }

        protected virtual void Bet(int chips)
        {
            gameS.SendBetRequest(seat, chips, OnError);
        }

        protected virtual void Undo(int chips)
        {
            gameS.SendClearSingleBetRequest(chips, seat);
        }

        /// <summary>
        /// Draws the stake: the chip and amount, or "Play" on an empty seat; child 1 takes the bet
        /// or normal sprite.
        /// </summary>
        protected virtual void Show(int chip)
        {
            valueChipG.SetActive(true);
            valueChipG.GetComponent<Image>().enabled = chip > 0;
            chipTxt.text = chip > 0 ? chip.ToString() : "Play";
            transform.GetChild(1).GetComponent<Image>().sprite = chip > 0 ? gameS.betSprite : gameS.normalSprite;
        }

        public void InitButton()
        {
            betHistory = new LinkedList<int>();
            parentName = new List<string>();
            Register();
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == InputType.Keyboard)
                inputField.onValueChanged.AddListener(OnTyped);
        }

        public void Reset()
        {
            seat = name;
            chipValue = 0;
            betHistory.Clear();
            groupBetCount = 0;
            parentName.Clear();
            lastbetGroup = false;
            inputField.text = string.Empty;
            if (!inputField.gameObject.activeSelf)
                Show(0);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                Select();
            else if (eventData.button == PointerEventData.InputButton.Right)
                UndoLastBet();
        }

        void Select()
        {
            audioManager.PlayMusic(Music.BUTTON);
            if (UIManager.Instance.inputType == InputType.Mouse)
            {
                int bets = betHistory.Count;
                Bet();
                if (betHistory.Count > bets)
                {
                    groupBetCount++;
                    parentName.Add("S");
                }
            }
            else
            {
                foreach (Button_SC btn in FindObjectsOfType<Button_SC>())
                    btn.DisableInputField();
                // Set while the field is still hidden, so OnTyped ignores it.
                inputField.text = chipValue > 0 ? chipValue.ToString() : string.Empty;
                valueChipG.SetActive(false);
                inputField.gameObject.SetActive(true);
                inputField.Select();
            }
        }

        void OnTyped(string text)
        {
            if (!inputField.gameObject.activeSelf)
                return;

            int chips;
            if (int.TryParse(text, out chips))
                Bet(chips);
            else if (text.Length == 0 && UIManager.Instance.seatBetDict.ContainsKey(seat))
                Undo(UIManager.Instance.seatBetDict[seat]);
        }

        /// <summary>
        /// Takes back the newest increment. When it came through a row or column, that group's count
        /// for this seat goes down too.
        /// </summary>
        void UndoLastBet()
        {
            if (betHistory.Count > 0)
            {
                if (groupBetCount > 0 && parentName.Count > 0)
                {
                    groupBetCount--;
                    string parent = parentName[parentName.Count - 1];
                    parentName.RemoveAt(parentName.Count - 1);
                    if (parent != "S")
                    {
                        GroupBtn_SC grp = GameObject.Find(parent).GetComponent<GroupBtn_SC>();
                        int i = int.Parse(name.Substring(grp.row ? 0 : 1, 1));
                        if (grp.childBetValue[i] > 0)
                            grp.childBetValue[i]--;
                    }
                }
                Undo(betHistory.Last.Value);
            }
            audioManager.PlayMusic(Music.UNDO);
        }

        protected void OnError(Exception e)
        {
            // A refused typed amount loses its last digit, back to what the seat holds.
            if (inputField.gameObject.activeSelf && inputField.text.Length > 1)
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);

            UIManager.Instance.UpdateStatusMsg(e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
        }

        /// <summary>
        /// Closes the typing field, if open, and shows the stake again.
        /// </summary>
        public void DisableInputField()
        {
            if (!inputField.gameObject.activeSelf)
                return;
            inputField.gameObject.SetActive(false);
            Show(chipValue);
        }

        /// <summary>
        /// chip is the seat's new total. A bet (undo false) records the difference from the old
        /// total, so a right-click can take it back; 0 or less clears the seat and drops it from the
        /// table's bets.
        /// </summary>
        public void ValueUpdates(int chip, bool undo)
        {
            if (!undo && chip > 0 && chip != chipValue)
                betHistory.AddLast(chip - chipValue);
            chipValue = chip;

            if (chip <= 0)
            {
                UIManager.Instance.seatBetDict.Remove(seat);
                Clear();
                return;
            }

            if (!inputField.gameObject.activeSelf)
                Show(chip);
            UIManager.Instance.EnablePlayButton(ButtonType.BET, true);
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, true);
            UpdateGroups();
        }

        public void OnUndo(int chip)
        {
            if (betHistory.Count > 0)
                betHistory.RemoveLast();
            ValueUpdates(chip, true);
        }

        /// <summary>
        /// Once betting is closed an empty seat drops its "Play" prompt.
        /// </summary>
        public void ClearPlay(bool enable)
        {
            if (enable && chipTxt.text == "Play")
                chipTxt.text = string.Empty;
        }

        public void Clear()
        {
            Reset();
            if (!UIManager.Instance.seatBetDict.Values.Any(chips => chips > 0))
            {
                UIManager.Instance.EnablePlayButton(ButtonType.BET, false);
                UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, false);
                UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, false);
            }
            UpdateGroups();
        }

        static void UpdateGroups()
        {
            foreach (GroupBtn_SC grp in FindObjectsOfType<GroupBtn_SC>())
                grp.UpdateTotalAmount();
        }
    }
}
