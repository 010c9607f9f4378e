using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// The joker card table (JJ1): twelve seats "00"-"23" (J, Q, K, then the suit H, S, D, C) and the
/// group buttons of a suit or a rank. Chips move between the balance and inPlay as the player
/// bets, undoes, doubles, repeats or clears; seatBetDict holds the chips on each seat (group bets
/// included) and groupBetDict what each group put on its seats. The Bet button sends the seats
/// with PRINTER_BET as {seat, bet}, and bet_saved prints the ticket.
/// </summary>
public class GameJoker : PrintGame
{
    public static List<ButtonJJ> betButtons = new List<ButtonJJ>();

    public Dictionary<string, int> groupBetDict { get; set; }
    public Dictionary<string, int> previousBet { get; set; }
    public Dictionary<string, int> previousGroupBet { get; set; }

    public ButtonJJ[] betButton;

    public Sprite normalSprite;
    public Sprite betSprite;
    public Sprite winSprite;

    public GameObject[] selectedChip;
    public Transform chipHighlight;

    public Button clearBtn;
    public Button repeatBtn;
    public Button doubleBtn;
    public Button betBtn;

    public Text Result;

    ButtonJJ luckySeat;

    protected override string Marker { get { return "JJ"; } }

    protected override bool Spins { get { return true; } }

    protected override Effects WinEffect { get { return Effects.WIN_JJ; } }

    public override void Init(string gid)
    {
        base.Init(gid);
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();

        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); SendClearRequest(); });
        doubleBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); SendDoubleRequest(OnError); });
        repeatBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); SendRebetRequest(OnError); });
        betBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); OnBetBtnClick(); });
        SwitchDouble(true);

        // The seats register themselves in betButtons when they start. Each seat's chip marker is
        // its child 3, which ButtonJJ also shows and clears as such; it stays hidden until the
        // seat holds a bet.
        foreach (ButtonJJ btn in betButton)
        {
            btn.valueChipG = btn.transform.GetChild(3).gameObject;
            btn.valueChipG.GetComponent<Image>().enabled = false;
            btn.DisableInputField();
        }

        HoverButton chip = selectedChip[0].GetComponent<HoverButton>();
        chip.selected = true;
        curChip = chip.chips;
        chipHighlight.localPosition = selectedChip[0].transform.localPosition;
    }

    public void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
    }

    protected override Button PlayButton(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.CLEAR:
                return clearBtn;
            case ButtonType.REPEAT:
                return repeatBtn;
            case ButtonType.DOUBLE:
                return doubleBtn;
            case ButtonType.BET:
                return betBtn;
        }
        return base.PlayButton(type);
    }

    /// <summary>
    /// Double and Repeat share one place: true shows Double (bets on the table), false shows
    /// Repeat (an empty table after a round with bets).
    /// </summary>
    public void SwitchDouble(bool swi)
    {
        doubleBtn.gameObject.SetActive(swi);
        repeatBtn.gameObject.SetActive(!swi);
    }

    public void DisableInputFields()
    {
        foreach (ButtonJJ btn in betButtons)
        {
            btn.DisableInputField();
        }
    }

    ButtonJJ GetSeat(string seat)
    {
        return betButtons.Find(b => b.seat == seat);
    }

    void UpdateChipsOnSeat(string seat, int chips)
    {
        winTxt.text = string.Empty;
        GetSeat(seat).valueUpdates(chips);
    }

    void OnUndo(string seat, int chips)
    {
        GetSeat(seat).OnUndo(chips);
    }

    /// <summary>
    /// Shows each group's total and keeps groupBetDict in step with it: a group with nothing left
    /// on its seats drops out.
    /// </summary>
    public void UpdateTotalBalanceGroup()
    {
        foreach (GroupButtonJJ grp in FindObjectsOfType<GroupButtonJJ>())
        {
            grp.UpdateTotalAmount();
            int total = grp.chipValueHistory.Sum();
            groupBetDict.Remove(grp.name);
            if (total > 0) groupBetDict.Add(grp.name, total);
        }
    }

    /// <summary>
    /// Only the new chips are checked against the balance; the seat's total after the bet is
    /// checked against the limit for its length.
    /// </summary>
    void ValidateSingleBet(int bet, string seat)
    {
        if (bet > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }
        int total = bet + (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0);
        if (total > BetLimit(seat))
        {
            throw new MaxLimitReachedException();
        }
    }

    void MoveToPlay(int chips)
    {
        GameController.Instance.balance -= chips;
        inPlay += chips;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Adds the selected chip to the seat.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int chips = curChip;
                ValidateSingleBet(chips, seat);
                MoveToPlay(chips);
                int total = chips + (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0);
                seatBetDict[seat] = total;
                UpdateChipsOnSeat(seat, total);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets the seat to a typed amount: its old chips go back to the balance first.
    /// </summary>
    public void SendBetRequest(string seat, int chips, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int old = seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
                if (chips - old > GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
                if (chips > BetLimit(seat))
                {
                    throw new MaxLimitReachedException();
                }
                MoveToPlay(chips - old);
                seatBetDict[seat] = chips;
                UpdateChipsOnSeat(seat, chips);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Undoes lastBet chips of the seat: they go back to the balance and the seat shows what is
    /// left.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat)
    {
        MoveToPlay(-lastBet);
        if (lastBet > 0)
        {
            int left = seatBetDict[seat] - lastBet;
            seatBetDict[seat] = left;
            OnUndo(seat, left);
        }
    }

    /// <summary>
    /// A group puts the selected chip on each of its seats: a row group (a suit) on "0d", "1d" and
    /// "2d", a column group (a rank) on "d0" to "d3", where d is the second character of its name.
    /// Each seat records the group for its undo.
    /// </summary>
    public void SendBetArrayRequest(GroupButtonJJ group, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                string digit = group.name.Substring(1, 1);
                List<string> seats = new List<string>();
                for (int j = 0; j < (group.row ? 3 : 4); j++)
                {
                    seats.Add(group.row ? j + digit : digit + j);
                }

                int chips = curChip;
                if (chips * seats.Count > GameController.Instance.balance)
                {
                    throw new NotEnoughCoinsException();
                }
                foreach (string seat in seats)
                {
                    ValidateSingleBet(chips, seat);
                }

                foreach (string seat in seats)
                {
                    ButtonJJ btn = GetSeat(seat);
                    btn.groupBetCount++;
                    btn.parentName.Add(group.name);
                    btn.lastbetGroup = group.row;
                    group.childBetValue[int.Parse(seat.Substring(group.row ? 0 : 1, 1))]++;
                    group.chipValueHistory.Add(chips);

                    int total = chips + (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0);
                    seatBetDict[seat] = total;
                    UpdateChipsOnSeat(seat, total);
                }
                MoveToPlay(chips * seats.Count);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Doubles the seats whose running total still fits the balance, each within its limit.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            int chipsRequired = 0;
            int added = 0;
            bool maxLimit = false;
            foreach (string seat in seatBetDict.Keys.ToList())
            {
                int chips = seatBetDict[seat];
                chipsRequired += chips;
                if (chipsRequired > GameController.Instance.balance)
                {
                    continue;
                }
                if (chips * 2 > BetLimit(seat))
                {
                    maxLimit = true;
                    continue;
                }
                seatBetDict[seat] = chips * 2;
                UpdateChipsOnSeat(seat, chips * 2);
                added += chips;
            }

            if (added == 0 && !maxLimit)
            {
                onError(new NotEnoughCoinsException());
                return;
            }
            if (chipsRequired > GameController.Instance.balance)
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            if (maxLimit)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
            MoveToPlay(added);
            UpdateTotalBalanceGroup();
        }
    }

    /// <summary>
    /// Puts the bets of the last sent round back on the table, in place of the present ones.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int prevTotal = previousBet.Values.Sum();
                if (prevTotal > GameController.Instance.balance + inPlay)
                {
                    throw new NotEnoughCoinsException();
                }

                MoveToPlay(-inPlay);
                Clear();
                foreach (KeyValuePair<string, int> item in previousBet)
                {
                    seatBetDict[item.Key] = item.Value;
                    UpdateChipsOnSeat(item.Key, item.Value);
                }
                MoveToPlay(prevTotal);
                EnablePlayButton(ButtonType.REPEAT, false);
                SwitchDouble(true);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// The bets are sent first and then dropped from the table without a refund: the chips now
    /// belong to the ticket that bet_saved reports.
    /// </summary>
    public void OnBetBtnClick()
    {
        SendAllBetRequest();
        SendClearRequest(true);
    }

    public void SendAllBetRequest()
    {
        if (seatBetDict.Count > 0)
        {
            previousBet = new Dictionary<string, int>(seatBetDict);
            previousGroupBet = new Dictionary<string, int>(groupBetDict);
        }
        SendBets();
    }

    /// <summary>
    /// Empties the seats and the groups. timeOver leaves the seat labels blank instead of "Play".
    /// </summary>
    public override void Clear(bool timeOver = false)
    {
        base.Clear(timeOver);
        groupBetDict.Clear();
        foreach (GroupButtonJJ grp in FindObjectsOfType<GroupButtonJJ>())
        {
            Array.Clear(grp.childBetValue, 0, grp.childBetValue.Length);
            grp.chipValueHistory.Clear();
            grp.UpdateTotalAmount();
        }
        foreach (ButtonJJ btn in betButtons)
        {
            btn.clear(timeOver);
        }
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.BET, false);
    }

    /// <summary>
    /// "12" is the queen of spades: "QS".
    /// </summary>
    static string CardName(string seat)
    {
        return seat.Length == 2 ? "JQK".Substring(int.Parse(seat.Substring(0, 1)), 1) + "HSDC".Substring(int.Parse(seat.Substring(1, 1)), 1) : seat;
    }

    protected override string SavedMsg(string ticketID)
    {
        return ticketID == "0" ? Constants.BET_NOT_ACCEPTED : Constants.BET_ACCEPTED;
    }

    protected override void StartBetting()
    {
        base.StartBetting();
        if (previousBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            SwitchDouble(false);
        }
    }

    protected override void DisableUI(bool notification = true)
    {
        DisableInputFields();
        foreach (ButtonJJ btn in betButtons)
        {
            btn.clearPlay(true);
        }
        base.DisableUI(notification);
    }

    protected override void ShowResult(string luckyNo)
    {
        Result.text = CardName(luckyNo);
    }

    /// <summary>
    /// After the five-second draw the card shows in Result and on its seat.
    /// </summary>
    protected override void ShowLucky(string luckyNo, int winAmount, TotalWinAmount totalWin)
    {
        ShowResult(luckyNo);
        luckySeat = GetSeat(luckyNo);
        if (luckySeat != null)
        {
            luckySeat.transform.GetChild(1).GetComponent<Image>().sprite = winSprite;
        }
    }

    protected override void ResetResult()
    {
        // The winning seat goes back to the sprite it had before the result.
        if (luckySeat != null)
        {
            luckySeat.transform.GetChild(1).GetComponent<Image>().sprite = luckySeat.transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite;
            luckySeat = null;
        }
    }

    public override void ClearGame()
    {
        base.ClearGame();
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }
}
