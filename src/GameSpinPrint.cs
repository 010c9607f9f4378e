using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// The spin-to-win table (STW1): single seats "0"-"9" filled by the random bet buttons with the
/// selected chip, sent all at once with the Bet button. The result is shown on the wheel
/// (WheelSTW), its frame (HighlightSTW), the Result text and the win dialog (WindialogSTW).
/// </summary>
public class GameSpinPrint : MonoBehaviour, GameCentre
{
    GameState gameState;
    int gameTime;
    [HideInInspector]
    public int curChip { get; set; }
    public int inPlay { get; set; }
    int GameCentre.inplay { get { return inPlay; } set { inPlay = value; } }

    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    public Dictionary<string, int> seatBetDict { get; set; }

    public WheelSTW wheel;
    public HighlightSTW highlight;
    public WindialogSTW winDialog;
    public GameObject infoPanel;

    public GameObject chipHighLight;
    public GameObject[] selectedChip;

    public Button clearBtn;
    public Button betBtn;
    public Button infoBtn;
    public Button[] randButtons;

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

    // Number of seats each random bet button fills, as GameSC's random buttons.
    int[] randomBetValues = new int[] { 4, 6, 8, 10 };

    public void Init(string gid)
    {
        AudioManager.Instance.Mute(false);
        seatBetDict = new Dictionary<string, int>();
        infoPanel.SetActive(false);

        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); SendClearRequest(); });
        betBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); BetBtnPressed(); });
        infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); infoPanel.GetComponent<InfoPanel>().OnInfoPressed(); });
        for (int i = 0; i < randButtons.Length && i < randomBetValues.Length; i++)
        {
            int randomChip = randomBetValues[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => RandBet(1, randomChip, randButton));
        }

        EnablePlayButton(ButtonType.REMOVE, false);
        EnablePlayButton(ButtonType.BET, false);
        EnablePlayButton(ButtonType.INFO, false);

        // The first chip is selected, as HoverButton.SelectChip would select it.
        HoverButton chip = selectedChip[0].GetComponent<HoverButton>();
        chip.selected = true;
        curChip = chip.chips;
        chipHighLight.SetActive(true);
        chipHighLight.transform.position = selectedChip[0].transform.position;

        winDialog.EnableDialog(false);
        highlight.Reset();
        winTxt.text = string.Empty;
        UpdateInPlayChips(0);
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

    int BetLimit(string seat)
    {
        GameController gc = GameController.Instance;
        return seat.Length == 1 ? gc.singleBetLimit : seat.Length == 2 ? gc.doubleBetLimit : gc.tripleBetLimit;
    }

    void EnableBetButtons(bool enable)
    {
        EnablePlayButton(ButtonType.REMOVE, enable);
        EnablePlayButton(ButtonType.BET, enable);
    }

    /// <summary>
    /// Sends the bets with PRINTER_BET as {seat, bet}, then drops them from the table without
    /// refunding: the chips now belong to the ticket that bet_saved reports.
    /// </summary>
    public void BetBtnPressed()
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

        SendClearRequest(true);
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

    public void Clear()
    {
        seatBetDict.Clear();
        EnableBetButtons(false);
    }

    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.REMOVE:
            case ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;
            case ButtonType.BET:
                betBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
        }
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
    /// Puts the game's marker "SW" in the middle of an id: "123456" becomes "123SW456".
    /// </summary>
    static string WithMarker(string id)
    {
        int half = id.Length / 2;
        return id.Substring(0, half) + "SW" + id.Substring(half);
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
                Clear();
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
    }

    public void DisableUI(bool notification = true)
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
        EnableBetButtons(false);
        EnablePlayButton(ButtonType.INFO, false);
    }

    public void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        gameTime = gTime;

        // The wheel shows the latest result until the next spin.
        if (spinHistory.Count > 0)
        {
            Result.text = spinHistory[0].luckyNo;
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
        wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        this.nextSpin.text = nextSpin;

        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }
        StartRound();
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        if (waitForGame != null)
        {
            StopCoroutine(waitForGame);
        }
        waitForGame = WaitForGameOver(luckyNumber, hasWin ? winAmount : 0, totalWinValue);
        StartCoroutine(waitForGame);
    }

    IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin)
    {
        // The spin starts when the local countdown ends, even if the result came earlier.
        while (gameTime > 0)
        {
            yield return null;
        }
        StartWheelRotation(lucky, winAmount, totalWin);
    }

    public void StartWheelRotation(string luckyNo, int winAmount, TotalWinAmount totalWin)
    {
        gameState = GameState.SPINNING;
        wheel.CancelTweens();
        highlight.Reset();
        ResetResult();
        Result.text = string.Empty;
        winTxt.text = string.Empty;
        AudioManager.Instance.wheelSpinSound.Play();
        wheel.StartCenterWheelRotation("2xAnim");
        StartCoroutine(ShowResult(luckyNo, winAmount, totalWin));
    }

    /// <summary>
    /// Five seconds after the spin starts the number and the frame show, with the power badge in
    /// power mode, the win message, dialog and coins; the frame stops four seconds later.
    /// </summary>
    IEnumerator ShowResult(string luckyNo, int winAmount, TotalWinAmount totalWin)
    {
        yield return new WaitForSeconds(5f);

        AudioManager.Instance.wheelSpinSound.Stop();
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        wheel.StopCenterWheelRotation("2xAnim");
        Result.text = luckyNo;
        highlight.HighLightBG.SetActive(true);
        highlight.PlayHighlightAnim();
        if (powerSpinMode)
        {
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }
        wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);

        if (winAmount > 0)
        {
            winTxt.text = winAmount.ToString();
            UpdateStatusMsg(Constants.YOU_WIN);
            AudioManager.Instance.PlayEffects(Effects.WIN);
            winDialog.SetWinData(winAmount.ToString(), totalWin.singleWin.ToString(), totalWin.doubleWin.ToString(), totalWin.tripleWin.ToString());
            winDialog.EnableDialog(true);
            Invoke("CloseWinDialog", 7f);
            if (winAmount >= 900)
            {
                wheel.ThrowCoins();
            }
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

        yield return new WaitForSeconds(4f);
        highlight.StopHighlightAnim();
    }

    public void CloseWinDialog()
    {
        winDialog.EnableDialog(false);
    }

    void ResetResult()
    {
        LeanTween.cancel(Result.gameObject);
        Result.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
    {
        gameTime = gTime;
        powerSpinMode = powerM;
        powerSpinValue = powerV;
        GameController.Instance.spinID = WithMarker(spinID);
        GameController.Instance.lagProcessed = false;

        CloseWinDialog();
        highlight.Reset();
        highlight.StopHighlightAnim();
        ResetResult();
        wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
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
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        }
        else
        {
            UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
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
            UpdateStatusMsg(Constants.TICKET_SAVED);
        }
        else
        {
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            SendClearRequest();
        }
    }

    public void UpdateBetNotSavedResponse()
    {
        UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        SendClearRequest();
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        powerSpinMode = powerMode;
        powerSpinValue = powerValue;
    }

    // Answers that no request of this game asks for: each sets the seats, balance and in-play it
    // carries.
    void UpdateBets(ISFSArray bets, int bal, int betInplay)
    {
        if (bets != null)
        {
            foreach (SFSObject obj in bets)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");
                seatBetDict.Remove(seat);
                if (bet > 0) seatBetDict.Add(seat, bet);
            }
        }
        inPlay = betInplay;
        UpdateBalance(bal);
        UpdateInPlayChips(inPlay);
        EnableBetButtons(seatBetDict.Count > 0);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        seatBetDict[dt.GetText("seatno")] = dt.GetInt("bet");
        UpdateBets(null, bal, betInplay);
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                string key = obj.GetKeys()[0];
                seatBetDict[key] = obj.GetInt(key);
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
        seatBetDict.Remove(seatNo);
        if (lastBet > 0) seatBetDict.Add(seatNo, lastBet);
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
