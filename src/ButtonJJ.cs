/*
 * A single bet seat button that records its bets and keeps its chip, label and sprite in step with
 * its total, including bets that group buttons place on it. Clicking calls numberSelection. In
 * mouse mode that sends a bet at once. In keyboard mode it opens an input field whose every edit
 * becomes a bet or a clear request. GameJoker answers through valueUpdates, OnUndo and OnError.
 * The class keeps betHistory as a list of increments over lastBet, and pairs a parentName stack
 * with groupBetCount. Right-click undo pops the most recent increment. Every instance registers in
 * the static GameJoker.betButtons list for its lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using Aptitude;

public class ButtonJJ : MonoBehaviour, IPointerClickHandler
{
    [HideInInspector]
    public string seat;
    /// <summary>
    /// Seat total at the time betHistory last grew; each new increment is measured against it.
    /// </summary>
    private int lastBet;
    private GameController gameController;
  

    /// <summary>
    /// Stack of bet sources: "S" for a bet placed by this button, otherwise the GameObject name of
    /// a GroupButtonJJ; right-click pops it in last-in order.
    /// </summary>
    public List<string> parentName = new List<string>();
    /// <summary>
    /// Number of live entries in parentName, used as its top index.
    /// </summary>
    public int groupBetCount = 0;
    public bool lastbetGroup;
    private InputField inputField;

    /// <summary>
    /// Looks the component up again on every access instead of caching it.
    /// </summary>
    private GameJoker gameS
    {
        get => UIManager.Instance.game.GetComponent<GameJoker>();
    }

  
    public LinkedList<int> betHistory { get; set; }

    [HideInInspector]
    public int chipValue { get; set; }

    /// <summary>
    /// numberSelection and valueUpdates use this without a null check, so it must be set before
    /// either runs.
    /// </summary>
    public GameObject valueChipG { get; set; }

    private void Start()
    {
        gameController = GameController.Instance;
        // Static registry; OnDestroy removes the entry again.
        GameJoker.betButtons.Add(this);
        seat = name;
        betHistory = new LinkedList<int>();
    }

    private void OnEnable()
    {
        // Relies on child 2 of the button having the input field as its first child.
        inputField = transform.GetChild(2).GetChild(0).GetComponent<InputField>();
        // Listeners are dropped first so that re-enabling does not stack a second callback.
        inputField.onValueChanged.RemoveAllListeners();
        if (UIManager.Instance.inputType == InputType.Keyboard)
        {
            inputField.onValueChanged.AddListener((string data) => SendBetRequest(data));
        }
    }

    private void SendBetRequest(string chipData)
    {
        if (inputField.gameObject.activeSelf)
        {
            // Text that is no int (a lone minus, an overflowing value) is refused as a bet is;
            // an emptied field clears the seat instead.
            if (chipData.Length > 0)
            {
                int chip;
                if (int.TryParse(chipData, out chip))
                {
                    gameS.SendBetRequest(this.gameObject.name, chip, OnError);
                }
                else
                {
                    OnError(new FormatException());
                }
            }
            else
            {
                // Seats with no recorded bet are only reset locally, without a request.
                if (UIManager.Instance.seatBetDict.ContainsKey(seat))
                {
                    gameS.SendClearSingleBetRequest(UIManager.Instance.seatBetDict[seat], seat);
                }
                else
                {
                    clear();
                }
            }
        }
    }

    /// <summary>
    /// A right-click undoes only the latest increment on this seat; other buttons are ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            int chips = 0;
            if (betHistory.Count > 0)
            {
                // If the latest bet came from a group, the group's own count for this seat is
                // lowered too, so both totals stay consistent.
                if (parentName.Count > 0 && groupBetCount > 0)
                {
                    groupBetCount--;
                    if (parentName[groupBetCount] != "S")
                    {
                        GroupButtonJJ grpBtn = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();
                        // The group index comes from this button's name. For a row group it is the
                        // first character, otherwise the second, so a seat named "37" is index 3
                        // in its row group and 7 in its column group.
                        if (grpBtn.row == true)
                        {
                            if (grpBtn.childBetValue[int.Parse(this.name.Substring(0, 1))] > 0)
                            {
                                grpBtn.childBetValue[int.Parse(this.name.Substring(0, 1))]--;
                                if (grpBtn.chipValueHistory.Count > 0)
                                {
                                    grpBtn.chipValueHistory.RemoveAt(grpBtn.chipValueHistory.Count - 1);
                                }
                            }
                            grpBtn.UpdateTotalAmount();
                        }
                        else
                        {
                            if (grpBtn.childBetValue[int.Parse(this.name.Substring(1, 1))] > 0)
                            {
                                grpBtn.childBetValue[int.Parse(this.name.Substring(1, 1))]--;
                                if (grpBtn.chipValueHistory.Count > 0)
                                {
                                    grpBtn.chipValueHistory.RemoveAt(grpBtn.chipValueHistory.Count - 1);
                                }
                            }
                            grpBtn.UpdateTotalAmount();
                        }
                        gameS.UpdateTotalBalanceGroup();
                    }
                    parentName.RemoveAt(groupBetCount);
                }
                // The request carries the last increment, not the seat total. betHistory is
                // non-empty here, so LastOrDefault never falls back to 0.
                chips = betHistory.LastOrDefault();
                gameS.SendClearSingleBetRequest(chips, seat);
            }
            // The undo sound plays even when there was nothing to undo.
            AudioManager.Instance.PlayMusic(Music.UNDO);
        }
    }

    public void numberSelection()
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        UIManager.Instance.EnablePlayButton(ButtonType.REPEAT, false);

        if (UIManager.Instance.inputType == InputType.Mouse)
        {
            // The bet amount is not passed here; each mouse bet is logged as a single-seat "S"
            // entry.
            gameS.SendBetRequest(this.gameObject.name, OnError);
            groupBetCount++;
            parentName.Add("S");

        }
        else
        {
            // Only one seat's field is open at a time. The label and chip image are hidden so the
            // typed value shows.
            gameS.DisableInputFields();
            inputField.gameObject.SetActive(true);
            inputField.Select();
            transform.GetChild(3).GetChild(0).GetComponent<Text>().enabled = false;
            valueChipG.GetComponent<Image>().enabled = false;
        }
    }

    public void OnError(Exception e)
    {
        // Drops the last typed character so the field reverts to the rejected edit's predecessor.
        // A one-character entry stays as typed. In keyboard mode, setting text fires
        // onValueChanged again, which sends a new request for the shortened value.
        if (inputField != null && inputField.text.Length > 1)
        {
            inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
        }

        // Only these two exception types produce a status message; any other error, such as the
        // FormatException, just trims the field.
        if (e is NotEnoughCoinsException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (e is MaxLimitReachedException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
    }

    /// <summary>
    /// Restores the normal display after keyboard entry: the chip and label when there is a bet,
    /// otherwise the "Play" label.
    /// </summary>
    public void DisableInputField()
    {
        if (chipValue > 0)
        {
            valueChipG.GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetChild(0).GetComponent<Text>().enabled = true;
        }
        else
        {
            transform.GetChild(3).GetChild(0).GetComponent<Text>().enabled = true;
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
        }

        if (inputField)
            inputField.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets all bet state and visuals for this seat; timeOver leaves the label blank instead of
    /// "Play".
    /// </summary>
    public void clear(bool timeOver = false)
    {
        inputField.text = string.Empty;
        chipValue = 0;
        groupBetCount = 0;
        parentName.Clear();
        lastbetGroup = false;
        transform.GetChild(3).GetComponent<Image>().enabled = false;
        transform.GetChild(3).GetChild(0).GetComponent<Text>().text = timeOver ? string.Empty : "Play";
        transform.GetChild(1).GetComponent<Image>().sprite = gameS.normalSprite;
        transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.normalSprite;
        betHistory.Clear();
        lastBet = 0;
        gameS.UpdateTotalBalanceGroup();

        // Once no seat or group bet remains, Clear, Double and Bet are disabled. Repeat is offered
        // only if a previous round's bets exist.
        if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
        {
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(ButtonType.BET, false);

            if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0)
            {
                UIManager.Instance.EnablePlayButton(ButtonType.REPEAT, true);
                UIManager.Instance.SwitchDouble(false);
            }
            else
            {
                UIManager.Instance.EnablePlayButton(ButtonType.REPEAT, false);
                UIManager.Instance.SwitchDouble(true);
            }
        }
    }

    /// <summary>
    /// Removes the whole seat bet. Summing the increments gives the seat total; history 10 then 20
    /// lowers inPlay by 30.
    /// </summary>
    public void Undo()
    {
        int chips = 0;
        foreach (var bet in betHistory)
        {
            chips += bet;
        }

        lastBet -= chips;

        // undo is true so the total is shown without appending a new increment, and clear then
        // resets everything.
        valueUpdates(chips, true);

        clear();

        gameS.inPlay -= chips;

        gameS.UpdateInPlayChips(gameS.inPlay);
    }

    /// <summary>
    /// chip is the seat total to show after the last increment is removed. RemoveLast throws on an
    /// empty list, so betHistory must hold at least one entry.
    /// </summary>
    public void OnUndo(int chip)
    {
        var lastBet = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        this.lastBet -= lastBet;
        valueUpdates(chip, true);

        // With no increments left the seat is dropped from GameJoker's dictionary and reset.
        if (betHistory.Count <= 0)
        {
            gameS.seatBetDict.Remove(seat);
            clear();
        }
    }

    /// <summary>
    /// chip is the seat's new total, not the amount just added; a total of zero or less clears the
    /// seat.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        chipValue = chip;

        if (chip > 0)
        {
            if (UIManager.Instance.inputType == InputType.Keyboard)
            {
                inputField.text = chip.ToString();
            }

            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            valueChipG.GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();

            betButtonChipUpdate();

            transform.GetChild(1).GetComponent<Image>().sprite = gameS.betSprite;
            transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite = gameS.betSprite;

            // While the keyboard field is open, the chip image stays hidden behind the typed
            // value.
            if (UIManager.Instance.inputType == InputType.Keyboard && inputField.gameObject.activeInHierarchy)
            {
                valueChipG.GetComponent<Image>().enabled = false;
            }

            if (!undo)
            {
                // Stores only the difference: lastBet 10 and a new total of 30 add 20 to
                // betHistory and set lastBet to 30.
                int newBet = chip - lastBet;
                betHistory.AddLast(newBet);
                lastBet = chip;
            }

            UIManager.Instance.EnablePlayButton(ButtonType.BET, true);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(ButtonType.REPEAT, false);
            UIManager.Instance.SwitchDouble(true);
        }
        else
        {
            clear();
        }

        gameS.UpdateTotalBalanceGroup();
    }

    public void clearPlay(bool enable)
    {
        if (gameObject.transform.GetChild(3).GetChild(0).GetComponent<Text>().text == "Play" && enable)
        {
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Picks the sprite of the last selectedChip entry whose value does not exceed the total. With
    /// chips 5, 10, 50 and a total of 30, the 10 sprite wins. If none qualifies, the sprite is left
    /// unchanged.
    /// </summary>
    private void betButtonChipUpdate()
    {
        int chips = chipValue;
        for (int i = 0; i < gameS.selectedChip.Length; i++)
        {
            if (chips >= gameS.selectedChip[i].GetComponent<HoverButton>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = gameS.selectedChip[i].GetComponent<Image>().sprite;
            }
        }
    }

    private void OnDestroy()
    {
        if (betHistory != null)
        {
            betHistory.Clear();
        }

        // The static list outlives scenes, so a destroyed button must leave it.
        GameJoker.betButtons.Remove(this);
    }
}
