/*
 * Runs one betting screen whose ten seats are single-character names from "0" to "9", plus any
 * longer-named seats, through a round driven by server responses. Init enters INITIATED.
 * UpdateInitResponse or UpdateResetResponse moves to COUNTDOWN and starts the StartCountdown
 * coroutine, which ticks gameTime down and switches to STOP_BETTING at five seconds. During
 * COUNTDOWN, bets are kept locally in seatBetDict, with chips moved from balance to inPlay, until
 * Bet sends them. STOP_BETTING returns unsent chips to the balance. UpdateLuckyResponse waits for
 * the timer to reach zero, starts the race, and SpinComplete shows the result.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// Implements GameCentre, so the server-response Update*Response methods and the Send*Request bet
/// methods form the screen's interface. Every local bet operation checks gameState first.
/// </summary>
public class GameTez : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Current phase. The bet methods act only in COUNTDOWN, and PlayMusic stays silent in
    /// INITIATED.
    /// </summary>
    GameState gameState;
    public GameObject bettingSection;
    public TrackController trackSection;
    public PrevSpinPanel prevSpinPanel;

    [Header("Horse Details")]
    public HorseData[] horselist;



    [Space]
    public Button_TZ[] betButton;


    [Header("Buttons")]
    public Button clearBtn;
    public Button repeatBtn;
    public Button doubleBtn;
    public Button betBtn;

    [Space]
    public Button infoBtn;

    [Space]
    [Header("Bet Chips")]
    public BetChipController_TZ betChipsController;

    [Space]
    [Header("Timer Components")]
    [Range(0f, 180f)]
    public float gameTime;
    public int gameTimeLimit;

    public string gameName;

    public string gameID;

    [Space]
    public Color normalTimeColor;
    public Color lastChanceTimeColor;
    public Color noBetTimeColor;

    [Space]
    public Timer_TZ timerTxt;

    public Image timerBG;

    [Space]
    public Text inplayTxt;
    public Text winTxt;
    public Text roomIDTxt;

    [Space]
    [Header("StatusMsg")]
    public Text statusMsgTxt;

    [Space]
    public ScoreCard_TZ scoreCard;

    [Space]
    public GameObject buttonBlocker;

    [Space]
    [Header("Info Components")]
    public Transform infoLayer;
    public Windialog_TZ winDialog;
    public InfoPanel infoPanel;


    /// <summary>
    /// Total of chips placed on seats but not yet sent with Bet. These chips have already been
    /// taken from balance, so balance plus inPlay is what the player holds during a round.
    /// </summary>
    int inPlay;
    public bool playerBonus;
    public bool bonusSpin;
    public int bonusValue;

    TotalWinAmount winTotal;
    /// <summary>
    /// Win amount stored by StartLuckyDraw and read in SHOWING_RESULT to decide whether the win
    /// message and sound play.
    /// </summary>
    int totalWinAmount;
    /// <summary>
    /// Lucky number as text, set just before the race starts. SHOWING_RESULT parses it as an index
    /// into horselist.
    /// </summary>
    string winNumer;
    /// <summary>
    /// Stake cap taken from the init response. It is applied only to seats whose name is one
    /// character long, and is checked against the seat's total stake.
    /// </summary>
    int singleBetLimit;

    public GameTez() { }

    /// <summary>
    /// Spin history keyed by position in the server's list. Every update clears it first and
    /// re-adds entries from index 0.
    /// </summary>
    Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

    /// <summary>
    /// Snapshot of seatBetDict taken when bets are sent or a round resets. Repeat places these
    /// stakes again, and the Repeat button is offered only while this dictionary is non-empty.
    /// </summary>
    public Dictionary<string, int> previousBetDict = new Dictionary<string, int>();

    /// <summary>
    /// Seat name to current local stake for this round. It is created fresh in INITIATED, so it is
    /// null until Init has run.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }


    [Space]
    internal static List<Button_TZ> betButtons = new List<Button_TZ>();

    /// <summary>
    /// Proxies the chip controller's selected value. Reading and writing it reads and writes
    /// betChipsController.curSelectedChip.
    /// </summary>
    public int curChip
    {
        get { return betChipsController.curSelectedChip; }
        set { betChipsController.curSelectedChip = value; }
    }

    public int gameTimeR { get; set; }

    public string gameNameR { get { return gameName; } }

    /// <summary>
    /// Looked up with GetComponent on every access, so an AudioManager_TZ must sit on the same
    /// GameObject.
    /// </summary>
    internal AudioManager_TZ audioManager { get { return GetComponent<AudioManager_TZ>(); } }

    [Space]
    readonly object lock_ = new object();

    /// <summary>
    /// Explicit GameCentre member that exposes the private inPlay field directly.
    /// </summary>
    int GameCentre.inplay
    {
        get
        {
            return inPlay;
        }
        set
        {
            inPlay = value;
        }
    }

    /// <summary>
    /// Reads and writes the shared GameController balance. A change here is not shown on screen
    /// until UpdateBalance is called.
    /// </summary>
    public int balance
    {
        get
        {
            return GameController.Instance.balance;
        }
        set
        {
            GameController.Instance.balance = value;
        }
    }

    /// <summary>
    /// Records the new state before running its setup, so any method called from a case, such as
    /// SendClearRequest in COUNTDOWN, already sees the new gameState. States with no case here,
    /// such as STOP_COUNTDOWN, are only recorded.
    /// </summary>
    void ChangeState(GameState gameS)
    {
        gameState = gameS;
        switch (gameS)
        {
            case GameState.INITIATED:
                seatBetDict = new Dictionary<string, int>();
                audioManager.Mute(false);
                audioManager.StopWheelSpin();
                DisablebetButton(false);
                trackSection.Reset();
                SwitchToTrack(false);
                infoPanel.EnablePanel(false);
                // The static betButtons list is shared by every instance of this screen, so it is
                // emptied on each init; InitButtonPanels below registers the seats again.
                betButtons.Clear();
                clearBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnClearBtnClick(); });
                doubleBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnDoubleBtnClick(); });
                repeatBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnRepeatBtnClick(); });
                infoBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnInfoBtnClick(); });
                betBtn.onClick.AddListener(() => { PlayMusic(Music.BUTTON); OnBetBtnClick(); });
                EnablePlayButton(ButtonType.INFO, false);
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.REPEAT, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
                InitButtonPanels();
                EnableBlocker(true);
                scoreCard.Reset();
                betChipsController.ResetChips();
                betChipsController.SelectChip(0);
                UpdateInPlayChips(0);
                UpdateWinChips(0);
                EnableWinLabel(false);
                winDialog.DisablePanel();
                prevSpinPanel.gameObject.SetActive(false);
                UpdateBalance(balance);
                UpdateStatusMsg(string.Empty);
                // Audio was unmuted at the top only so StopWheelSpin could run. It is muted again
                // here for the idle state, until the room's init answer starts the round.
                audioManager.Mute(true);

                break;
            case GameState.COUNTDOWN:
                SwitchToTrack(false);
                trackSection.Reset();
                prevSpinPanel.gameObject.SetActive(false);
                DisablebetButton(true);
                PlayMusic(Music.PLACE_BETS);
                // gameState is already COUNTDOWN at this point, so the clear request runs. It
                // returns any inPlay to the balance and empties seatBetDict.
                SendClearRequest();
                infoPanel.EnablePanel(false);
                ResetBetButtons();
                EnableBlocker(false);
                EnablePlayButton(ButtonType.INFO, true);
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                break;

            case GameState.STOP_BETTING:
                SwitchToTrack(true);
                DisablebetButton(false);
                // When betting stops with no time left (for example, joining at zero through the
                // init response), the previous-spin panel is shown instead of the track.
                if (gameTime <= 0)
                {
                    SwitchToTrack(false);
                    prevSpinPanel.gameObject.SetActive(true);
                }
                PlayMusic(Music.NO_MORE_BET);
                // Bets never sent with Bet go back to the balance.
                balance += inPlay;
                inPlay = 0;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                infoPanel.EnablePanel(false);
                EnableBlocker(true);
                DisableInputFields();
                EnablePlayButton(ButtonType.INFO, false);
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.REPEAT, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.BET, false);
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                break;

            case GameState.SPINNING:
                SwitchToTrack(true);

                break;

            // Reached through SpinComplete. It shows the stored history and win data, and the
            // winning horse is found by parsing winNumer as an index, so a lucky number "3"
            // selects horselist[3].
            case GameState.SHOWING_RESULT:
                EnableWinLabel(true);

                scoreCard.ShowSpinHistory(spinHistoryDict);

                string lucky = winNumer;


                if (totalWinAmount > 0)
                {
                    UpdateStatusMsg(Constants.YOU_WIN);
                    PlayMusic(Music.WIN);
                }

                winDialog.SetWinData(totalWinAmount, winTotal, horselist[int.Parse(lucky)]);
                UpdateBalance(balance);
                UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
                EnablePlayButton(ButtonType.INFO, true);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Locks the input on every registered seat button in the shared static list.
    /// </summary>
    internal void DisableInputFields()
    {
        foreach (var button in betButtons)
        {
            button.DisableInputField();
        }
    }

    /// <summary>
    /// The betting section and the track are shown alternately. True shows the track and hides the
    /// betting controls.
    /// </summary>
    void SwitchToTrack(bool enable)
    {
        bettingSection.SetActive(!enable);
        trackSection.gameObject.SetActive(enable);
    }

    void EnableBlocker(bool v)
    {
        buttonBlocker.SetActive(v);
    }

    /// <summary>
    /// Entry point for a new room. It unmutes the global audio, stores the game ID and resets the
    /// screen through INITIATED.
    /// </summary>
    public void Init(string gID)
    {
        AudioManager.Instance.Mute(false);
        gameID = gID;
        ChangeState(GameState.INITIATED);
    }

    void InitButtonPanels()
    {
        InitSingleButtons();

        // HORSE DETAILS
        InitHorses();
    }

    void InitSingleButtons()
    {
        for (int i = 0; i < betButton.Length; i++)
        {
            betButton[i].Reset();
            betButton[i].InitButton();
        }
    }

    /// <summary>
    /// Pairs track horse i with horselist[i]. horselist must therefore have at least as many
    /// entries as trackSection.horses.
    /// </summary>
    void InitHorses()
    {
        for (int i = 0; i < trackSection.horses.Length; i++)
        {
            trackSection.horses[i].horseData = horselist[i];
        }
    }

    /// <summary>
    /// Finds the seat by GameObject name. GameObject.Find returns only active objects, and returns
    /// null when none matches.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Error callback passed to the bet methods. MaxLimitReachedException shows the limit alert,
    /// and every other exception shows the not-enough-points alert.
    /// </summary>
    public void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.NOT_ENOUGH_POINTS_ADMIN);
        }
    }

    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            // Enabling Clear also calls SwitchRepeat(false), so the Clear button becomes visible
            // in place of Repeat.
            case ButtonType.CLEAR:
                clearBtn.interactable = enable;
                if (enable)
                {
                    SwitchRepeat(false);
                }
                break;

            // Repeat controls visibility as well as interactability. Enabling it hides Clear, and
            // disabling it shows Clear again.
            case ButtonType.REPEAT:
                SwitchRepeat(enable);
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

    void DisablebetButton(bool enable)
    {
        betChipsController.DisableChips(enable);
    }

    /// <summary>
    /// Keeps exactly one of the Clear and Repeat buttons active, so the last call to
    /// EnablePlayButton for either one decides which is visible.
    /// </summary>
    void SwitchRepeat(bool enable)
    {
        if (enable)
        {
            clearBtn.gameObject.SetActive(false);
            repeatBtn.gameObject.SetActive(true);
        }
        else
        {
            clearBtn.gameObject.SetActive(true);
            repeatBtn.gameObject.SetActive(false);
        }
    }

    void OnClearBtnClick()
    {
        DisableInputFields();
        SendClearRequest();
    }

    void OnDoubleBtnClick()
    {
        SendDoubleRequest(OnError);
    }

    void OnRepeatBtnClick()
    {
        SendRebetRequest(OnError);
    }

    /// <summary>
    /// Bets are sent first, then cleared with betClr true. The sent chips leave inPlay without
    /// being refunded to the balance.
    /// </summary>
    void OnBetBtnClick()
    {
        SendAllBetRequest();
        SendClearRequest(true);
    }

    void OnInfoBtnClick()
    {
        infoPanel.EnablePanel(true);
    }

    public void UpdateInPlayChips(int data)
    {
        inplayTxt.text = data.ToString();
    }

    void UpdateWinChips(int data)
    {
        winTxt.text = data.ToString();
    }

    void EnableWinLabel(bool enable)
    {
        winTxt.enabled = enable;
    }

    public void UpdateBalance(int data)
    {
        UIManager.Instance.UpdateBalance(data);
    }

    /// <summary>
    /// Inserts "TZ" at the midpoint of the room ID. "1234" becomes "12TZ34", and for an odd length
    /// the extra character goes to the suffix, so "12345" becomes "12TZ345". A single character
    /// gets the suffix appended, so "7" becomes "7TZ".
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int ab = roomid.Length / 2;
            var prefix = roomid.Substring(0, ab);
            var suffix = roomid.Substring(ab, roomid.Length - ab);
            roomid = prefix + "TZ" + suffix;
        }
        else
        {
            roomid = roomid + "TZ";
        }

        if (roomIDTxt)
        {
            roomIDTxt.text = roomid;
        }
    }

    public void UpdateStatusMsg(string msg)
    {
        statusMsgTxt.text = msg;
    }

    /// <summary>
    /// Polls every frame until StartCountdown has run gameTime down to zero, so the race never
    /// starts while the timer is still running. Then it sets the win label and starts the draw.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        if (hasWin)
        {
            UpdateWinChips(winAmount);
        }
        else
        {
            winTxt.text = string.Empty;
        }
        winNumer = lucky;
        StartLuckyDraw(lucky, winAmount, totalWin);
    }

    /// <summary>
    /// Stores the win data for SHOWING_RESULT before entering SPINNING and starting the race with
    /// the lucky number.
    /// </summary>
    void StartLuckyDraw(string winNum, int winAmount, TotalWinAmount totalW)
    {
        winTotal = totalW;
        totalWinAmount = winAmount;
        ChangeState(GameState.SPINNING);
        trackSection.StartRace(winNum);
    }

    internal void SpinComplete()
    {
        ChangeState(GameState.SHOWING_RESULT);
    }

    /// <summary>
    /// All sounds are suppressed while the screen is in INITIATED.
    /// </summary>
    public void PlayMusic(Music music)
    {
        if (gameState != GameState.INITIATED)
            audioManager.PlayMusic(music);
    }

    IEnumerator waitForGame;
    IEnumerator countdownTimerCo;

    /// <summary>
    /// Deducts an amount reported by the server. If the balance falls short but balance plus inPlay
    /// covers it, unsent bets are cleared first. For example, with balance 100, inPlay 50 and data
    /// 120 during COUNTDOWN, the clear refunds 50 to give 150, and the deduction leaves 30. If
    /// neither case holds, the balance is not changed.
    /// </summary>
    public void UpdateAdjustPointResponse(int data)
    {
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            SendClearRequest();
            GameController.Instance.balance -= data;
        }
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data.ToString() + " has been deducted from your balance.");
    }

    /// <summary>
    /// Credits a server transfer to the shared balance and shows the new total.
    /// </summary>
    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data.ToString() + " has been added to your balance.");
    }

    /// <summary>
    /// Sets up the round from the server's init answer. The history is rebuilt, the starting state
    /// is chosen from the remaining time, the room and spin IDs get "TZ" inserted at their
    /// midpoint, and the countdown coroutine starts. The coroutine is started after ChangeState, so
    /// its loop condition sees COUNTDOWN or STOP_BETTING on its first check.
    /// </summary>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL, bool powerSpinM, int powerSpinV,
        List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        singleBetLimit = singleBetL;
        gameTime = gTime;

        int index = 0;
        spinHistoryDict.Clear();
        foreach (SpinHistory i in spinHistory)
        {
            // Only the first history entry feeds the previous-spin panel. Its lucky number is
            // parsed as a horselist index.
            if (index == 0)
            {
                prevSpinPanel.UpdateMsg(horselist[int.Parse(i.luckyNo)]);
            }
            spinHistoryDict.Add(index, i);
            index++;
        }
        scoreCard.ShowSpinHistory(spinHistoryDict);

        audioManager.Mute(false);
        // With five seconds or less left, the client joins straight into STOP_BETTING.
        // StartCountdown keeps running in that state until the time reaches zero.
        if (gameTime <= 5)
        {
            ChangeState(GameState.STOP_BETTING);
        }
        else
        {
            ChangeState(GameState.COUNTDOWN);
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        // Same midpoint insertion as UpdateRoomID. A spin ID "abcde" gives n = 2 and is stored as
        // "abTZcde".
        int n = spinID.Length / 2;
        GameController.Instance.spinID = spinID.Substring(0, n) + "TZ" + spinID.Substring(n);

        UpdateTimer(gameTime, TimeFormat.SEC);
        UpdateInPlayChips(inplay);

        bonusSpin = powerSpinM;
        // A bonus multiplier applies only when power spin mode is on. Otherwise the value is
        // forced to 1.
        bonusValue = bonusSpin ? powerSpinV : 1;

        UpdateBalance(balance);
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Stores the new history and bonus values, then waits for the countdown to finish before the
    /// race starts. Any earlier wait coroutine is stopped, so only the latest result is played.
    /// </summary>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, int bal,
        string gID, bool powerSpinM, int powerSpinV)
    {
        bonusSpin = powerSpinM;
        bonusValue = powerSpinV;

        UpdateSpinHistory(spinHistory);

        if (waitForGame != null) { StopCoroutine(waitForGame); }
        waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
    }

    /// <summary>
    /// The server's balance and in-play values replace the displayed ones, and ClearGame wipes the
    /// history, seats and chips.
    /// </summary>
    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        ClearGame();
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        bonusSpin = powerMode;
        bonusValue = powerValue;

    }

    /// <summary>
    /// Starts a new round. The last round's stakes are kept for Repeat, the room and spin IDs are
    /// updated, the timer is reloaded and the state returns to COUNTDOWN. The countdown coroutine
    /// is created before the state change but only started after it.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
    {
        if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);

        countdownTimerCo = StartCountdown();

        UpdateBalance(balance);
        // inPlay is zeroed before ChangeState(COUNTDOWN). The clear request made inside COUNTDOWN
        // therefore refunds nothing.
        inPlay = 0;

        // seatBetDict still holds the stakes of the round just ended. Copying it here lets Repeat
        // place them again.
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            previousBetDict.Clear();
            foreach (var data in seatBetDict)
            {
                previousBetDict.Add(data.Key, data.Value);
            }
        }
        ResetBetButtons();
        UpdateRoomID(roomID);
        int n = spinID.Length / 2;
        GameController.Instance.spinID = spinID.Substring(0, n) + "TZ" + spinID.Substring(n);

        gameTime = gTime;
        UpdateTimer(gameTime, TimeFormat.SEC);
        GameController.Instance.lagProcessed = false;
        ChangeState(GameState.COUNTDOWN);
        seatBetDict.Clear();
        UpdateInPlayChips(inPlay);

        // Started only once the state is COUNTDOWN and gameTime has been reloaded; otherwise the
        // coroutine's loop would exit at once.
        this.StopCoroutine(countdownTimerCo);
        this.StartCoroutine(countdownTimerCo);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// A ticket ID of "0" means the server did not save the ticket. Otherwise the ticket ID is
    /// shown and, when printing is on, a bet-saved slip is printed.
    /// </summary>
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
                UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED, 0);
            }
        }
        string theDate = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");
        UpdateBalance(balance);
    }

    /// <summary>
    /// A ticket ID of "0" means the claim was rejected. On success the server balance replaces the
    /// local one, and every history entry with that ticket ID is printed when claim printing is on.
    /// The history view is refreshed whenever it is open.
    /// </summary>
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
                foreach (var data in GameController.Instance.gameHistory)
                {
                    if (data.ticketId.ToString() == ticketID)
                    {
                        UIManager.Instance.printjob.CreateData(data,
                            PrinterJob.PrintType.CLAIM, 0);
                    }
                }
            }
        }
        if (UIManager.Instance.infoPanel.activeSelf)
        {
            UIManager.Instance.OnHistoryPressed();
        }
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

    /// <summary>
    /// A tid of "0" means the cancel failed. On success the server balance is applied, the open
    /// history view is refreshed, and cancel slips are printed for matching entries. The multi-bet
    /// record is removed in either case.
    /// </summary>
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
            if (UIManager.Instance.infoPanel.activeSelf)
            {
                UIManager.Instance.OnHistoryPressed();
            }

            if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
            {
                foreach (var data in GameController.Instance.gameHistory)
                {
                    if (data.ticketId.ToString() == tid)
                    {
                        UIManager.Instance.printjob.CreateData(data,
                            PrinterJob.PrintType.CANCEL, 0);
                    }
                }
            }

        }

        Debug.Log(balance);
        Debug.Log(tid + " delete ticket");

        // Only the last multi-bet entry whose ticketID matches is removed.
        MultiBet temp = null;
        foreach (MultiBet i in GameController.Instance.multiBetHistory)
        {
            if (i.ticketID == tid)
            {
                temp = i;
            }
        }
        GameController.Instance.multiBetHistory.Remove(temp);
    }

    /// <summary>
    /// Each returned seat's stake replaces the local one. The Remove-then-Add pair overwrites an
    /// existing key or creates a new one.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            for (int i = 0; i < seatsChipsArr.Count; i++)
            {
                SFSObject obj = (SFSObject)seatsChipsArr.GetSFSObject(i);
                string seatNo = obj.GetText("seat");
                int currentBet = obj.GetInt("bet");

                UpdateChipsOnSeat(seatNo, currentBet);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, currentBet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            for (int i = 0; i < bets.Count; i++)
            {
                SFSObject obj = (SFSObject)bets.GetSFSObject(i);
                int currentBet = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");

                UpdateChipsOnSeat(seatNo, currentBet);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, currentBet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Applies the server's undo result per seat. A seat that reaches zero is dropped from
    /// seatBetDict instead of being kept at 0, so the count test below reflects only seats that
    /// still hold chips.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            for (int i = 0; i < undobets.Count; i++)
            {
                SFSObject obj = (SFSObject)undobets.GetSFSObject(i);
                int currentBet = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");

                UpdateChipsOnSeat(seatNo, currentBet);
                seatBetDict.Remove(seatNo);
                if (currentBet > 0)
                {
                    seatBetDict.Add(seatNo, currentBet);
                }
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        // With no seats left holding bets, Clear, Double and Bet are disabled.
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Server-chosen random stakes replace the local stake on each listed seat.
    /// </summary>
    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        if (randomBets != null && randomBets.Count > 0)
        {
            for (int i = 0; i < randomBets.Count; i++)
            {
                SFSObject obj = (SFSObject)randomBets.GetSFSObject(i);
                int currentBet = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");

                UpdateChipsOnSeat(seatNo, currentBet);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, currentBet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// A server answer of zero in play means nothing was accepted, so local bets are cleared and
    /// their chips refunded.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        if (betInplay > 0)
        {
        }
        else
        {
            SendClearRequest();
        }
    }

    public void UpdateBetNotSavedResponse()
    {
    }

    /// <summary>
    /// The server's stop signal only covers the controls. The state change itself still comes from
    /// StartCountdown.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        EnableBlocker(true);
    }

    /// <summary>
    /// The bets were rejected, so local stakes are cleared and refunded, and the server balance is
    /// shown.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        SendClearRequest();
        UpdateBalance(bal);
    }

    /// <summary>
    /// Ticks once per second while time remains and the state is COUNTDOWN or STOP_BETTING. For
    /// example, at gameTime 6 the next tick gives 5 and stops betting, and later ticks reach 0 and
    /// set STOP_COUNTDOWN, which ends the loop.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1);
            UpdateGameTimer(1, false);

            // Betting stops exactly when the timer reads 5. The equality check makes this fire
            // once, not on every later tick.
            if (gameTime <= 5 && gameTime == 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }

            if (gameTime <= 0)
            {
                ChangeState(GameState.STOP_COUNTDOWN);
            }
        }
    }

    /// <summary>
    /// Subtracts the given seconds under lock_ and clamps at zero, so gameTime 0.5 minus 1 gives 0.
    /// The hide flag skips the label update.
    /// </summary>
    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            gameTime -= seconds;

            if (gameTime < 0)
                gameTime = 0;

            if (!hide)
            {
                UpdateTimer(gameTime, TimeFormat.SEC);
            }
        }
    }

    /// <summary>
    /// Shows the time and sets the timer background fill to secs/90, so 45 seconds fills half of
    /// it.
    /// </summary>
    void UpdateTimer(float secs, TimeFormat timeFormat)
    {
        switch (timeFormat)
        {
            case TimeFormat.MIN_SEC:
                // MIN_SEC splits whole minutes from the rest. For example, 125 seconds shows
                // "02:05".
                float minutes = Mathf.Floor(secs / 60);
                float seconds = secs - minutes * 60;

                timerTxt.UpdateTimer(minutes.ToString("00") + ":" + seconds.ToString("00"), false);
                break;

            case TimeFormat.SEC:
                timerTxt.UpdateTimer(secs.ToString("00"), false);
                break;

            default:
                break;
        }
        timerBG.fillAmount = 1 - (1f - (secs / 90f));
    }

    /// <summary>
    /// Sends every local seat stake as one "PRINTER_BET" extension request with cmd "bet". A
    /// non-empty set is first copied into previousBetDict and Repeat is offered.
    /// </summary>
    public void SendAllBetRequest()
    {
        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            previousBetDict.Clear();
            foreach (var data in seatBetDict)
            {
                previousBetDict.Add(data.Key, data.Value);
            }
        }

        // Each row carries the seat name as text and its stake as an int. Seats appear in the
        // dictionary's enumeration order.
        ISFSArray dataObj = new SFSArray();
        foreach (var data in seatBetDict)
        {
            ISFSObject dataRow = new SFSObject();
            dataRow.PutText("seat", data.Key);
            dataRow.PutInt("bet", data.Value);
            dataObj.AddSFSObject(dataRow);
        }
        ISFSObject obj = new SFSObject();
        obj.PutSFSArray("bets", dataObj);
        obj.PutUtfString("cmd", "bet");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", obj);
    }

    /// <summary>
    /// Hides the win label and shows the given total on the seat's Button_TZ. A seat GameObject
    /// with that exact name must be active, because GameObject.Find is used twice here.
    /// </summary>
    void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);

        if (GameObject.Find(seatNo).GetComponent<Button_TZ>())
        {
            Button_TZ buttonSeat = GameObject.Find(seatNo).GetComponent<Button_TZ>();
            buttonSeat.ValueUpdates(chip, false);
        }
    }

    /// <summary>
    /// Adds the selected chip to a seat. For example, a chip of 10 on seat "3" already holding 20
    /// leaves the seat at 30, and moves 10 from balance to inPlay. Any validation failure goes to
    /// onError with nothing changed.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currentBet = betChipsController.curSelectedChip;

                // Throws before any state changes, so a rejected chip leaves balance, inPlay and
                // the seat untouched.
                ValidateSingleBet(currentBet, seat);

                inPlay += currentBet;
                balance -= currentBet;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                int currBet = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    currBet = seatBetDict[seat];
                }
                currBet += currentBet;
                seatBetDict[seat] = currBet;

                UpdateChipsOnSeat(seat, currBet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets a seat to an absolute stake rather than adding a chip. The old stake is refunded and
    /// the new one charged, so changing a seat from 20 to 50 costs a net 30.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                // Only the change from the seat's old stake is checked against the balance; the
                // limit applies to the new amount alone.
                ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);

                // Refunding the old stake first keeps inPlay equal to the sum of seatBetDict after
                // the new stake is charged.
                if (seatBetDict.ContainsKey(seat))
                {
                    inPlay -= seatBetDict[seat];
                    balance += seatBetDict[seat];
                }

                inPlay += currentBet;
                balance -= currentBet;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                seatBetDict[seat] = currentBet;

                UpdateChipsOnSeat(seat, currentBet);

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Replaces the previous random bets with those in betArray. Each seat over the single-seat
    /// limit is skipped, and the limit message is shown afterwards. This method only adjusts local
    /// stakes and totals.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets,
        List<string> prevBetSeatList)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            // The previous random seats are wiped only when new bets arrived. With an empty array,
            // nothing is cleared or refunded.
            if (betArray.Count > 0)
            {
                foreach (var item in prevBetSeatList)
                {
                    seatBetDict.Remove(item);
                    UpdateChipsOnSeat(item, 0);
                }
            }

            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");

            // Stakes from the last random bet are refunded before the new ones are charged, when
            // they were cleared above. Seats over the limit are skipped and not charged.
            if (betArray.Count > 0)
            {
                balance += prevRandBets;
                inPlay -= prevRandBets;
            }
            int currBet = 0;
            bool maxLimitReached = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject i in betArray)
                {
                    bool maxLimitReachedSingle = false;
                    int bet = i.GetInt("bet");
                    string seat = i.GetText("seat");

                    // Only one-character seat names are capped. With a limit of 500, a bet of 600
                    // on seat "4" is skipped and not charged.
                    int l = seat.Length;
                    if (l == 1)
                    {
                        if (bet > singleBetLimit)
                        {
                            maxLimitReachedSingle = true;
                        }
                    }

                    if (!maxLimitReachedSingle)
                    {
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        currBet += bet;
                    }
                    else
                    {
                        maxLimitReached = maxLimitReachedSingle;
                    }
                }
            }


            // Only the stakes actually placed are charged. currBet excludes the skipped seats.
            balance -= currBet;
            inPlay += currBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Doubles seat stakes in dictionary order for as long as the running total of the original
    /// stakes fits the balance. Each doubled seat is charged its original stake. For example, with
    /// balance 50 and stakes 20, 20 and 20, the running totals are 20, 40 and 60, so two seats
    /// double and 40 is charged.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateDoubleBet();

                // The stakes are non-negative, so the running total only grows and the seats
                // chosen form a prefix of the enumeration.
                int chipsRequired = 0;
                List<string> removalList = new List<string>();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    chipsRequired += entry.Value;
                    if (chipsRequired <= balance)
                    {
                        removalList.Add(entry.Key);
                    }
                }
                Debug.Log("chipsRequired after: " + chipsRequired);

                int currBet = 0;
                bool maxLimitReached = false;
                // The loop walks removalList rather than seatBetDict, so writing doubled values
                // into seatBetDict does not disturb an enumeration.
                foreach (string i in removalList)
                {
                    bool maxLimitReachedSingle = false;
                    int currentBet = 0;
                    if (seatBetDict.ContainsKey(i))
                    {
                        currentBet = seatBetDict[i];
                    }
                    // One-character seats whose doubled stake would pass singleBetLimit keep their
                    // old stake and raise the limit message.
                    int pendingBet = currentBet * 2;


                    int l = i.Length;
                    if (l == 1)
                    {
                        if (pendingBet > singleBetLimit)
                        {
                            maxLimitReachedSingle = true;
                        }
                    }

                    if (!maxLimitReachedSingle)
                    {
                        UpdateChipsOnSeat(i, pendingBet);
                        seatBetDict[i] = pendingBet;
                        currBet += currentBet;
                    }
                    else
                    {
                        maxLimitReached = maxLimitReachedSingle;
                    }
                }
                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                // The running total includes seats that were not doubled, so this message appears
                // whenever some seat was left out for lack of balance.
                if (chipsRequired > balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }

                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                balance -= currBet;
                inPlay += currBet;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Replaces the current stakes with the previous round's snapshot. For example, with balance
    /// 30, current stakes of 40 and a previous total of 60, the refund brings the balance to 70 and
    /// the rebet leaves 10. Repeat is then disabled until the next snapshot.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();

                int total_chips_required = 0;
                int prev_total_chips = 0;

                List<string> removalList = new List<string>();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    total_chips_required += entry.Value;
                    removalList.Add(entry.Key);
                }

                // Every current stake is refunded before the previous round's bets are placed. The
                // balance check in ValidateRebet counts this refund.
                foreach (string i in removalList)
                {
                    seatBetDict[i] = 0;
                    UpdateChipsOnSeat(i, 0);
                }

                balance += total_chips_required;
                inPlay -= total_chips_required;

                seatBetDict.Clear();
                // seatBetDict was just cleared, so after this loop it equals previousBetDict.
                foreach (KeyValuePair<string, int> entry in previousBetDict)
                {
                    int chips = entry.Value;
                    string seatNO = entry.Key;
                    UpdateChipsOnSeat(seatNO, chips);
                    seatBetDict[seatNO] = chips;
                    prev_total_chips += chips;
                }

                balance -= prev_total_chips;
                inPlay += prev_total_chips;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Places the selected chip on all five even seats "0", "2", "4", "6" and "8", or all five odd
    /// seats "1" to "9". Each seat's stake grows by one chip, and five chips are charged in total.
    /// A chip of 10 on evens costs 50. Other button types place nothing.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, ButtonType bType, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int currBet = 0;
                int curSelectedChip = betChipsController.curSelectedChip;

                string finalString = null;
                // Validation covers all five seats before any of them changes, so the array bet is
                // placed in full or not at all.
                ValidateOEBet(bType);
                for (int i = 0; i < 10; i++)
                {

                    finalString = null;
                    switch (bType)
                    {
                        //0,2,4,6,8
                        case ButtonType.EVENS:
                            if (i % 2 == 0)
                            {
                                finalString = i.ToString();
                                curSelectedChip = betChipsController.curSelectedChip;
                                if (seatBetDict.ContainsKey(finalString))
                                {
                                    curSelectedChip += seatBetDict[finalString];
                                }
                                UpdateChipsOnSeat(finalString, curSelectedChip);
                                seatBetDict[finalString] = curSelectedChip;

                                // Only the new chip counts toward the charge, not the seat's
                                // running total.
                                currBet += betChipsController.curSelectedChip;
                            }
                            break;

                        case ButtonType.ODDS:
                            if (i % 2 != 0)
                            {
                                finalString = i.ToString();
                                curSelectedChip = betChipsController.curSelectedChip;

                                if (seatBetDict.ContainsKey(finalString))
                                {
                                    curSelectedChip += seatBetDict[finalString];
                                }

                                UpdateChipsOnSeat(finalString, curSelectedChip);
                                seatBetDict[finalString] = curSelectedChip;

                                currBet += betChipsController.curSelectedChip;
                            }
                            break;

                        default:
                            break;
                    }
                }

                balance -= currBet;
                inPlay += currBet;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when the bet exceeds the balance. It throws
    /// MaxLimitReachedException when a one-character seat's existing stake plus this bet passes
    /// singleBetLimit. With a limit of 500, a stake of 450 and a bet of 100, the seat total is 550,
    /// so the bet is rejected.
    /// </summary>
    private void ValidateSingleBet(int bet, string seat)
    {
        int currentBet = bet;
        // Only the new amount is compared with the balance. The seat's existing stake is already
        // held in inPlay.
        if (currentBet > balance)
        {
            throw new NotEnoughCoinsException();
        }
            // The existing stake is added after the balance check, so it affects only the limit
            // test.
            if (seatBetDict.ContainsKey(seat))
            {
                currentBet += seatBetDict[seat];
            }

        int l = seat.Length;
        if (l == 1)
        {
            if (currentBet > singleBetLimit)
            {
                throw new MaxLimitReachedException();
            }
        }
    }

    /// <summary>
    /// Uses the same prefix rule as SendDoubleRequest. It throws when no seat can be doubled, which
    /// includes having no bets at all and a first stake larger than the balance.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;
        List<string> removalList = new List<string>();
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsRequired += entry.Value;
            if (chipsRequired <= balance)
            {
                removalList.Add(entry.Key);
            }
        }

        if (removalList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// The previous total must fit within the balance plus the current stakes that Repeat refunds.
    /// Otherwise NotEnoughCoinsException is thrown.
    /// </summary>
    public void ValidateRebet()
    {
        int chipsRequired = 0;
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsRequired += entry.Value;
        }

        int currentBet = 0;
        foreach (KeyValuePair<string, int> entry in previousBetDict)
        {
            currentBet += entry.Value;
        }

        if (currentBet > balance + chipsRequired)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Checks the balance against five chips, one for each seat in the odd or even group, and then
    /// checks every seat in the group against the single-seat limit. The first failure is rethrown
    /// to the caller.
    /// </summary>
    private void ValidateOEBet(ButtonType bType)
    {
        // Five chips must fit together; with balance 40 and a chip of 10, the check fails because
        // 50 exceeds 40.
        if (((betChipsController.curSelectedChip) * 5) > balance)
        {
            throw new NotEnoughCoinsException();
        }

        List<string> appendToString = new List<string>();

        appendToString.Clear();

        for (int i = 0; i < 10; i++)
        {
            string finalString = null;

            switch (bType)
            {
                //0,2,4,6,8
                case ButtonType.EVENS:
                    if (i % 2 == 0)
                    {
                        finalString = i.ToString();
                        appendToString.Add(finalString);
                    }
                    break;

                //1,3,5,7,9
                case ButtonType.ODDS:
                    if (i % 2 != 0)
                    {
                        finalString = i.ToString();
                        appendToString.Add(finalString);
                    }
                    break;

                default:
                    break;
            }
        }

        foreach (string item in appendToString)
        {
            int curSelectedChip = betChipsController.curSelectedChip;
            try
            {
                ValidateSingleBet(curSelectedChip, item);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Empties all local seat stakes during COUNTDOWN. With betClr false, inPlay returns to the
    /// balance. With betClr true (after Bet), the chips were sent, so inPlay is dropped and only
    /// the shared balance is redisplayed.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betClr)
            {
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(GameController.Instance.balance);
            }
            else
            {
                // Refunds the unsent stakes, so a balance of 70 with inPlay 30 becomes 100.
                balance += inPlay;
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(balance);
            }
            seatBetDict.Clear();

            foreach (Button_TZ i in betButtons)
            {
                i.Clear();
            }

            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
            // Called last, so the Repeat-versus-Clear visibility depends on whether a previous
            // snapshot exists.
            EnablePlayButton(ButtonType.REPEAT, previousBetDict.Count > 0 ? true : false);
        }
    }

    /// <summary>
    /// Refunds lastBet and, when it is positive, takes it off the seat's stake and shows the new
    /// net on the seat. The seat must already be in seatBetDict when lastBet is positive.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat)
    {
        balance += lastBet;
        inPlay -= lastBet;
        UpdateBalance(balance);
        UpdateInPlayChips(inPlay);
        if (lastBet > 0)
        {
            int bet = seatBetDict[seat];
            bet -= lastBet;
            seatBetDict[seat] = bet;
            OnUndo(seat, bet);
        }
    }

    /// <summary>
    /// Finds the seat GameObject by name and passes the remaining net chips to its Button_TZ undo.
    /// </summary>
    void OnUndo(string seat, int netChips)
    {
        if (GameObject.Find(seat).GetComponent<Button_TZ>())
        {
            Button_TZ buttonSeat = GameObject.Find(seat).GetComponent<Button_TZ>();
            buttonSeat.OnUndo(netChips);
        }
    }

    /// <summary>
    /// Takes each listed amount off its seat and refunds the total. Every key must already be in
    /// seatBetDict; the indexer read throws KeyNotFoundException for any other seat. Seats that
    /// reach zero stay in the dictionary.
    /// </summary>
    public void SendUndoGroupBetRequest(Dictionary<string, int> betArray)
    {
        int currBet = 0;
        int bet;
        if (betArray != null && betArray.Count > 0)
        {
            foreach (KeyValuePair<string, int> entry in betArray)
            {
                int chips = entry.Value;
                string seatNO = entry.Key;

                currBet += chips;

                bet = seatBetDict[seatNO];
                bet -= chips;
                seatBetDict[seatNO] = bet;

                OnUndo(seatNO, bet);
            }
        }

        balance += currBet;
        inPlay -= currBet;
        UpdateBalance(balance);
        UpdateInPlayChips(inPlay);

        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
        }
    }

    /// <summary>
    /// Rebuilds the history dictionary from the server list, keyed 0, 1, 2 and so on in list order.
    /// </summary>
    private void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int index = 0;
        foreach (SpinHistory i in dt)
        {
            spinHistoryDict.Add(index, i);
            index++;
        }
    }

    /// <summary>
    /// Only records STOP_COUNTDOWN. Because the state is no longer COUNTDOWN or STOP_BETTING,
    /// StartCountdown's loop ends and the bet methods stop acting.
    /// </summary>
    public void StopGame()
    {
        gameState = GameState.STOP_COUNTDOWN;
    }

    public void GameHistoryItemClicked(string a)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(a);
    }

    /// <summary>
    /// Wipes the spin history, the local seat stakes, the seat displays and the chip selection,
    /// leaving the first chip selected. inPlay and the balance are left alone.
    /// </summary>
    public void ClearGame()
    {
        ClearSpinHistory();
        seatBetDict.Clear();
        ResetBetButtons();
        betChipsController.ResetChips();
        betChipsController.SelectChip(0);
    }

    public void ClearSpinHistory()
    {
        scoreCard.Reset();
        spinHistoryDict.Clear();
    }

    /// <summary>
    /// Clears every registered seat's display and sums the local stakes held by those seats. Clear,
    /// Double and Bet are disabled when that sum is zero, and Info is enabled either way.
    /// </summary>
    public void ResetBetButtons()
    {
        int balance_n_inplay = 0;
        foreach (Button_TZ i in betButtons)
        {
            i.Clear();
            if (seatBetDict.ContainsKey(i.seat))
            {
                balance_n_inplay += seatBetDict[i.seat];
            }
        }
        if (balance_n_inplay <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);
        }
        EnablePlayButton(ButtonType.INFO, true);
    }
}
