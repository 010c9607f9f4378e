/*
 * Runs one betting table as a MonoBehaviour. It takes server responses (init, reset, lucky number,
 * ticket saved, claimed or deleted), moves through game states with ChangeState, counts down the
 * betting window, and turns taps on seat, row and column buttons into chip stakes kept in
 * seatBetDict. Balance lives on GameController.Instance and is debited as chips go on the table,
 * with inPlay holding the staked total; clear, repeat, double and random bets rebuild seatBetDict
 * and credit or debit only the difference. SendAllBetRequest packs the stakes into an SFSObject
 * for the server, and the result phase waits until the countdown reaches zero before the wheel
 * spins. Init must run first, because it creates the stake dictionaries the other methods read.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using Sfs2X.Entities.Data;
using SC1;

namespace SC1
{
    /// <summary>
    /// Unity adds an AudioManager_SC when this component is added, so the audioManager lookup below
    /// always finds one on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(AudioManager_SC))]
    public class GameSC : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Calls GetComponent on every access instead of caching the result, so it always returns
        /// whichever AudioManager_SC is currently attached.
        /// </summary>
        internal AudioManager_SC audioManager { get { return GetComponent<AudioManager_SC>(); } }

        /// <summary>
        /// Written by ChangeState, and directly by UpdateResetResponse and StopGame. Bet, clear,
        /// double, repeat and random requests act only while it is COUNTDOWN. StartCountdown keeps
        /// ticking only in COUNTDOWN or STOP_BETTING, and PlayMusic stays silent while it is
        /// INITIATED.
        /// </summary>
        GameState gameState; //State of the game

        /// <summary>
        /// Init sets this to PRINT. It chooses between the NORMAL and PRINT branches in
        /// ChangeState, SendAllBetRequest, SendClearRequest and UpdateStopBettingResponse.
        /// </summary>
        private GameDeviceType deviceType; //Type of device

        /// <summary>
        /// Set to SESSION when a round opens and to SPINNING once a lucky number arrives.
        /// </summary>
        private GameSpinState gameSpinState;

        [Header("Wheel Components")]
        public WheelController_SC wheelController;

        [Header("Button Components")]
        public Button_SC[] betButton; //single Buttons

        /// <summary>
        /// Each group's ConnectButtons lists the seat names it stakes; SendAllBetRequest also reads
        /// it for group bets.
        /// </summary>
        public GroupBtn_SC[] rowButton; //row buttons

        public GroupBtn_SC[] columnButton; //column buttons

        [Space]
        public GameObject chipVPrefab; //Prefab to show chip value

        [Space]
        public Transform betBtnContainer; // stacking group

        [Space]
        //sprites used for button changes
        public Sprite normalSprite; //standard sprite.
        public Sprite betSprite; //sprite with chip.
        public Sprite winSprite; //sprite when bet win.
        public Sprite betGlowSprite; //sprite with glow.


        [Space]
        //for buttons
        [Header("Buttons")]
        public Button clearBtn;//clear single Buttons
        public Button repeatBtn;//repeat last Buttons
        public Button doubleBtn;//double selected Buttons
        public Button infoBtn; //To Show Help Screen
        /// <summary>
        /// Shown only on PRINT devices. A click sends the table's bets and then clears it without
        /// crediting the chips back.
        /// </summary>
        public Button betBtn;//To place bet

        [Space]
        public Sprite btnSprite; //Button Sprite

        [Space]
        [Header("Bet Chips")]
        public BetChipController_SC betChipsController;

        [Space]
        [Header("Timer Components")]
        //Values of countdown.
        [Range(0, 180)] //seconds
        public float gameTime; //game Time
        /// <summary>
        /// UpdateInitResponse sets this to 90. UpdateTimer divides by it for the timer fill, so
        /// with 30 seconds left the fill is 1 - 30/90, about 0.67.
        /// </summary>
        public int totalGameTime; //Total Game Time without round1 and round2
        public string gameName; //Game Name
        /// <summary>
        /// Set by Init from its argument.
        /// </summary>
        public string gameID;//Game ID

        [Space]
        //Color of countdown or gametimer component. 
        public Color normalTimeColor; //normal duscussion 
        public Color lastChanceTimeColor; // When last 15 sec.
        public Color noBetTimeColor; // When last 5 sec.

        [Space]
        public Text timerTxt; // Time Txt
        public Image timerBg; //Background sprite for txt

        [Space]
        public Text inplayTxt; // To show the inplay coin
        public Text winTxt; // To show the win coin/amount
        public Text winLabelTxt; // To show 'win' information
        public Text balanceTxt; // To show the balance coin/amount
        public Text roomIDTxt; // To show the room id/number


        [Space]
        [Header("StatusMsg")]
        public InstructionPanel_SC instructionPanel;

        [Space]
        public ScoreCard_SC scoreCard;

        [Space]
        public GameObject buttonBlocker; //Works as a wall blocks the bet buttons.

        [Space]
        [Header("Info Components")]
        public Transform infoLayer; // parent of DragPanel
        public Windialog_SC winDialog; // To show the win dialog box along with win amount details. 

        /// <summary>
        /// InitSec1BetSlots fills this with sixteen two-digit seat names, and random bets for
        /// section 1 draw from it. New entries are appended to whatever the list already holds.
        /// </summary>
        public List<string> section1Slots = new List<string>();

        /// <summary>
        /// UpdateDeleteResponse removes the entry whose ticketID matches a deleted ticket.
        /// </summary>
        public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();

        public InfoPanel infoPanel;
        /// <summary>
        /// UpdateRoomID inserts this text into the middle of the room id shown in roomIDTxt.
        /// </summary>
        public string gameIDMark; //Gmae ID default txt .
        [HideInInspector]
        public string nextSpin; //next spin

        /// <summary>
        /// For History
        /// </summary>
        [HideInInspector]
        public string nextSpinHis;
        /// <summary>
        /// For History
        /// </summary>
        [HideInInspector]
        public string ticketID;

        /// <summary>
        /// Hidden during initialisation and shown in SHOWING_RESULT when the round paid out.
        /// </summary>
        public GameObject balanceAnim;

        //Boolean value to determine power spin mode (true if on, false if off)
        public bool bonusSpin;
        //Value of power spin bonus
        public int bonusValue;
        /// <summary>
        /// StartLuckyDraw stores the win breakdown and amount before spinning, and SHOWING_RESULT
        /// reads them after the wheel stops. winNumer is the winning seat name set by
        /// WaitForGameOver.
        /// </summary>
        TotalWinAmount winTotal;
        int totalWinAmount;
        string winNumer;

        /// <summary>
        /// Set from the init response. Random and double bets compare a seat's stake against one of
        /// these, picked by the length of the seat name (1, 2 or 3 characters).
        /// </summary>
        int singleBetLimit, doubleBetLimit, tripleBetLimit; //coins limit values for betting

        public Text currentTime;
        public Text gameVersion;

        /// <summary>
        /// Paired by index with randomBetValues: button i bets on randomBetValues[i] seats.
        /// InitRandomBetButton reads the array at each button's index, so there can be at most four
        /// buttons.
        /// </summary>
        public UnityEngine.UI.Button[] randButton;
        int[] randomBetValues = new int[] { 4, 6, 8, 10 };

        [Header("Printer Components")]
        public GameObject drawTimePanel; //draw time panel.
        /// <summary>
        /// Filled with the next-spin text by the init and reset responses.
        /// </summary>
        public Text drawTime; //To show the month, day.
        [Space]
        public Sprite rulesPage; //rule page of game.

        //Store the seats where the bet is place
        public int gameTimeR { get; set; }
        public string gameNameR { get { return gameName; } }

        /// <summary>
        /// Seat name mapped to the chips staked on that seat this round. Every bet path writes
        /// here, and UpdateChipsOnSeat mirrors each change on the seat's button.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// When it has entries, SendAllBetRequest sends each one as a group bet; each key must name
        /// an active GroupBtn_SC, found with GameObject.Find.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }

        /// <summary>
        /// Snapshot of seatBetDict taken when PRINT bets are sent and on reset. Repeat restores it,
        /// and EnableBettingState enables Repeat only if it has entries.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// Chips taken out of balance and placed on the table but not yet cleared; clears move them
        /// back to balance in the cases SendClearRequest covers.
        /// </summary>
        public int inPlay { get; set; }
        //set chip which is currently selected
        [HideInInspector]
        public int curChip { get { return betChipsController.curSelectedChip; } set { betChipsController.curSelectedChip = value; } }

        /// <summary>
        /// Explicit GameCentre implementation that forwards to inPlay, so both names share one
        /// value.
        /// </summary>
        int GameCentre.inplay { get { return inPlay; } set { this.inPlay = value; } }

        /// <summary>
        /// Kept on the GameController singleton, so every read and write here goes through that
        /// shared value.
        /// </summary>
        public int balance { get { return GameController.Instance.balance; } set { GameController.Instance.balance = value; } }

        /// <summary>
        /// Handles kept so the lucky-number and reset responses can stop a running wait or
        /// countdown before starting a new one.
        /// </summary>
        private IEnumerator waitForGame, countdownTimerCo;
        [Space]
        private readonly object lock_ = new object();

        [Space]
        internal static List<Button_SC> betButtons = new List<Button_SC>();
        public static List<GroupBtn_SC> grpBetButtons = new List<GroupBtn_SC>();

        /// <summary>
        /// Keyed by position in the server's history list. On init, entry 0's lucky number sets the
        /// wheel's starting position.
        /// </summary>
        Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>(); //SpinHistory

        /// <summary>
        /// Refreshes the clock text every frame as day-month-year followed by 12-hour time with AM
        /// or PM.
        /// </summary>
        void Update()
        {
            currentTime.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Records the new state before the switch runs, so calls made inside it (PlayMusic,
        /// SendClearRequest) already see it. States without a case, such as STOP_COUNTDOWN, change
        /// only gameState.
        /// </summary>
        void ChangeState(GameState gameS)
        {
            gameState = gameS; //state changes according to the game proceeds.
            switch (gameS)
            {
                // Runs once per Init. It wires the five button listeners, disables every play
                // button until a round opens, and resets the wheel, panels, chips and counters.
                case GameState.INITIATED:
                    gameSpinState = GameSpinState.SESSION;
                    gameVersion.text = "V " + Application.version;
                    // The bet button appears only on PRINT devices; NORMAL devices send bets when
                    // betting stops, through UpdateStopBettingResponse.
                    switch (deviceType)
                    {
                        case GameDeviceType.NORMAL:
                            betBtn.gameObject.SetActive(false);
                            break;
                        case GameDeviceType.PRINT:
                            betBtn.gameObject.SetActive(true);
                            break;
                    }
                    drawTimePanel.SetActive(true);
                    audioManager.StopWheelSpin();
                    infoPanel.EnablePanel(false);

                    // Empties the static button lists before InitButtonPanels sets the buttons up
                    // again.
                    betButtons.Clear();
                    grpBetButtons.Clear();
                    balanceAnim.SetActive(false);

                    //Button Listeners.
                    clearBtn.onClick.AddListener(() => { OnClearBtnClick(); PlayMusic(Music.UNDO); });
                    doubleBtn.onClick.AddListener(() => { OnDoubleBtnClick(); PlayMusic(Music.CHIPS); });
                    repeatBtn.onClick.AddListener(() => { OnRepeatBtnClick(); PlayMusic(Music.CHIPS); });
                    infoBtn.onClick.AddListener(() => { OnInfoBtnClick(); PlayMusic(Music.CHIPS); });
                    betBtn.onClick.AddListener(() => { OnBetBtnClick(); PlayMusic(Music.CHIPS); });

                    // All five stay off until a round opens; the COUNTDOWN case and
                    // EnableBettingState turn Info and, when there is a previous bet, Repeat back
                    // on.
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.BET, false);
                    SwitchDouble(true); //double button sprite change

                    wheelController.Reset(); //Reset Wheel
                    InitButtonPanels(); //Initial Setup for Betting Panals
                    EnableBlocker(true);
                    InitSec1BetSlots();

                    // Wires the random-bet buttons to section 1, so each draws its seats from
                    // section1Slots.
                    InitRandomBetButton(randButton, randomBetValues, 1);

                    scoreCard.Reset(); //Reset spin history
                    betChipsController.ResetChips();// reset all the chips to false
                    // Selects the first chip so curChip has a value before any bet is placed.
                    betChipsController.SelectChip(0);
                    UpdateInPlayChips(0);
                    UpdateWinChips(0);
                    EnableWinLabel(false);
                    winDialog.DisablePanel();
                    // Shows the balance already held on GameController rather than a value from
                    // the server.
                    UpdateBalance(balance);
                    UpdateStatusMsg(string.Empty);

                    break;

                case GameState.COUNTDOWN:
                    infoPanel.EnablePanel(false);
                    EnablePlayButton(ButtonType.INFO, true);
                    break;

                // Entered when the countdown reaches 5 seconds, or when the init response arrives
                // with 5 seconds or fewer left.
                case GameState.STOP_BETTING:
                    switch (deviceType)
                    {
                        case GameDeviceType.PRINT:
                        case GameDeviceType.NORMAL:
                            // The chips still on the table, never sent with Bet, go back to the
                            // balance when betting closes.
                            balance = balance + inPlay;
                            seatBetDict.Clear();
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                            // Clear empties seatBetDict again and resets the seat and group
                            // buttons, so the table shows no chips after the refund.
                            Clear();
                            break;
                    }
                    // Plays only because gameState was already set to STOP_BETTING above;
                    // PlayMusic is silent only while INITIATED.
                    PlayMusic(Music.NO_MORE_BET);
                    infoPanel.EnablePanel(false); //set info panel off
                    EnableBlocker(true); //enable play blocker
                    // Passes true to every seat and group button's ClearPlay.
                    DisablePlay(true); // disable all the bet buttons
                    DisableInputFields();
                    SwitchSpritePlayWin(false);//set sprite false for win
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.CLEAR, false);//clear button false
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    break;

                case GameState.SPINNING:
                    // Stops the path lights blinking from the previous result before the wheel
                    // spins again.
                    wheelController.highlight.ResetResult();//stop the blinking path lights.
                    break;

                // Entered through SpinComplete once the wheel stops. It reads winNumer,
                // totalWinAmount and winTotal, which WaitForGameOver and StartLuckyDraw stored
                // earlier.
                case GameState.SHOWING_RESULT:
                    EnableWinLabel(true);//Enable win label txt.
                    scoreCard.ShowSpinHistory(spinHistoryDict); //spin history

                    // winNumer must name a direct child of betBtnContainer, and that child must
                    // have at least two children of its own; otherwise Find or GetChild fails
                    // here.
                    GameObject winObj = betBtnContainer.transform.Find(winNumer).gameObject;
                    winObj.transform.GetChild(1).GetComponent<BtnSpriteChange_SC>().PlayAnimation();

                    // Starts the winning number's blinking on the wheel and passes it the total
                    // won this round.
                    wheelController.highlight.ShowResult(2, totalWinAmount);//Show the result :- blinking of wiiner number  
                    if (totalWinAmount > 0)
                    {
                        UpdateStatusMsg(Constants_SC.YOU_WIN);
                        SwitchSpritePlayWin(true);
                        PlayMusic(Music.WIN);
                        balanceAnim.SetActive(true);
                        winDialog.SetWinData(totalWinAmount, winTotal); //set the winner data to win dialog panel.
                    }

                    // The coin shower plays at 900 or more: a win of 900 throws coins and a win of
                    // 899 does not.
                    if (totalWinAmount >= 900) //win amount condition for coin shower
                    {
                        wheelController.ThrowCoins();
                    }
                    UpdateBalance(balance);//Update Balance Coin
                    UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

                    // Auto-claim printing runs only when printing, auto-claim and claim printing
                    // are all turned on.
                    if (UIManager.Instance.Print && GameController.Instance.AutoClaim && UIManager.Instance.claimPrint)
                    {
                        GameController.Instance.loadHistory(PrinterJob.PrintType.AUTO_CLAIM);//print auto claim
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the sixteen section 1 seat names. Each "D2" format pads to two digits, giving
        /// 00-03, 10-13, 20-23 and 30-33: first digit 0 to 3, second digit 0 to 3.
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int i = 0; i < 4; i++)
                section1Slots.Add(i.ToString("D2"));

            for (int i = 10; i < 14; i++)
                section1Slots.Add(i.ToString("D2"));

            for (int i = 20; i < 24; i++)
                section1Slots.Add(i.ToString("D2"));

            for (int i = 30; i < 34; i++)
                section1Slots.Add(i.ToString("D2"));

        }

        /// <summary>
        /// Calls DisableInputField on each seat button in the static list.
        /// </summary>
        internal void DisableInputFields()
        {
            foreach (Button_SC betButton in betButtons)
                betButton.DisableInputField();
        }

        void EnableBlocker(bool v)
        {
            buttonBlocker.SetActive(v);
        }

        /// <summary>
        /// Called after ChangeState(COUNTDOWN) by the init and reset responses. The order matters:
        /// inPlay is set to 0 and seatBetDict emptied before SendClearRequest, so that call credits
        /// nothing back and only resets the buttons. SendClearRequest acts only in COUNTDOWN, which
        /// the callers set just before.
        /// </summary>
        private void EnableBettingState()
        {
            UpdateBalance(balance);
            UpdateStatusMsg(Constants_SC.PLACE_YOUR_CHIPS);
            audioManager.PlayMusic(Music.PLACE_BETS);
            

            // Repeat is offered only when a snapshot of an earlier round's stakes exists.
            if (previousBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                SwitchDouble(false);
            }
            EnablePlayButton(ButtonType.INFO, true);
            inPlay = 0;
            ResetBetButtons();
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            EnableBlocker(false);
            SendClearRequest();
            wheelController.ShowBonusOnReset();
            gameSpinState = GameSpinState.SESSION;
        }

        //Method to init the game constructor
        public void Init(string gID)
        {
            AudioManager.Instance.Mute(false);
            seatBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            deviceType = GameDeviceType.PRINT;
            gameID = gID;
            ChangeState(GameState.INITIATED);
        }

        void InitButtonPanels()
        {
            InitSingleButtons();
        }

        /// <summary>
        /// Gives every row, column and seat button a hidden chip-value object labelled "Play".
        /// Positions, sizes and text colours differ by kind: rows use white text, columns black.
        /// </summary>
        void InitSingleButtons()
        {
            //Row button panels
            foreach (GroupBtn_SC rowButton in rowButton)
            {
                

                GameObject obj = Instantiate(chipVPrefab, rowButton.transform);
                obj.transform.localPosition = new Vector3(-2.5f, 3);
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                // Each group button keeps its label object in valueChipG so it can show its own
                // stake later.
                rowButton.valueChipG = obj;
                obj.GetComponent<Image>().enabled = false;

                obj.transform.GetChild(0).GetComponent<Text>().text = "Play";
                obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                obj.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            }
            
            //Column button panels
            foreach (GroupBtn_SC columnButton in columnButton)
            {
                GameObject obj = Instantiate(chipVPrefab, columnButton.transform);
                columnButton.valueChipG = obj;
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                obj.transform.localPosition = new Vector3(25, -7.8f);
                obj.GetComponent<Image>().enabled = false;

                obj.transform.GetChild(0).GetComponent<Text>().text = "Play";
                obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                obj.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                obj.transform.GetChild(0).GetComponent<Text>().color = Color.black;
            }

            foreach (Button_SC btn in betButton)
            {
                GameObject obj = Instantiate(chipVPrefab, btn.transform);
                obj.transform.localPosition = new Vector3(-1f, -20);
                // Stored on the seat button so its stake can be shown through valueChipG.
                btn.valueChipG = obj;
                btn.DisableInputField();
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                obj.GetComponent<Image>().enabled = false;
                obj.transform.GetChild(0).GetComponent<Text>().text = "Play";

                // GetComponent on a Button_SC returns the first Button_SC on that GameObject,
                // which is btn itself when it holds only one.
                btn.GetComponent<Button_SC>().Reset();
                btn.GetComponent<Button_SC>().InitButton();
            }
        }

        /// <summary>
        /// Copies the chip count and the button into locals on each pass. Each lambda then captures
        /// its own pair instead of the shared loop variable, which would hold its final value by
        /// the time a click happens.
        /// </summary>
        void InitRandomBetButton(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                Button randButton = randButtons[i];

                randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip, randButton); });
            }
        }

        /// <summary>
        /// Maps GenRandomBet's result to feedback. FULL shows nothing extra. PARTIAL (only some
        /// drawn seats were affordable) and NONE show the not-enough-points status and the admin
        /// alert.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            Debug.Log("section: " + section + ", chip: " + randomChip);
            PlayMusic(Music.BUTTON);
            RandomBet r = GenRandomBet(section, randomChip, OnError);

            bool setRebet = false, isPartialRebet = false;
            switch (r)
            {
                case RandomBet.FULL:
                    setRebet = true;
                    break;
                case RandomBet.PARTIAL:
                    setRebet = true;
                    isPartialRebet = true;
                    break;
                case RandomBet.NONE:
                    setRebet = false;
                    break;
            }

            if (!setRebet || isPartialRebet)
            {
                UpdateStatusMsg(Constants_SC.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.NOT_ENOUGH_POINTS_ADMIN);
            }
        }

        /// <summary>
        /// Draws `chip` distinct seats from the section, costs each at curChip against the balance
        /// plus the stakes already on that section, and passes the affordable ones to
        /// SendRandomBetRequest. Only section 1 fills selectedSlots; any other section leaves it
        /// null, the first foreach in ValidateRandBet throws, and onError handles it.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int chipsRequired = 0;
            SFSArray betArray = new SFSArray();
            int prevBet = 0;
            // Captured before SendRandomBetRequest changes balance, for the comparison after the
            // try block.
            int freeBalance = balance;

            try
            {
                ValidateRandBet(section, chip);
                List<string> selectedSlots = null;
                List<string> seatList = new List<string>();
                int selectedSlotsCount = 0;

                if (section == 1)
                {
                    selectedSlotsCount = section1Slots.Count;
                    selectedSlots = new List<string>(section1Slots);
                }

                // The existing stakes on the section's seats will be replaced, so their total
                // counts as money available for the new draw.
                List<string> prevBetSeatList = new List<string>();
                foreach (string seat in selectedSlots)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet += seatBetDict[seat];
                        prevBetSeatList.Add(seat);
                    }
                }

                // Removing each pick keeps the seats distinct. With more picks than remaining
                // seats, Range(0, 0) returns 0 and indexing the empty list throws; the wired
                // buttons ask for 4 to 10 of the 16 seats.
                for (int i = 0; i < chip; i++)
                {
                    int selectRand = UnityEngine.Random.Range(0, selectedSlots.Count);
                    string seat = selectedSlots[selectRand];
                    seatList.Add(seat);

                    selectedSlots.Remove(seat);
                }

                // Running cost check: each seat costs curChip, and seats past the affordable
                // amount are left out while chipsRequired keeps growing. Example: balance 30, no
                // prior stake, curChip 10, four seats gives totals 10, 20, 30, 40, so three seats
                // are bet and chipsRequired ends at 40, which returns PARTIAL.
                foreach (string seat in seatList)
                {
                    chipsRequired += curChip;
                    if (chipsRequired <= balance + prevBet)
                    {
                        SFSObject pointBetObj = new SFSObject();
                        pointBetObj.PutText("seat", seat);
                        pointBetObj.PutInt("bet", curChip);
                        betArray.AddSFSObject(pointBetObj);
                    }
                }

                // prevBet is passed as both the refund amount and the last argument, and the tab
                // index is fixed at 1.
                SendRandomBetRequest(section, betArray, 1, prevBet, prevBetSeatList, chipsRequired, prevBet);
            }
            catch (Exception e)
            {
                onError(e);
            }

            // The balance from before the request is compared, as the request has charged the new
            // bets. When validation throws, betArray is empty and chipsRequired is still 0. With a
            // balance of 0 or more this returns FULL, so RandBet adds no second alert on top of
            // the one onError already showed.
            if (chipsRequired <= freeBalance + prevBet)
            {
                return RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            return RandomBet.NONE;
        }

        /// <summary>
        /// Searches the whole scene for group buttons on every call and has each recompute its
        /// total.
        /// </summary>
        public void UpdateTotalBalanceGroup()
        {
            GroupBtn_SC[] objArray = UnityEngine.Object.FindObjectsOfType<GroupBtn_SC>();
            foreach (GroupBtn_SC btn in objArray)
                btn.UpdateTotalAmount();
        }

        /// <summary>
        /// Returns the first active GameObject with that name, or null when there is none.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// A MaxLimitReachedException shows the max-limit text. Every other exception, including
        /// not-enough-coins and any unexpected error from a bet path, shows the
        /// not-enough-points-admin text.
        /// </summary>
        public void OnError(Exception e)
        {
            UIManager.Instance.alertDialog.SetActive(true);
            if (e is MaxLimitReachedException)
            {
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.NOT_ENOUGH_POINTS_ADMIN);
            }
        }

        /// <summary>
        /// Sets interactable for the named button. Clear, repeat, double and bet also get btnSprite
        /// when enabled; Info keeps its sprite.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    if (enable)
                    {
                        clearBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.REPEAT:
                    repeatBtn.interactable = enable;
                    if (enable)
                    {
                        repeatBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    if (enable)
                    {
                        doubleBtn.image.sprite = btnSprite;
                    }
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    betBtn.interactable = enable;
                    if (enable)
                    {
                        betBtn.image.sprite = btnSprite;
                    }
                    break;
            }
        }

        public void SwitchDouble(bool swi)
        {
        }

        /// <summary>
        /// Sends first, because SendClearRequest ends in Clear, which empties the seatBetDict that
        /// SendAllBetRequest reads. betClr true zeroes inPlay without crediting it back, so the
        /// sent stakes stay debited.
        /// </summary>
        public void OnBetBtnClick()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        /// <summary>
        /// On PRINT and NORMAL devices this credits inPlay back to balance before the table is
        /// cleared.
        /// </summary>
        void OnClearBtnClick()
        {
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

        void OnInfoBtnClick()
        {
            infoPanel.OnInfoPressed();
        }

        public void GameHistoryItemClicked(string a)
        {
            infoPanel.GetComponent<InfoPanel>().GHClicked(a);
        }

        public void UpdateInPlayChips(int data)
        {
            inplayTxt.text = data.ToString();
        }

        void UpdateWinChips(int data)
        {
            winTxt.text = data.ToString();
        }

        /// <summary>
        /// Toggles only the Text component; the GameObject stays active.
        /// </summary>
        void EnableWinLabel(bool enable)
        {
            winTxt.enabled = enable;
        }

        /// <summary>
        /// Only true has an effect; false leaves the win text as it is.
        /// </summary>
        public void SwitchSpritePlayWin(bool b)
        {
            if (b == true)
            {
                winTxt.transform.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The Unity null check skips the local text when it is not assigned, while the balance is
        /// still forwarded to UIManager.
        /// </summary>
        public void UpdateBalance(int data)
        {
            if (balanceTxt)
                balanceTxt.text = data.ToString(); //show balance coins

            UIManager.Instance.UpdateBalance(data);
        }

        /// <summary>
        /// Inserts gameIDMark at the midpoint, with the extra character of an odd length going to
        /// the second half. With mark "X": "123456" becomes "123X456", "12345" becomes "12X345",
        /// and a one-character id "7" becomes "7X".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int length = roomid.Length / 2;
                string one = roomid.Substring(0, length);
                string two = roomid.Substring(length, roomid.Length - length);
                roomid = one + gameIDMark + two; //concating room id with roomIDTxt
            }
            else
            {
                roomid += gameIDMark;
            }
            if (roomIDTxt) roomIDTxt.text = roomid; //set the format of the roomIDtxt.
        }

        void UpdateNextSpinTxt(string data)
        {
            drawTime.text = data;
        }

        public void UpdateStatusMsg(string msg)
        {
            instructionPanel.msgTxt.text = msg;
        }

        /// <summary>
        /// Waits frame by frame until the countdown reaches zero, so the result never shows during
        /// betting. The win text is filled only when the round paid out.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0f)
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
        /// Stores the amounts before the state change because SHOWING_RESULT, reached later through
        /// SpinComplete, reads them.
        /// </summary>
        void StartLuckyDraw(string winNum, int winAmount, TotalWinAmount totalW)
        {
            winTotal = totalW;
            totalWinAmount = winAmount;
            ChangeState(GameState.SPINNING);
            wheelController.StartSpin(winNum, bonusSpin, bonusValue);
        }

        /// <summary>
        /// Moves to SHOWING_RESULT once the spin is done.
        /// </summary>
        internal void SpinComplete()
        {
            ChangeState(GameState.SHOWING_RESULT);
        }

        public void PlayMusic(Music music)
        {
            // Suppresses every sound while the game is still initialising.
            if (gameState != GameState.INITIATED)
            {
                audioManager.PlayMusic(music);
            }
        }

        /// <summary>
        /// Deducts an admin adjustment. When balance alone is short but balance plus inPlay covers
        /// it, the table is cleared first. Example: balance 100, inPlay 50, deduction 120.
        /// SendClearRequest credits the 50 back during COUNTDOWN, giving 150, then 30 remains. When
        /// neither branch applies, balance is left unchanged.
        /// </summary>
        public void UpdateAdjustPointResponse(int data)
        {
            if (balance >= data)
            {
                balance -= data;
            }
            else if (balance < data && (balance + inPlay) >= data)
            {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                SendClearRequest();
                balance -= data;
            }

            UpdateBalance(balance);
            Debug.Log(data);
            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
        }

        /// <summary>
        /// Credits an admin transfer and reports the amount in the status message.
        /// </summary>
        public void UpdateTransferPointResponse(int data)
        {
            balance += data;
            UpdateBalance(balance);
            Debug.Log(data);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }

        //Update the initial response of the game
        public void UpdateInitResponse(int bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL,
                                        bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
        {

            // Fixed at 90 seconds whatever gTime is; it sets only the timer fill's scale.
            totalGameTime = 90;
            UpdateNextSpinTxt(nextSpin);
            singleBetLimit = singleBetL;
            doubleBetLimit = doubleBetL;
            tripleBetLimit = tripleBetL;
            gameTime = gTime;

            int i = 0;
            spinHistoryDict.Clear();
            foreach (SpinHistory data in spinHistory) //loop for History
            {
                string num = data.luckyNo;
                spinHistoryDict.Add(i, data);
                if (i == 0)
                {
                    wheelController.SetWinPos(num);
                }
                i++;
            }
            scoreCard.ShowSpinHistory(spinHistoryDict);
            if (gameTime <= 5)
            {
                ChangeState(GameState.STOP_BETTING);
            }
            else
            {
                ChangeState(GameState.COUNTDOWN);
                EnableBettingState();
            }

            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateTimer(gameTime, TimeFormat.SEC);
            UpdateInPlayChips(inplay);

            // Inserts "SC" at the midpoint of the spin id, the odd character going to the second
            // half: "1234" becomes "12SC34" and "12345" becomes "12SC345".
            int halfsize = spinID.Length / 2;
            string firstHalf = spinID.Substring(0, halfsize);
            string secondHalf = spinID.Substring(halfsize, spinID.Length - halfsize);

            GameController.Instance.spinID = firstHalf + "SC" + secondHalf;

            bonusSpin = powerSpinM;
            // Without a bonus the value falls back to 1.
            bonusValue = bonusSpin ? powerSpinV : 1;
            UpdateBalance(balance);
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
            gameSpinState = GameSpinState.SESSION;
        }

        /// <summary>
        /// Re-syncs the local countdown with the server's remaining seconds.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec; //GameTime
            UpdateTimer(sec, TimeFormat.SEC); // set seconds and Timer Format of game time
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
        }

        //Response for Lucky(WinNumber)
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            bonusSpin = powerSpinM;
            bonusValue = powerSpinV;
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
                StopCoroutine(waitForGame);
            waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue, hasWin, bal);
            StartCoroutine(waitForGame);
            gameSpinState = GameSpinState.SPINNING;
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
        /// Shows the server's balance and in-play values and resets the table without changing the
        /// stored balance.
        /// </summary>
        public void UpdateClearResponse(int bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
            Clear();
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
        /// Starts a new round. It snapshots the stakes for Repeat, inserts "SC" into the spin id as
        /// the init response does, restarts the countdown and asks the server for the current time.
        /// </summary>
        public void UpdateResetResponse(string roomID, int gameTime, bool powerM, int powerV, string spinID, string nextSpin)
        {
            UpdateNextSpinTxt(nextSpin);
            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();

            // The snapshot is taken only when the table still holds stakes; otherwise the earlier
            // snapshot stays available for Repeat.
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> data in seatBetDict)
                {
                    previousBet.Add(data.Key, data.Value);
                }
            }

            int halfsize = spinID.Length / 2;
            string firstHalf = spinID.Substring(0, halfsize);
            string secondHalf = spinID.Substring(halfsize, spinID.Length - halfsize);
            GameController.Instance.spinID = firstHalf + "SC" + secondHalf;

            UpdateRoomID(roomID); //update room ID
            this.gameTime = gameTime;
            UpdateTimer(gameTime, TimeFormat.SEC);
            GameController.Instance.lagProcessed = false;
            // Must be COUNTDOWN before StartCoroutine, because the coroutine checks its loop
            // condition at once and would end immediately in SHOWING_RESULT.
            gameState = GameState.COUNTDOWN;
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo); //start timer
            // The current_time response goes to UpdateCurrentTimeResponse, which corrects
            // gameTime.
            SendCurrentTimeRequest();
            ChangeState(GameState.COUNTDOWN);
            EnableBettingState();
        }

        public void UpdateHistoryResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// A ticket id of "0" means the save failed. Otherwise the id is shown and, when printing
        /// is on, the ticket is printed.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_SC.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants_SC.TICKET_SAVED + ticketID);

                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED);
                }
            }

            UpdateBalance(balance);
        }

        /// <summary>
        /// A ticket id of "0" means an invalid claim. Otherwise balance takes the server value,
        /// every history entry whose id matches is printed when claim printing is on, and an open
        /// history list is refreshed.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants_SC.INVALID_CLAIM);
            }
            else
            {
                balance = bal;
                UpdateBalance(bal);
                UpdateStatusMsg(Constants_SC.TICKET_CLAIMED);

                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach (GameHistory data in GameController.Instance.gameHistory)
                    {
                        if (data.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printjob.CreateData(data, PrinterJob.PrintType.CLAIM);
                        }
                    }
                }

                if (infoPanel.gameObject.activeSelf)
                {
                    infoPanel.OnHistoryPressed(false);
                }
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
        /// The balance parameter hides the property, so the stored balance is written through
        /// this.balance. Whether or not the cancel succeeds, the last MultiBet with a matching
        /// ticketID is removed. With no match, Remove gets null and returns false, leaving the list
        /// unchanged unless it holds a null entry.
        /// </summary>
        public void UpdateDeleteResponse(string tid, int balance)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants_SC.TICKET_CANCEL_FAILED);
            }
            else
            {
                this.balance = balance;
                UpdateBalance(balance);
                UpdateStatusMsg(Constants_SC.TICKET_CANCELED);

                if (infoPanel.gameObject.activeSelf)
                {
                    infoPanel.OnHistoryPressed(false);
                }

                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (GameHistory data in GameController.Instance.gameHistory)
                    {
                        if (data.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printjob.CreateData(data, PrinterJob.PrintType.CANCEL);
                        }
                    }
                }

            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            MultiBet betHistotry = null;
            foreach (MultiBet hs in multiBetHistory)
            {
                if (hs.ticketID == tid)
                {
                    betHistotry = hs;
                }
            }
            multiBetHistory.Remove(betHistotry);
        }

        /// <summary>
        /// Remove then Add replaces each seat's stake with the server's count, whether or not the
        /// seat already had one.
        /// </summary>
        public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject obj in seatsChipsArr)
                {
                    string seatSlot = obj.GetText("seat");
                    int chpCnt = obj.GetInt("bet");
                    UpdateChipsOnSeat(seatSlot, chpCnt);
                    seatBetDict.Remove(seatSlot);
                    seatBetDict.Add(seatSlot, chpCnt);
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
                foreach (SFSObject bet in bets)
                {
                    int betChips = bet.GetInt("bet");
                    string seatSlot = bet.GetText("seat");
                    UpdateChipsOnSeat(seatSlot, betChips);
                    seatBetDict.Remove(seatSlot);
                    seatBetDict.Add(seatSlot, betChips);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// Seats the server reports at 0 chips are dropped from seatBetDict, so the count check
        /// below disables Clear and Double once no seat holds chips.
        /// </summary>
        public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
        {
            if (undobets != null && undobets.Count > 0)
            {
                foreach (SFSObject obj in undobets)
                {
                    int chpCnt = obj.GetInt("bet");
                    string seatSlot = obj.GetText("seat");
                    UpdateChipsOnSeat(seatSlot, chpCnt);
                    seatBetDict.Remove(seatSlot);
                    if (chpCnt > 0)
                    {
                        seatBetDict.Add(seatSlot, chpCnt);
                    }
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// Applies the server's random-bet stakes, replacing any stake already on those seats.
        /// </summary>
        public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
        {
            if (randomBets != null && randomBets.Count > 0)
            {
                foreach (SFSObject bet in randomBets)
                {
                    int betChips = bet.GetInt("bet");
                    string seatSlot = bet.GetText("seat");
                    UpdateChipsOnSeat(seatSlot, betChips);
                    seatBetDict.Remove(seatSlot);
                    seatBetDict.Add(seatSlot, betChips);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// A positive in-play count from the server means the bet was accepted. Otherwise the table
        /// is cleared, which credits inPlay back on PRINT and NORMAL devices if still in COUNTDOWN.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay)
        {
            if (betInplay > 0)
            {
                UpdateStatusMsg(Constants_SC.BET_ACCEPTED);
            }
            else
            {
                UpdateStatusMsg(Constants_SC.BET_NOT_ACCEPTED);
                SendClearRequest();
            }
        }

        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(Constants_SC.BET_NOT_ACCEPTED);
        }

        public void UpdateBetNotSavedResponse()
        {
        }

        /// <summary>
        /// NORMAL devices send the table's bets automatically when betting stops; PRINT devices
        /// send them only through the bet button.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            EnableBlocker(true); //enable Blocker in stoping the bet
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SendAllBetRequest();
                    break;
            }
        }

        /// <summary>
        /// Ticks once a second. At 15 seconds it warns, at 5 it stops betting (the loop goes on
        /// because STOP_BETTING is allowed), at 4 it shows no-more-play, and at 0 it sets
        /// STOP_COUNTDOWN, which ends the loop. Starting from 20, the warning comes after 5 ticks
        /// and betting stops after 15. The checks compare float values exactly, so they fire only
        /// when server times are whole seconds.
        /// </summary>
        public System.Collections.IEnumerator StartCountdown()
        {
            while (gameTime > 0f && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1, false);

                if (gameTime <= 15 && gameTime == 15)
                {
                    PlayMusic(Music.FINAL_CHANCE);
                    UpdateStatusMsg(Constants_SC.LAST_CHANCE);
                }

                if (gameTime <= 5 && gameTime == 5)
                {
                    ChangeState(GameState.STOP_BETTING);
                }

                if (gameTime == 4)
                {
                    UpdateStatusMsg(Constants_SC.NO_MORE_PLAY);
                }

                if (gameTime <= 0f)
                {
                    ChangeState(GameState.STOP_COUNTDOWN);
                }
            }
        }

        /// <summary>
        /// Lowers gameTime, never below 0, and redraws the timer unless hide is true.
        /// </summary>
        public void UpdateGameTimer(int seconds, bool hide)
        {
            lock (lock_)
            {
                gameTime = gameTime - seconds;//reducing time by seconds
                if (gameTime < 0)
                {
                    gameTime = 0;
                }

                if (!hide)
                {
                    UpdateTimer(gameTime, TimeFormat.SEC);
                }
            }
        }

        /// <summary>
        /// SEC shows whole seconds with two digits ("07"); MIN_SEC splits them, so 75 shows as
        /// "01:15". The colour band and the fill, which grows as time runs out, are then updated.
        /// </summary>
        void UpdateTimer(float secs, TimeFormat timeFormat)
        {
            switch (timeFormat)
            {
                case TimeFormat.MIN_SEC:
                    var minutes = Mathf.Floor(secs / 60);
                    var seconds = secs - minutes * 60;
                    timerTxt.text = minutes.ToString("00") + ":" + seconds.ToString("00");
                    break;
                case TimeFormat.SEC:
                    timerTxt.text = secs.ToString("00");
                    break;
            }

            if (secs <= 15 && secs > 5)
            {
                timerTxt.color = lastChanceTimeColor;
            }
            else if (secs <= 5)
            {
                timerTxt.color = noBetTimeColor;
            }
            else if (secs > 15)
            {
                timerTxt.color = normalTimeColor;
            }

            timerBg.fillAmount = 1f - secs / totalGameTime;
        }

        public void SendCurrentTimeRequest()
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", obj);
        }

        /// <summary>
        /// Each seat stake becomes its own bet object with group "SC_GRP1" and one seat. Each group
        /// stake uses "SC_GRP" plus its seat count, so a four-seat group is "SC_GRP4". Everything
        /// travels in one "bets" array: NORMAL sends "bet", while PRINT first snapshots the stakes
        /// for Repeat and sends "PRINTER_BET".
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray singleBetArray = new SFSArray();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                ISFSObject singleObj = new SFSObject();
                ISFSObject bet_obj = new SFSObject();
                ISFSArray seat_arr = new SFSArray();

                bet_obj.PutText("group_id", "SC_GRP1");
                singleObj.PutText("seat", entry.Key);
                seat_arr.AddSFSObject(singleObj);

                bet_obj.PutSFSArray("seats", seat_arr);
                bet_obj.PutInt("bet", entry.Value);

                // adding in array (directly in MainBet request)
                singleBetArray.AddSFSObject(bet_obj);
            }

            if (groupBetDict.Count > 0)
            {
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    // The key must name an active GameObject with a GroupBtn_SC, or this lookup
                    // fails.
                    GroupBtn_SC obj = GameObject.Find(entry.Key).GetComponent<GroupBtn_SC>(); // for finding Group

                    ISFSObject groupObj = new SFSObject();
                    ISFSArray seat_arr = new SFSArray();

                    groupObj.PutText("group_id", "SC_GRP" + obj.ConnectButtons.Length);

                    foreach (string seat in obj.ConnectButtons)
                    {
                        ISFSObject singleObj = new SFSObject();
                        singleObj.PutText("seat", seat);
                        seat_arr.AddSFSObject(singleObj);
                    }
                    groupObj.PutSFSArray("seats", seat_arr);
                    groupObj.PutInt("bet", entry.Value);
                    //adding in array (combination of singles)
                    singleBetArray.AddSFSObject(groupObj);
                }
            }

            SFSObject multiBetObj = new SFSObject();
            multiBetObj.PutSFSArray("bets", singleBetArray);
            multiBetObj.PutUtfString("cmd", "bet");
            switch (deviceType)
            {
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", multiBetObj);
                    break;
                case GameDeviceType.PRINT:
                    if (seatBetDict.Count > 0)
                    {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        SwitchDouble(false);
                        previousBet.Clear();
                        foreach (KeyValuePair<string, int> data in seatBetDict)
                            previousBet.Add(data.Key, data.Value);
                    }

                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", multiBetObj);
                    break;
            }
        }

        /// <summary>
        /// Hides the win label, then shows the stake on the seat or group button with that name.
        /// The name must match an active GameObject, because Find's result is used without a null
        /// check.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false); // for win label
            SwitchSpritePlayWin(false);
            if (GameObject.Find(seatNo).GetComponent<Button_SC>())
            {
                Button_SC obj = GameObject.Find(seatNo).GetComponent<Button_SC>();
                obj.ValueUpdates(chip,false);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupBtn_SC>())
            {
                GroupBtn_SC obj = GameObject.Find(seatNo).GetComponent<GroupBtn_SC>();
                obj.ValueUpdates(chip,false);
            }
        }

        /// <summary>
        /// Adds the selected chip to a seat. Validation runs first, so a failed check changes
        /// nothing. Example: balance 100, seat holding 20, chip 10 passes both checks, leaving
        /// balance 90, inPlay up by 10 and the seat at 30.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    int currentBet = betChipsController.curSelectedChip;// chips required
                    ValidateSingleBet(currentBet, seat);

                    inPlay += currentBet;
                    balance -= currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                    //Check this slot if there's already chip put before
                    int oldBetChips = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        oldBetChips = seatBetDict[seat];
                    }

                    oldBetChips += currentBet;
                    seatBetDict[seat] = oldBetChips;
                    UpdateChipsOnSeat(seat, oldBetChips);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Sets a seat to an absolute stake and validates only the difference. Example: a seat at
        /// 20 set to 50 validates 30, refunds 20 and charges 50, a net charge of 30. Lowering a
        /// stake validates a negative amount, which passes both checks.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        this.inPlay -= seatBetDict[seat];
                        this.balance += seatBetDict[seat];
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
        /// Refunds prevRandBets, empties the previous seats, then keeps each drawn seat whose chips
        /// stay within the limit for its name length. Two-character section seats use
        /// doubleBetLimit; names of other lengths meet no limit. Only the kept seats are charged
        /// and moved into inPlay.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                if (betArray.Count > 0)
                {
                    foreach (string seatSlot in prevBetSeatList)
                    {
                        seatBetDict.Remove(seatSlot);
                        UpdateChipsOnSeat(seatSlot, 0);
                    }
                }

                ISFSObject randomBetData = new SFSObject();
                randomBetData.PutSFSArray("bets", betArray);
                randomBetData.PutInt("section", section);
                randomBetData.PutInt("tab_index", tripleBetTabIndex);
                randomBetData.PutUtfString("cmd", "randomBet");

                // The earlier stakes on the section go back to balance before the new ones are
                // charged, so the net change is new total minus old.
                balance += prevRandBets;
                inPlay -= prevRandBets;

                int totRandBets = 0;
                bool reachedMax = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject data in betArray)
                    {
                        bool limitReached = false;
                        int chpCnt = data.GetInt("bet");
                        string seatSlot = data.GetText("seat");

                        switch (seatSlot.Length)
                        {
                            case 1:
                                if (chpCnt > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 2:
                                if (chpCnt > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 3:
                                if (chpCnt > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                        }

                        if (!limitReached)
                        {
                            seatBetDict[seatSlot] = chpCnt;
                            UpdateChipsOnSeat(seatSlot, chpCnt);
                            totRandBets += chpCnt;
                        }
                        else
                        {
                            reachedMax = limitReached;
                        }
                    }
                }

                balance -= totRandBets;
                inPlay += totRandBets;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                if (reachedMax)
                {
                    UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
                }
            }
        }

        //for rebet
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                // The old seats are emptied only when the draw has seats to place.
                if (betArray.Count > 0)
                {
                    foreach (string seatSlot in prevBetSeatList)
                    {
                        seatBetDict.Remove(seatSlot);
                        UpdateChipsOnSeat(seatSlot, 0);
                    }
                }

                ISFSObject randomBetData = new SFSObject();
                randomBetData.PutSFSArray("bets", betArray);
                randomBetData.PutInt("section", section);
                randomBetData.PutInt("tab_index", tripleBetTabIndex);
                randomBetData.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;

                int totRandBets = 0;
                bool reachedMax = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject data in betArray)
                    {
                        bool limitReached = false;
                        int chpCnt = data.GetInt("bet");
                        string seatSlot = data.GetText("seat");

                        switch (seatSlot.Length)
                        {
                            case 1:
                                if (chpCnt > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 2:
                                if (chpCnt > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 3:
                                if (chpCnt > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                        }

                        if (!limitReached)
                        {
                            seatBetDict[seatSlot] = chpCnt;
                            UpdateChipsOnSeat(seatSlot, chpCnt);
                            totRandBets += chpCnt;
                        }
                        else
                        {
                            reachedMax = limitReached;
                        }
                    }
                }

                balance -= totRandBets;
                inPlay += totRandBets;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                if (reachedMax)
                {
                    UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Doubles stakes while their running total fits the balance; once it exceeds the balance,
        /// every later seat is skipped too. Each doubled seat is charged only its previous stake.
        /// Example: balance 50 and three seats at 20 give totals 20, 40, 60, so two seats become
        /// 40, 40 is charged, and the not-enough message shows because 60 exceeds 50.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateDoubleBet();

                    int chipsRequired = 0;
                    List<string> seats = new List<string>();
                    foreach (KeyValuePair<string, int> data in seatBetDict)
                    {
                        chipsRequired += data.Value;
                        if (chipsRequired <= balance)
                        {
                            seats.Add(data.Key);
                        }
                    }
                    Debug.Log("chipsRequired after: " + chipsRequired);

                    int totDouble = 0;
                    bool reachedMax = false;
                    foreach (string seatSlot in seats)
                    {
                        bool limitReached = false;
                        int prevBet = 0;
                        if (seatBetDict.ContainsKey(seatSlot))
                        {
                            prevBet = seatBetDict[seatSlot];
                        }
                        // The doubled amount is checked against the limit for the seat name's
                        // length; seats over it keep their stake and set the max-limit message.
                        int chpCnt = prevBet * 2;
                        switch (seatSlot.Length)
                        {
                            case 1:
                                if (chpCnt > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 2:
                                if (chpCnt > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 3:
                                if (chpCnt > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                        }

                        if (!limitReached)
                        {
                            UpdateChipsOnSeat(seatSlot, chpCnt);
                            seatBetDict[seatSlot] = chpCnt;
                            totDouble += prevBet;
                        }
                        else
                        {
                            reachedMax = limitReached;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);

                    // Compared against the balance before this double's charge is taken off below.
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants_SC.NOT_ENOUGH_POINTS);
                    }

                    if (reachedMax)
                    {
                        UpdateStatusMsg(Constants_SC.MAX_LIMIT_REACHED);
                    }

                    balance -= totDouble;
                    inPlay += totDouble;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Swaps the table's stakes for the previous round's. It refunds the current total, clears
        /// the seats, then stakes each snapshot seat. Example: current 30, previous 50, balance 40
        /// passes 50 &lt;= 70; balance goes 70 then 20, and inPlay rises by 20 overall. No per-seat
        /// limit is checked here.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    ValidateRebet();
                    int prevBet = 0;
                    int chipsRequired = 0;

                    List<string> prevBetSeatList = new List<string>();
                    foreach (KeyValuePair<string, int> data in seatBetDict)
                    {
                        prevBet += data.Value;
                        prevBetSeatList.Add(data.Key);
                    }

                    foreach (string seatSlot in prevBetSeatList)
                    {
                        // Each seat's button is set to zero before the snapshot is applied, so
                        // seats missing from the snapshot show as empty.
                        seatBetDict[seatSlot] = 0;
                        UpdateChipsOnSeat(seatSlot, 0);
                    }

                    balance += prevBet;
                    inPlay -= prevBet;

                    seatBetDict.Clear();
                    foreach (KeyValuePair<string, int> data in previousBet)
                    {
                        int bet = data.Value;
                        string seatSlot = data.Key;
                        UpdateChipsOnSeat(seatSlot, bet);
                        seatBetDict[seatSlot] = bet;
                        chipsRequired += bet;
                    }

                    balance -= chipsRequired;
                    inPlay += chipsRequired;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    // Repeat is offered once per round; the next EnableBettingState turns it back
                    // on.
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Stakes the selected chip on every seat in a row or column group. The stake is recorded
        /// per seat in seatBetDict, so SendAllBetRequest later sends it as single-seat bets. The
        /// group's count and chip history grow by one entry.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                try
                {
                    int totBet = 0;
                    int bet = betChipsController.curSelectedChip;
                    ValidateMultiBet(section, row, tab, name);

                    GroupBtn_SC obj = GameObject.Find(name).GetComponent<GroupBtn_SC>();

                    obj.GroupbetCount += 1;
                    obj.chipValueHistory.Add(betChipsController.curSelectedChip);

                    foreach (string seat in obj.ConnectButtons)
                    {
                        Button_SC obj1 = GameObject.Find(seat).GetComponent<Button_SC>();
                        obj1.groupBetCount += 1;
                        obj1.parentName.Add(name);
                        obj1.lastbetGroup = row;
                        // Row bets count the seat under the index of its name's first digit, and
                        // column bets under the second, so seat "21" counts under 2 for a row and
                        // 1 for a column. Both characters must be digits for int.Parse.
                        if (obj1.lastbetGroup)
                            GameObject.Find(obj1.parentName[obj1.parentName.Count - 1]).GetComponent<GroupBtn_SC>().childBetValue[int.Parse(obj1.name.Substring(0, 1))] += 1;
                        else
                            GameObject.Find(obj1.parentName[obj1.parentName.Count - 1]).GetComponent<GroupBtn_SC>().childBetValue[int.Parse(obj1.name.Substring(1, 1))] += 1;

                        bet = betChipsController.curSelectedChip;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            bet += seatBetDict[seat];
                        }
                        UpdateChipsOnSeat(seat, bet);
                        seatBetDict[seat] = bet;
                        totBet += betChipsController.curSelectedChip;
                    }

                    balance -= totBet;
                    inPlay += totBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Checks the new chips against the balance first, then the seat's total against a cap of
        /// 10000. A seat at 9500 plus 600 makes 10100 and throws MaxLimitReachedException. A
        /// shortfall reports not-enough-coins even when the cap would also be exceeded.
        /// </summary>
        void ValidateSingleBet(int bet, string seat)
        {
            int chipRequired = bet;

            if (chipRequired > balance)
            {
                throw new NotEnoughCoinsException();
            }

            //If contains key it means there's already a bet
            if (seatBetDict.ContainsKey(seat))
            {
                chipRequired += seatBetDict[seat];
            }

            if (chipRequired > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        /// <summary>
        /// Repeats GenRandomBet's draw with its own random picks. Every seat costs curChip and
        /// totPrevBet covers the whole section, so the outcome does not depend on which seats are
        /// drawn: it throws when curChip exceeds balance plus totPrevBet, or when zero seats are
        /// requested.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> selectedSlots = null;
            List<string> seatList = new List<string>();
            int selectedSlotsCount = 0;

            if (section == 1)
            {
                selectedSlotsCount = section1Slots.Count;
                selectedSlots = new List<string>(section1Slots);
            }

            int totPrevBet = 0;

            foreach (string seat in selectedSlots)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    totPrevBet += seatBetDict[seat];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int selectRand = UnityEngine.Random.Range(0, selectedSlots.Count);
                string seat = selectedSlots[selectRand];
                seatList.Add(seat);

                selectedSlots.Remove(seat);
            }

            int chipsRequired = 0;
            int count = 0;
            foreach (string seat in seatList)
            {
                chipsRequired += curChip;
                if (chipsRequired <= balance + totPrevBet)
                {
                    count++;
                }
            }

            if (count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when the table has no stakes, or when even the first seat's stake in enumeration
        /// order exceeds the balance; SendDoubleRequest then doubles what fits.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int totDouble = 0;
            List<string> seats = new List<string>();
            foreach (KeyValuePair<string, int> data in seatBetDict)
            {
                totDouble += data.Value;
                if (totDouble <= balance)
                {
                    seats.Add(data.Key);
                }
            }

            if (seats.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// An empty snapshot totals 0 and passes whenever the balance plus returned chips is not
        /// negative.
        /// </summary>
        public void ValidateRebet()
        {
            int totRebet = 0;
            foreach (KeyValuePair<string, int> data in seatBetDict)
            {
                totRebet += data.Value;
            }

            int prevBet = 0;
            foreach (KeyValuePair<string, int> data in previousBet)
            {
                prevBet += data.Value;
            }

            // The previous round's total must fit the balance with the chips being returned.
            if (prevBet > balance + totRebet)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Checks the four seats named from the tab index. A row with tab 2 checks "02", "12",
        /// "22", "32"; a column with tab 2 checks "20" through "23". Before each seat, four times
        /// the selected chip must fit the balance. Example: chip 25 and balance 90 need 100 and
        /// throw.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string seatName)
        {
            int totBet = betChipsController.curSelectedChip * 10;

            string Seat = null;
            if (row == true)//row
            {
                for (int j = 0; j < 4; j++)
                {
                    // A row takes 4 seats (j + tab) and a column takes 4 (tab + j). The whole
                    // group's cost must fit the balance, and each seat must also pass the
                    // single-bet checks.
                    totBet = betChipsController.curSelectedChip * 4;
                    if (totBet > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }

                    Seat = j + "" + tab;
                    try
                    {
                        ValidateSingleBet(betChipsController.curSelectedChip, Seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
            }
            else //column
            {
                for (int j = 0; j < 4; j++)
                {
                    totBet = betChipsController.curSelectedChip * 4;
                    if (totBet > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    Seat = tab + "" + j;
                    try
                    {
                        ValidateSingleBet(betChipsController.curSelectedChip, Seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
            }

        }

        /// <summary>
        /// Acts only in COUNTDOWN. NORMAL devices, and PRINT devices with betClr false, credit
        /// inPlay back to balance. With betClr true inPlay is dropped without a credit, since those
        /// chips went out with the bet. Clear then empties seatBetDict and resets the buttons.
        /// </summary>
        public void SendClearRequest(bool betClr=false)
        {
            if (gameState == GameState.COUNTDOWN)
            {
                switch (deviceType)
                {
                    case GameDeviceType.NORMAL:
                        balance += inPlay;
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        break;
                    case GameDeviceType.PRINT:
                        if(betClr){
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                        }
                        else{
                            balance += inPlay;
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                        }
                        break;
                }
                Clear();
            }
        }

        /// <summary>
        /// Credits lastBet back and lowers that seat's stake by it, leaving the seat in seatBetDict
        /// even at 0. When lastBet is positive the seat must already be a key, or the indexer
        /// throws.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            balance += lastBet;
            inPlay -= lastBet;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (lastBet > 0)
            {
                int netChips = seatBetDict[seat];
                netChips -= lastBet;
                seatBetDict[seat] = netChips;
                OnUndo(seat, netChips);
            }
        }

        /// <summary>
        /// Only seat buttons are updated; a name that belongs to a group button is ignored.
        /// </summary>
        void OnUndo(string seat, int netChips)
        {
            if (GameObject.Find(seat).GetComponent<Button_SC>())
            {
                Button_SC obj = GameObject.Find(seat).GetComponent<Button_SC>();

                obj.OnUndo(netChips);
            }
        }

        /// <summary>
        /// Takes each seat's chips off its stake and credits their total back at once. Every key
        /// must already be in seatBetDict. Seats reduced to zero stay as keys, so the final check
        /// disables Clear and Double only when no key remains.
        /// </summary>
        public void SendUndoGroupBetRequest(Dictionary<string, int> betArray)
        {
            int netChips;

            int count = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (KeyValuePair<string, int> bet in betArray)
                {
                    int chpCnt = bet.Value;
                    string seatSlot = bet.Key;

                    count += chpCnt;

                    netChips = seatBetDict[seatSlot];
                    netChips -= chpCnt;
                    seatBetDict[seatSlot] = netChips;

                    OnUndo(seatSlot, netChips);
                }
            }
            balance += count;
            inPlay -= count;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            UpdateTotalBalanceGroup();

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Passes the flag to ClearPlay on every seat and group button in the static lists.
        /// </summary>
        public void DisablePlay(bool enable)
        {
            foreach (Button_SC obj in betButtons)
                obj.ClearPlay(enable);

            foreach (GroupBtn_SC obj in grpBetButtons)
                obj.ClearPlay(enable);
        }

        /// <summary>
        /// Searches the scene for every group button and clears its value.
        /// </summary>
        public void ClearGroupButtonValue()
        {
            GroupBtn_SC[] objArray = UnityEngine.Object.FindObjectsOfType<GroupBtn_SC>();
            foreach (GroupBtn_SC obj in objArray)
            {
                obj.clearV();
            }
        }

        /// <summary>
        /// Rebuilds the history keyed by list position, replacing all earlier entries.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int i = 0;
            foreach (SpinHistory data in dt)
            {
                spinHistoryDict.Add(i, data);
                i++;
            }
        }

        /// <summary>
        /// Sets the state directly, so no ChangeState case runs. StartCountdown's loop ends on its
        /// next tick, and bet and clear requests stop acting.
        /// </summary>
        public void StopGame()
        {
            audioManager.Mute(true);
            gameState = GameState.STOP_COUNTDOWN;
        }

        public void ClearGame()
        {
            ClearSpinHistory();
            Clear();
            betChipsController.ResetChips();
            betChipsController.SelectChip(0);
        }

        /// <summary>
        /// seatBetDict is emptied first, so ResetBetButtons finds a total of 0 and disables Clear
        /// and Double.
        /// </summary>
        void Clear()
        {
            seatBetDict.Clear();
            ClearGroupButtonValue();
            ResetBetButtons();
        }

        public void ClearSpinHistory()
        {
            scoreCard.Reset();
            spinHistoryDict.Clear();
        }

        //request for clear 
        public void ResetBetButtons()
        {
            int total = 0;
            foreach (Button_SC bet in betButtons)
            {
                bet.Clear();
                if (seatBetDict.ContainsKey(bet.seat))
                {
                    total += seatBetDict[bet.seat];
                }
            }

            if (total <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }
    }
}
