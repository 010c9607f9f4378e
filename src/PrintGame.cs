using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// What the ticket-printing games Game (TC1, TCC), GameLC12, GameSpinPrint (STW1) and GameJoker (JJ1)
/// share: the round's clock, init, result and reset, the round id with the game's marker, the ticket
/// answers (saved, claim, cancel), points and the status messages. A game adds its result display,
/// its board and its marker. A round runs one of two ways (Spins): the timer games show the result
/// when the clock ends and give the chips in play back whenever betting closes; the spinning games
/// send their board with the Bet button, close it at five seconds and show the result after a
/// five-second spin.
/// </summary>
public abstract class PrintGame : MonoBehaviour, GameCentre
{
    protected GameState gameState;
    protected int gameTime;
    public int curChip { get; set; }
    public int inPlay { get; set; }
    int GameCentre.inplay { get { return inPlay; } set { inPlay = value; } }

    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

    public Dictionary<string, int> seatBetDict { get; set; }

    public Button infoBtn;

    public Text winTxt;
    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public Text nextSpin;

    public GameObject infoPanel;

    private readonly object lock_ = new object();

    protected List<SpinHistory> spinHistory = new List<SpinHistory>();
    IEnumerator countdownTimerCo;
    IEnumerator waitForGame;

    /// <summary>
    /// The game's two letters, put in the middle of the round and room ids: "1234" becomes "12TC34".
    /// </summary>
    protected abstract string Marker { get; }

    protected virtual bool Spins { get { return false; } }

    protected virtual Effects WinEffect { get { return Effects.WIN; } }

    /// <summary>
    /// Shows a result; an empty one clears it.
    /// </summary>
    protected abstract void ShowResult(string luckyNo);

    /// <summary>
    /// Shows the round's result when it comes.
    /// </summary>
    protected virtual void ShowLucky(string luckyNo, int winAmount, TotalWinAmount totalWin)
    {
        ShowResult(luckyNo);
    }

    protected virtual void ShowSpinHistory()
    {
    }

    protected virtual void StartSpin()
    {
    }

    /// <summary>
    /// Takes the last round's result off the board when the next round starts.
    /// </summary>
    protected virtual void ResetResult()
    {
    }

    protected virtual Button PlayButton(ButtonType type)
    {
        return type == ButtonType.INFO ? infoBtn : null;
    }

    public virtual void Init(string gid)
    {
        AudioManager.Instance.Mute(false);
        seatBetDict = new Dictionary<string, int>();
        infoPanel.SetActive(false);

        infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); infoPanel.GetComponent<InfoPanel>().OnInfoPressed(); });
        DisableButtons();

        ShowResult(string.Empty);
        winTxt.text = string.Empty;
        UpdateInPlayChips(0);
        UpdateStatusMsg(string.Empty);
    }

    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        Button button = PlayButton(bttonType);
        if (button != null)
        {
            button.interactable = enable;
        }
    }

    void DisableButtons()
    {
        foreach (ButtonType type in Enum.GetValues(typeof(ButtonType)))
        {
            EnablePlayButton(type, false);
        }
    }

    protected int BetLimit(string seat)
    {
        GameController gc = GameController.Instance;
        return seat.Length == 1 ? gc.singleBetLimit : seat.Length == 2 ? gc.doubleBetLimit : gc.tripleBetLimit;
    }

    /// <summary>
    /// Places the selected chip on randomChip seats of the section drawn at random, replacing the
    /// bets already on that section. Seats are taken while the balance (with the refunded bets)
    /// covers them; the button is only the one pressed.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (gameState != GameState.COUNTDOWN)
        {
            return;
        }

        GameController gc = GameController.Instance;
        List<string> slots = new List<string>(section == 2 ? gc.section2Slots : section == 3 ? gc.section3Slots : gc.section1Slots);

        int prevBet = 0;
        foreach (string seat in slots)
        {
            if (seatBetDict.ContainsKey(seat)) prevBet += seatBetDict[seat];
        }

        if (curChip > gc.balance + prevBet)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            return;
        }

        foreach (string seat in slots)
        {
            seatBetDict.Remove(seat);
        }
        gc.balance += prevBet;
        inPlay -= prevBet;

        bool partial = false;
        bool maxLimit = false;
        for (int i = 0; i < randomChip && slots.Count > 0; i++)
        {
            string seat = slots[UnityEngine.Random.Range(0, slots.Count)];
            slots.Remove(seat);
            if (curChip > gc.balance)
            {
                partial = true;
                break;
            }
            if (curChip > BetLimit(seat))
            {
                maxLimit = true;
                continue;
            }
            seatBetDict[seat] = curChip;
            gc.balance -= curChip;
            inPlay += curChip;
        }

        UpdateBalance(gc.balance);
        UpdateInPlayChips(inPlay);
        EnableBetButtons(seatBetDict.Count > 0);

        if (partial)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (maxLimit)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
    }

    protected void EnableBetButtons(bool enable)
    {
        EnablePlayButton(ButtonType.REMOVE, enable);
        EnablePlayButton(ButtonType.BET, enable);
    }

    /// <summary>
    /// Sends the seats with PRINTER_BET as {seat, bet}; bet_saved reports the ticket.
    /// </summary>
    protected void SendBets()
    {
        ISFSArray array = new SFSArray();
        foreach (KeyValuePair<string, int> item in seatBetDict)
        {
            ISFSObject obj = new SFSObject();
            obj.PutText("seat", item.Key);
            obj.PutInt("bet", item.Value);
            array.AddSFSObject(obj);
        }

        ISFSObject param = new SFSObject();
        param.PutSFSArray("bets", array);
        param.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", param);
    }

    /// <summary>
    /// While betting, the chips in play go back to the balance and the table empties; betClr (the
    /// bets were just sent) drops them without a refund.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betClr)
            {
                inPlay = 0;
            }
            ReturnInPlay();
        }
    }

    protected void ReturnInPlay(bool timeOver = false)
    {
        GameController.Instance.balance += inPlay;
        inPlay = 0;
        Clear(timeOver);
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Empties the table; timeOver tells it the clock closed betting.
    /// </summary>
    public virtual void Clear(bool timeOver = false)
    {
        seatBetDict.Clear();
    }

    protected virtual void StartBetting()
    {
        gameState = GameState.COUNTDOWN;
        AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
        UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Betting closes: the info panel shuts, and the close button and the board stay off until the
    /// result.
    /// </summary>
    protected virtual void DisableUI(bool notification = true)
    {
        gameState = GameState.STOP_BETTING;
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
        DisableButtons();
    }

    /// <summary>
    /// Chips not sent go back to the balance, and betting closes.
    /// </summary>
    void StopBetting()
    {
        ReturnInPlay(true);
        DisableUI();
    }

    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1);
            UpdateGameTimer(1, false);

            if (gameTime == 15 && (Spins || gameState == GameState.COUNTDOWN))
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }

            if (Spins ? gameTime == 5 : gameTime <= 5 && gameState == GameState.COUNTDOWN)
            {
                StopBetting();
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

    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0) gameTime = 0;
        }
        if (!hide)
        {
            UpdateTimer(gameTime);
        }
    }

    protected virtual void UpdateTimer(int sec)
    {
        txtTimer.text = sec.ToString("D2");
    }

    public virtual void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        UpdateBonusResponse(powerSpinM, powerSpinV);
        gameTime = gTime;
        this.spinHistory = new List<SpinHistory>(spinHistory);
        ShowSpinHistory();
        if (spinHistory.Count > 0)
        {
            ShowResult(spinHistory[0].luckyNo);
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        GameController.Instance.spinID = WithMarker(spinID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        this.nextSpin.text = nextSpin;

        // Joining with five seconds or less left closes betting at once.
        if (gameTime > 5)
        {
            StartBetting();
        }
        else if (Spins)
        {
            DisableUI();
        }
        else
        {
            StopBetting();
        }
        StartRound();
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        UpdateBonusResponse(powerSpinM, powerSpinV);
        this.spinHistory = new List<SpinHistory>(spinHistory);
        if (waitForGame != null)
        {
            StopCoroutine(waitForGame);
        }
        waitForGame = WaitForGameOver(luckyNumber, hasWin, winAmount, totalWinA, bal);
        StartCoroutine(waitForGame);
    }

    /// <summary>
    /// The result arrives before the local clock has run out; it is shown (or the spin starts) once
    /// the countdown reaches zero.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, bool hasWin, int winAmount, TotalWinAmount totalWin, int bal)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        if (Spins)
        {
            StartCoroutine(Spin(lucky, hasWin ? winAmount : 0, totalWin));
            yield break;
        }
        gameState = GameState.SHOWING_RESULT;
        ShowLucky(lucky, winAmount, totalWin);
        ShowSpinHistory();
        UpdateBalance(bal);
        ShowWin(hasWin, winAmount);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Five seconds after the spin starts the result shows, with the win message.
    /// </summary>
    IEnumerator Spin(string lucky, int winAmount, TotalWinAmount totalWin)
    {
        gameState = GameState.SPINNING;
        ShowResult(string.Empty);
        winTxt.text = string.Empty;
        StartSpin();
        AudioManager.Instance.wheelSpinSound.Play();

        yield return new WaitForSeconds(5f);

        AudioManager.Instance.wheelSpinSound.Stop();
        ShowLucky(lucky, winAmount, totalWin);
        ShowWin(winAmount > 0, winAmount);

        // A reset that came during the spin has opened the next round's betting already.
        if (gameState == GameState.SPINNING) gameState = GameState.SHOWING_RESULT;
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        if (UIManager.Instance.Print && GameController.Instance.AutoClaim && UIManager.Instance.claimPrint)
        {
            GameController.Instance.loadHistory(PrinterJob.PrintType.AUTO_CLAIM);
        }
    }

    void ShowWin(bool win, int winAmount)
    {
        winTxt.text = win ? winAmount.ToString() : string.Empty;
        UpdateStatusMsg(win ? Constants.YOU_WIN : Constants.GOOD_LUCK_NEXT);
        if (win)
        {
            AudioManager.Instance.PlayEffects(WinEffect);
        }
    }

    public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
    {
        UpdateBonusResponse(powerM, powerV);
        gameTime = gTime;
        GameController.Instance.spinID = WithMarker(spinID);
        GameController.Instance.lagProcessed = false;
        ResetResult();
        winTxt.text = string.Empty;

        inPlay = 0;
        Clear();
        UpdateInPlayChips(inPlay);
        UpdateBalance(GameController.Instance.balance);
        if (Spins)
        {
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        }
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        this.nextSpin.text = nextSpin;
        StartBetting();
        StartRound();
    }

    public void UpdateRoomID(string roomid)
    {
        // The timer games put the marker after an id shorter than two characters.
        txtRoomID.text = roomid.Length < 2 && !Spins ? roomid + Marker : WithMarker(roomid);
    }

    string WithMarker(string id)
    {
        int half = id.Length / 2;
        return id.Substring(0, half) + Marker + id.Substring(half);
    }

    public virtual void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = inp.ToString();
    }

    public void UpdateBalance(int bal)
    {
        UIManager.Instance.UpdateBalance(bal);
    }

    public void GameHistoryItemClicked(string a)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(a);
    }

    public void StopGame()
    {
        gameState = GameState.STOP_COUNTDOWN;
    }

    public virtual void ClearGame()
    {
        spinHistory.Clear();
        ShowSpinHistory();
        Clear();
        ShowResult(string.Empty);
        if (!Spins)
        {
            winTxt.text = string.Empty;
        }
    }

    protected virtual string SavedMsg(string ticketID)
    {
        return ticketID == "0" ? Constants.TICKET_SAVED_FAILED : Constants.TICKET_SAVED + ticketID;
    }

    public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
    {
        UpdateStatusMsg(SavedMsg(ticketID));
        if (ticketID != "0")
        {
            if (!Spins)
            {
                // The saved chips belong to the ticket now, so they leave in-play without a
                // refund; the spinning games dropped them when the Bet button sent them.
                seatBetDict.Clear();
                inPlay = 0;
                UpdateInPlayChips(inPlay);
            }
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
            UpdateBalance(bal);
            UpdateStatusMsg(Constants.TICKET_CLAIMED);
            if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
            {
                PrintTicket(ticketID, PrinterJob.PrintType.CLAIM);
            }
        }
        // The timer games show the history again after a refused claim too.
        if ((ticketID != "0" || !Spins) && infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
    }

    public void UpdateDeleteResponse(string tid, int balance)
    {
        if (tid == "0")
        {
            UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
        }
        else
        {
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

    public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
    {
        if (obj.ContainsKey("balance"))
        {
            GameController.Instance.balance = (int)obj.GetLong("balance");
        }
        UpdateBalance(GameController.Instance.balance);
        UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
    }

    public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
    {
        UpdateStatusMsg(obj.GetBool("auto_claim") ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnUnclaimedPressed(false);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        infoPanel.GetComponent<InfoPanel>().OnPayCheckPressed();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        StopGame();
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    public virtual void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    public void UpdateStopBettingResponse()
    {
        if (Spins)
        {
            DisableUI(false);
        }
        else if (gameState == GameState.COUNTDOWN)
        {
            StopBetting();
        }
    }

    public void UpdateBetNotSavedResponse()
    {
        UpdateStatusMsg(SavedMsg("0"));
        SendClearRequest();
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    // Answers that no request of these games asks for.
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
    }

    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
    }

    public void UpdateAdjustPointResponse(int data)
    {
        // Taken from the balance, or, when only balance plus in-play covers it, once the chips in
        // play are back; when neither covers it nothing is taken.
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
}
