using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// The joker card table (JJ1): twelve seats "00"-"23" (J, Q, K, then the suit H, S, D, C) and the
/// group buttons of a suit or a rank. Chips move between the balance and inPlay as the player
/// bets, undoes, doubles, repeats or clears; seatBetDict holds the chips on each seat (group bets
/// included) and groupBetDict what each group put on its seats. The Bet button sends the seats
/// with PRINTER_BET as {seat, bet}, and bet_saved prints the ticket.
/// </summary>
public class GameJoker : MonoBehaviour, GameCentre
{
    GameState gameState;
    int gameTime;
    [HideInInspector]
    public int curChip { get; set; }
    public int inPlay { get; set; }
    int GameCentre.inplay { get { return inPlay; } set { inPlay = value; } }

    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

    public static List<ButtonJJ> betButtons = new List<ButtonJJ>();

    public Dictionary<string, int> seatBetDict { get; set; }
    public Dictionary<string, int> groupBetDict { get; set; }
    public Dictionary<string, int> previousBet { get; set; }
    public Dictionary<string, int> previousGroupBet { get; set; }

    public ButtonJJ[] betButton;
    public GameObject chipVPrefab;

    public Sprite normalSprite;
    public Sprite betSprite;
    public Sprite winSprite;

    public GameObject[] selectedChip;
    public Transform chipHighlight;

    public Button clearBtn;
    public Button repeatBtn;
    public Button doubleBtn;
    public Button infoBtn;
    public Button betBtn;

    public GameObject infoPanel;

    public Text Result;
    public Text winTxt;
    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public Text nextSpin;

    private readonly object lock_ = new object();
    IEnumerator countdownTimerCo;
    IEnumerator waitForGame;
    ButtonJJ luckySeat;

    public void Init(string gid)
    {
        AudioManager.Instance.Mute(false);
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
        infoPanel.SetActive(false);

        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); SendClearRequest(); });
        doubleBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); SendDoubleRequest(OnError); });
        repeatBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); SendRebetRequest(OnError); });
        infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); infoPanel.GetComponent<InfoPanel>().OnInfoPressed(); });
        betBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.CHIPS); OnBetBtnClick(); });

        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.BET, false);
        SwitchDouble(true);

        // The seats register themselves in betButtons when they start; each gets its chip marker
        // here, hidden until it holds a bet.
        foreach (ButtonJJ btn in betButton)
        {
            GameObject obj = Instantiate(chipVPrefab, btn.transform);
            obj.GetComponent<Image>().enabled = false;
            btn.valueChipG = obj;
            btn.DisableInputField();
        }

        HoverButton chip = selectedChip[0].GetComponent<HoverButton>();
        chip.selected = true;
        curChip = chip.chips;
        chipHighlight.localPosition = selectedChip[0].transform.localPosition;

        Result.text = string.Empty;
        winTxt.text = string.Empty;
        UpdateInPlayChips(0);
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

    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                repeatBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                doubleBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case ButtonType.BET:
                betBtn.interactable = enable;
                break;
        }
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

    int BetLimit(string seat)
    {
        GameController gc = GameController.Instance;
        return seat.Length == 1 ? gc.singleBetLimit : seat.Length == 2 ? gc.doubleBetLimit : gc.tripleBetLimit;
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
        ISFSArray array = new SFSArray();
        foreach (KeyValuePair<string, int> item in seatBetDict)
        {
            ISFSObject obj = new SFSObject();
            obj.PutText("seat", item.Key);
            obj.PutInt("bet", item.Value);
            array.AddSFSObject(obj);
        }

        if (seatBetDict.Count > 0)
        {
            previousBet = new Dictionary<string, int>(seatBetDict);
            previousGroupBet = new Dictionary<string, int>(groupBetDict);
        }

        ISFSObject param = new SFSObject();
        param.PutSFSArray("bets", array);
        param.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", param);
    }

    public void SendClearRequest(bool betClr = false)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (!betClr)
            {
                GameController.Instance.balance += inPlay;
            }
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(GameController.Instance.balance);
            Clear();
        }
    }

    /// <summary>
    /// Empties the seats and the groups. timeOver leaves the seat labels blank instead of "Play".
    /// </summary>
    public void Clear(bool timeOver = false)
    {
        seatBetDict.Clear();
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

    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
    }

    public void UpdateRoomID(string roomid)
    {
        txtRoomID.text = WithMarker(roomid);
    }

    /// <summary>
    /// Puts the game's marker "JJ" in the middle of an id: "123456" becomes "123JJ456".
    /// </summary>
    static string WithMarker(string id)
    {
        int half = id.Length / 2;
        return id.Substring(0, half) + "JJ" + id.Substring(half);
    }

    /// <summary>
    /// "12" is the queen of spades: "QS".
    /// </summary>
    static string CardName(string seat)
    {
        return seat.Length == 2 ? "JQK".Substring(int.Parse(seat.Substring(0, 1)), 1) + "HSDC".Substring(int.Parse(seat.Substring(1, 1)), 1) : seat;
    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = inp.ToString();
    }

    public void UpdateBalance(int bal)
    {
        UIManager.Instance.UpdateBalance(bal);
    }

    void UpdateTimer(int sec)
    {
        txtTimer.text = sec.ToString("D2");
    }

    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0) gameTime = 0;
        }
    }

    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1);
            UpdateGameTimer(1, false);
            UpdateTimer(gameTime);

            if (gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }

            // Bets not sent by five seconds go back to the balance, and betting closes.
            if (gameTime == 5)
            {
                GameController.Instance.balance += inPlay;
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(GameController.Instance.balance);
                Clear(true);
                DisableUI();
            }

            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    void StartRound()
    {
        if (countdownTimerCo != null)
        {
            StopCoroutine(countdownTimerCo);
        }
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    void EnableBetting()
    {
        gameState = GameState.COUNTDOWN;
        UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
        AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
        EnablePlayButton(ButtonType.INFO, true);
        if (previousBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            SwitchDouble(false);
        }
    }

    public void DisableUI(bool notification = true)
    {
        gameState = GameState.STOP_BETTING;
        DisableInputFields();
        if (notification)
        {
            UpdateStatusMsg(Constants.NO_MORE_PLAY);
            AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
        }
        if (infoPanel.activeSelf)
        {
            infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        }
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        foreach (ButtonJJ btn in betButtons)
        {
            btn.clearPlay(true);
        }
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.BET, false);
        EnablePlayButton(ButtonType.INFO, false);
    }

    public void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        gameTime = gTime;
        if (spinHistory.Count > 0)
        {
            Result.text = CardName(spinHistory[0].luckyNo);
        }

        if (gameTime <= 5)
        {
            DisableUI();
        }
        else
        {
            EnableBetting();
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        GameController.Instance.spinID = WithMarker(spinID);
        this.nextSpin.text = nextSpin;

        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }
        StartRound();
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        if (waitForGame != null)
        {
            StopCoroutine(waitForGame);
        }
        waitForGame = WaitForGameOver(luckyNumber, hasWin ? winAmount : 0);
        StartCoroutine(waitForGame);
    }

    IEnumerator WaitForGameOver(string lucky, int winAmount)
    {
        // The draw starts when the local countdown ends, even if the result came earlier.
        while (gameTime > 0)
        {
            yield return null;
        }
        StartCoroutine(ShowResult(lucky, winAmount));
    }

    /// <summary>
    /// The draw sounds for five seconds; then the card shows in Result and on its seat, with the
    /// win message.
    /// </summary>
    IEnumerator ShowResult(string lucky, int winAmount)
    {
        gameState = GameState.SPINNING;
        Result.text = string.Empty;
        winTxt.text = string.Empty;
        AudioManager.Instance.wheelSpinSound.Play();

        yield return new WaitForSeconds(5f);

        AudioManager.Instance.wheelSpinSound.Stop();
        Result.text = CardName(lucky);
        luckySeat = GetSeat(lucky);
        if (luckySeat != null)
        {
            luckySeat.transform.GetChild(1).GetComponent<Image>().sprite = winSprite;
        }

        if (winAmount > 0)
        {
            winTxt.text = winAmount.ToString();
            UpdateStatusMsg(Constants.YOU_WIN);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
        }
        else
        {
            UpdateStatusMsg(Constants.GOOD_LUCK_NEXT);
        }

        gameState = GameState.SHOWING_RESULT;
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        if (UIManager.Instance.Print && GameController.Instance.AutoClaim && UIManager.Instance.claimPrint)
        {
            GameController.Instance.loadHistory(PrinterJob.PrintType.AUTO_CLAIM);
        }
    }

    public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
    {
        gameTime = gTime;
        GameController.Instance.spinID = WithMarker(spinID);
        GameController.Instance.lagProcessed = false;

        // The winning seat goes back to the sprite it had before the result.
        if (luckySeat != null)
        {
            luckySeat.transform.GetChild(1).GetComponent<Image>().sprite = luckySeat.transform.GetChild(1).GetComponent<SpriteChangeJJ>().currentSprite;
            luckySeat = null;
        }
        winTxt.text = string.Empty;

        inPlay = 0;
        Clear();
        UpdateInPlayChips(inPlay);
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        this.nextSpin.text = nextSpin;
        EnableBetting();
        StartRound();
    }

    public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
    {
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        }
        else
        {
            UpdateStatusMsg(Constants.BET_ACCEPTED);
            if (UIManager.Instance.Print)
            {
                UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED);
            }
        }
        UpdateBalance(balance);
    }

    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
        else
        {
            GameController.Instance.balance = bal;
            UpdateBalance(bal);
            UpdateStatusMsg(Constants.TICKET_CLAIMED);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                PrintTicket(ticketID, PrinterJob.PrintType.CLAIM);
            }
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
        }
    }

    public void UpdateDeleteResponse(string tid, int balance)
    {
        if (tid == "0")
        {
            UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
        }
        else
        {
            GameController.Instance.balance = balance;
            UpdateBalance(balance);
            UpdateStatusMsg(Constants.TICKET_CANCELED);
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
            if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
            {
                PrintTicket(tid, PrinterJob.PrintType.CANCEL);
            }
        }
    }

    void PrintTicket(string ticketID, PrinterJob.PrintType printType)
    {
        foreach (GameHistory gh in GameController.Instance.gameHistory)
        {
            if (gh.ticketId.ToString() == ticketID)
            {
                UIManager.Instance.printjob.CreateData(gh, printType);
            }
        }
    }

    public void UpdateAdjustPointResponse(int data)
    {
        // Taken from the balance, or after clearing the table when only balance plus in-play
        // covers it.
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance + inPlay >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
        }
        UpdateBalance(GameController.Instance.balance);
        UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
    }

    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }

    public void GameHistoryItemClicked(string a)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(a);
    }

    public void StopGame()
    {
        gameState = GameState.STOP_COUNTDOWN;
    }

    public void ClearGame()
    {
        Clear();
        Result.text = string.Empty;
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }

    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        if (betInplay > 0)
        {
            UpdateStatusMsg(Constants.BET_ACCEPTED);
        }
        else
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
            SendClearRequest();
        }
    }

    public void UpdateBetNotSavedResponse()
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest();
    }

    // Answers that no request of this game asks for: each puts on the seats, the balance and
    // in-play what it carries.
    void UpdateBets(ISFSArray bets, int bal, int betInplay)
    {
        if (bets != null)
        {
            foreach (SFSObject obj in bets)
            {
                SetSeat(obj.GetText("seat"), obj.GetInt("bet"));
            }
        }
        inPlay = betInplay;
        UpdateBalance(bal);
        UpdateInPlayChips(inPlay);
    }

    void SetSeat(string seat, int chips)
    {
        seatBetDict.Remove(seat);
        if (chips > 0) seatBetDict.Add(seat, chips);
        UpdateChipsOnSeat(seat, chips);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        SetSeat(dt.GetText("seatno"), dt.GetInt("bet"));
        UpdateBets(null, bal, betInplay);
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                string key = obj.GetKeys()[0];
                SetSeat(key, obj.GetInt(key));
            }
        }
        UpdateBets(null, bal, betInplay);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        Clear();
        UpdateBets(null, bal, betInplay);
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        UpdateBets(seatsChipsArr, bal, betInplay);
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        SetSeat(seatNo, lastBet);
        UpdateBets(null, bal, betInplay);
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        UpdateBets(bets, bal, betInplay);
    }

    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        UpdateBets(undobets, bal, betInplay);
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        UpdateBets(betsArray, bal, betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        infoPanel.GetComponent<InfoPanel>().OnPayCheckPressed();
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
    }
}
