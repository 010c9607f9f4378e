/*
 * Runs the client side of one round of a betting game: it builds the ANDAR, BAHAR and DOUBLE bet
 * grids, keeps each seat's chips in seatBetDict, and moves chips between
 * GameController.Instance.balance and inPlay as bets are placed, undone, doubled, repeated or
 * randomised. Player input from buttons, random-bet buttons and the keyboard calls the Send*
 * methods, which check balance and per-seat limits before changing any state. The Update*Response
 * methods write values passed in from responses back into the same dictionary and labels.
 * StartCountdown ticks gameTime once a second; at five seconds it refunds in-play chips and
 * switches to STOP_BETTING. A lucky-number response waits for gameTime to reach zero, then
 * StartWheelRotation and the Highlight coroutine spin the wheels, mark the winning slots on a
 * fixed timeline and reset the grid, and Init must run first because it creates the dictionaries,
 * grids, wheel references and overlays all of this uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.EventSystems;
using Aptitude;

public class GameAB : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Phase of the round. Every Send* method that changes bets and the keyboard mapping act only
    /// in COUNTDOWN, and StartCountdown keeps looping only while the phase is COUNTDOWN or
    /// STOP_BETTING.
    /// </summary>
    GameState gameState;
    /// <summary>
    /// Seconds left in the round. StartCountdown lowers it through UpdateGameTimer, which clamps it
    /// at zero, and WaitForGameOver polls it to decide when the wheel may spin.
    /// </summary>
    int gameTime;
    [HideInInspector]
    public int curChip { get; set; }
    /// <summary>
    /// Chips currently staked on the board. The Send* and undo methods pair each change here with
    /// the opposite change to GameController.Instance.balance, while SendClearRequest(true) and
    /// UpdateResetResponse set it to zero without a refund.
    /// </summary>
    public int inPlay { get; set; }
    /// <summary>
    /// Explicit GameCentre member that reads and writes the same value as inPlay.
    /// </summary>
    int GameCentre.inplay { get { return inPlay; } set { inPlay = value; } }

    /// <summary>
    /// Static, so one list is shared by every GameAB instance and outlives any one of them;
    /// DisableInputFields, clrAction and Highlight walk it to reset each bet button.
    /// </summary>
    public static List<BetButtonAB> betButtons = new List<BetButtonAB>();

    /// <summary>
    /// Reads and writes gameTime directly, without the lock that UpdateGameTimer takes.
    /// </summary>
    public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

    /// <summary>
    /// Power-spin state set by UpdateInitResponse and UpdateLuckyResponse and passed unchanged to
    /// every WheelAB power-mode call below.
    /// </summary>
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    /// <summary>
    /// Seat key to total chips on that seat. Keys double as scene object names found with
    /// GameObject.Find when chips are drawn, and the key length of 1, 2 or 3 selects
    /// singleBetLimit, doubleBetLimit or tripleBetLimit in the limit checks; keys of any other
    /// length skip the limit check.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }
    /// <summary>
    /// Copy of seatBetDict taken when bets are sent and again at the end of each spin's highlight.
    /// SendRebetRequest puts it back on the board, and clrAction and UpdateResetResponse enable
    /// REPEAT only when it has entries.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }
    /// <summary>
    /// The info overlays from here down are created hidden by InitSlotInfo, parented under
    /// betSlotInfoLayer, and destroyed in OnDestroy.
    /// </summary>
    public GameObject betSlotInfoUI { get; private set; }
    public GameObject totalPlayInfoUI { get; private set; }

    public GameObject betSlotInfoRUI { get; private set; }
    public GameObject totalPlayInfoRUI { get; set; }
    /// <summary>
    /// One overlay serves both ANDAR and BAHAR wins, so when both win, the BAHAR values and
    /// position written later in HighlightWonNumber replace the ANDAR ones.
    /// </summary>
    public GameObject winSingleBetSlotInfoUI { get; private set; }

    public GameObject winDoubleBetSlotInfoUI { get; private set; }

    /// <summary>
    /// Returns null while Result is unassigned; Unity's bool test on a UnityEngine.Object is false
    /// for destroyed objects as well.
    /// </summary>
    public Transform GetResult()
    {
        Transform result = null;
        if (Result) result = Result.transform;
        return result;
    }

    public GameObject winDialog { get; set; }

    /// <summary>
    /// Per-section winnings of the current result. HighlightWonNumber zeroes and then sets them,
    /// and ShowWinDialog reads them three seconds later.
    /// </summary>
    public int andarBetWinChips { get; set; }
    public int baharBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    public Sprite andarImg;
    public Sprite baharImg;
    public Sprite redImg;
    public Sprite greenImg;
    public Sprite redSelectedImg;
    public Sprite greenSelectedImg;
    public Sprite andarSelectedImg;
    public Sprite baharSelectedImg;
    public Sprite wonImg;
    public Sprite myNumberWonImg;

    public GameObject andarBetSlotPrefab;
    public GameObject baharBetSlotPrefab;
    public GameObject doubleBetSlotPrefabR;
    public GameObject doubleBetSlotPrefabG;
    public GameObject chipHighLight;
    public GameObject betSlotInfoPrefab;
    public GameObject totalPlayInfoPrefab;

    public GameObject betSlotInfoRPrefab;
    public GameObject totalPlayInfoRPrefab;

    public GameObject rowSelectRightPrefab, rowSelectLeftPrefab;
    public GameObject colSelectUpPrefab;
    public GameObject betSlotInfoLayer;
    public GameObject andarBetContainer;
    public GameObject baharBetContainer;
    public GameObject doubleBetContainer;

    /// <summary>
    /// randSpritesDisabled is indexed by button position in secLeftRandom; randSpritesEnabled is
    /// indexed by the random-bet count picked in RandBet.
    /// </summary>
    public Sprite[] randSpritesDisabled;
    public Sprite[] randSpritesEnabled;

    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Button tripleUpBtn;
    public Button betBtn;
    public Sprite btnEnabled;

    /// <summary>
    /// Section-2 random-bet buttons; initRandomBetUI pairs button i with sec2RandBetChips[i], so
    /// this array must not be longer than that one.
    /// </summary>
    public Button[] secLeftRandom;

    public GameObject insuffBalanceBox;
    public GameObject insuffBalanceBoxR;
    public GameObject wheel;
    public Text winTxt;
    public Text winNameTxt;
    public GameObject highlight;
    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    /// <summary>
    /// Both blockers are shown in STOP_BETTING and hidden in COUNTDOWN by UpdateMsg;
    /// HighlightWonNumber also hides ButtonBlocker2 once a result is shown.
    /// </summary>
    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Text nextSpin;
    public Text Result;
    /// <summary>
    /// History rows indexed 0 to 9. Each row has four Text children holding the first digit, the
    /// second digit, the full number and the bonus label, and spinTime holds the matching draw time
    /// at the same index.
    /// </summary>
    public Transform[] gamePlayHis;
    public Text[] spinTime;
    public GameObject[] selectedChip;

    /// <summary>
    /// The "midWheel" child of wheel; its script is turned to the first digit of a result.
    /// </summary>
    [HideInInspector]
    public GameObject spinWheelCtrl2;
    [HideInInspector]
    public SpinWheelnew spinScriptCS2;
    /// <summary>
    /// The "innerWheel" child of wheel; its script is turned to the second digit of a result.
    /// </summary>
    [HideInInspector]
    public GameObject spinWheelCtrl3;
    [HideInInspector]
    public SpinWheelnew spinScriptCS3;

    public Animator blinkAnimator;

    public GameObject infoPanel;

    public GameObject winDialogPrefab;
    public GameObject windialog2X;
    public Image leftTxt;

    public GameObject winDialogTint;
    public Image timerBg;

    public Text currentDate;
    public Text currentTime;

    public GameObject winFrameAnim;
    public Text gameVersion;
    public Text infoTextMsg;

    /// <summary>
    /// Bet buttons that revertUISelectionSystem clears for seat names "50", "100", "200" through
    /// "900", held at indices 0 to 9 in that order.
    /// </summary>
    public GameObject[] notResBtns;

    /// <summary>
    /// Guards the read-modify-write of gameTime in UpdateGameTimer.
    /// </summary>
    private readonly object lock_ = new object();

    /// <summary>
    /// Selects a 100-seat block of section 3. Tab 2, for example, covers section3Slots indices 200
    /// to 299 and the keys "200" to "299" in SendBetArrayRequest.
    /// </summary>
    public int tripleBetTabIndex = 0;

    /// <summary>
    /// Spin history keyed by its position in the last list received: 0, 1, 2 and so on.
    /// ShowSpinHistory draws rows from these keys, so only keys below 10 reach the screen.
    /// </summary>
    Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    /// <summary>
    /// Held so UpdateResetResponse can stop the running countdown before starting a new one.
    /// </summary>
    IEnumerator countdownTimerCo;
    /// <summary>
    /// Held so a second lucky response replaces the pending wait instead of starting another wheel
    /// spin.
    /// </summary>
    IEnumerator waitForGame;

    /// <summary>
    /// Number of random seats each section-2 random button bets on, matched by index to
    /// secLeftRandom.
    /// </summary>
    int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };

    /// <summary>
    /// Writes the version text but keeps its label hidden, and hides the win label until a win
    /// shows it.
    /// </summary>
    void Start()
    {
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        EnableWinLabel(false);
    }

    void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    /// <summary>
    /// In keyboard mode, bet input fields are switched off whenever focus is not on an InputField,
    /// so typing into a slot works only while its field holds focus.
    /// </summary>
    void Update()
    {
        if (UIManager.Instance.inputType == InputType.Keyboard)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (!EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>())
                {
                    DisableInputFields();
                }

                // Navigation keys are read only in COUNTDOWN and only while something is selected,
                // because UpdateKeyMapping dereferences the current selection without a null
                // check.
                if (gameState == GameState.COUNTDOWN)
                {
                    UpdateKeyMapping();
                }
            }
            else
            {
                DisableInputFields();
            }
        }

        // Refreshed every frame. "hh" is the 12-hour clock and "tt" adds the AM/PM designator.
        currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy");
        currentTime.text = System.DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Handles at most one key per frame: the else-if chain checks Tab, the arrows, then C, D, R,
    /// I, Return and Escape in that order.
    /// </summary>
    void UpdateKeyMapping()
    {
        // Tab jumps to the first slot of the next section, cycling ANDAR to "B0", BAHAR to "00",
        // and DOUBLE back to "A0". The section is read from the parent of the selected object,
        // since the selectable is a child of the slot.
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            if (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonAB>())
            {
                BetButtonAB chip = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<BetButtonAB>();

                switch (chip.buttonSection)
                {
                    case BetButtonAB.ButtonSection.ANDAR:
                        GameObject.Find("B0").GetComponent<BetButtonAB>().numberSelection();
                        break;
                    case BetButtonAB.ButtonSection.BAHAR:
                        GameObject.Find("00").GetComponent<BetButtonAB>().numberSelection();
                        break;
                    case BetButtonAB.ButtonSection.DOUBLE:
                        GameObject.Find("A0").GetComponent<BetButtonAB>().numberSelection();
                        break;
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            // Arrow keys follow Unity's Selectable navigation from the selected object and select
            // the neighbour only when it is a bet slot; other neighbours are ignored.
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<BetButtonAB>())
                {
                    nextSelectable.GetComponent<BetButtonAB>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<BetButtonAB>())
                {
                    nextSelectable.GetComponent<BetButtonAB>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<BetButtonAB>())
                {
                    nextSelectable.GetComponent<BetButtonAB>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable nextSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (nextSelectable != null)
            {
                if (nextSelectable.GetComponent<BetButtonAB>())
                {
                    nextSelectable.GetComponent<BetButtonAB>().numberSelection();
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            // The letter keys and Return call the same handlers as the on-screen buttons but skip
            // the INFO_AB sound that the button listeners play.
            ClearBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            DoubleBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            RepeatBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.I))
        {
            InfoBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Return))
        {
            BetBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape first closes an open info panel, and only when the panel is already closed
            // does it close the game through the header.
            if (infoPanel.activeSelf)
            {
                infoPanel.SetActive(false);
            }
            else
            {
                Quit();
            }
        }
    }

    void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// Walks the static betButtons list, so it also reaches buttons belonging to any other GameAB
    /// instance.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (BetButtonAB bs in betButtons)
        {
            bs.DisableInputField();
        }
    }

    /// <summary>
    /// Creates the per-round dictionaries and grids, wires the buttons, picks the first chip, finds
    /// the wheels and creates the win dialog. Every Send*, Update* and Highlight method reads
    /// something set here. The gid parameter is not read.
    /// </summary>
    public void Init(string gid)
    {
        AudioManager.Instance.Mute(false);
        seatBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        winFrameAnim.SetActive(false);
        InitAndarBetContainer();
        InitBaharBetContainer();
        InitDoubleBetContainer();
        infoPanel.SetActive(false);

        // AddListener appends handlers, so calling Init a second time would make each button run
        // its handler twice per click.
        clearBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            ClearBtnPressed();
        });
        rebetBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            RepeatBtnPressed();
        });
        doubleUpBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            DoubleBtnPressed();
        });
        tripleUpBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            TripleBtnPressed();
        });
        infoBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            InfoBtnPressed();
        });
        betBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.INFO_AB);
            BetBtnPressed();
        });

        // Every play button starts disabled; bets, countdown phases and responses enable them
        // later.
        EnablePlayButton(ButtonType.BET, false);
        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.TRIPLE, false);

        highlight.SetActive(false);
        InitSlotInfo();

        // Only the section-2 buttons are wired here, so every random bet from these buttons uses
        // section 2.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);

        // Initial Chip Selection
        selectedChip[0].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The first chip is shown selected and the highlight moved onto it, so curChip matches
        // what the player sees.
        selectedChip[0].GetComponent<BetChipAB>().selected = true;
        chipHighLight.transform.position = selectedChip[0].transform.position;
        selectedChip[0].GetComponent<BetChipAB>().SelectChip(2);
        curChip = selectedChip[0].GetComponent<BetChipAB>().chips;

        // Spinnig Wheel declaration here
        spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

        // The dialog lives under betSlotInfoLayer rather than under this object, which is why
        // OnDestroy destroys it explicitly.
        winDialog = Instantiate(winDialogPrefab);
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);
        winDialog.transform.localScale = new Vector3(1f, 1f, 1f);

        windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        highlight.GetComponent<HighlightAB>().Reset();
        DisableInputFields();
    }

    /// <summary>
    /// Each overlay is created hidden and parented to betSlotInfoLayer. localScale is reset to one
    /// afterwards because SetParent keeps world scale by default, which can leave a changed local
    /// scale under a scaled canvas.
    /// </summary>
    public void InitSlotInfo()
    {
        betSlotInfoUI = Instantiate(betSlotInfoPrefab);
        betSlotInfoUI.SetActive(false);
        betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
        winSingleBetSlotInfoUI.SetActive(false);
        winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
        winDoubleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
        totalPlayInfoUI.SetActive(false);
        totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
        betSlotInfoRUI.SetActive(false);
        betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);



        totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
        totalPlayInfoRUI.SetActive(false);
        totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
        totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    }

    public void UpdateNextSpinTxt(string data)
    {
        nextSpin.text = data;
    }

    /// <summary>
    /// randomChip and randButton are copied inside the loop so each lambda captures its own values.
    /// Capturing the loop variable i would make every listener see its final value.
    /// </summary>
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => {
                RandBet(section, randomChip, randButton);
            });
        }
    }

    /// <summary>
    /// Places curChip on randomChip random seats of the given section and replaces that section's
    /// earlier bets. The pressed button is lit when any bet was sent, and the not-enough-points
    /// message is shown when none or only some seats were affordable.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON_AB);
        RandomBet randbet = GenRandomBet(section, randomChip, OnError);
        bool sendRequest = false;
        bool warning = false;

        switch (randbet)
        {
            case RandomBet.FULL:
                sendRequest = true;
                break;
            case RandomBet.PARTIAL:
                sendRequest = true;
                warning = true;
                break;
            case RandomBet.NONE:
                sendRequest = false;
                break;
        }

        if (sendRequest)
        {
            // Section 2 lights only one random button at a time, so all of them are reset to their
            // disabled sprites before the pressed one is lit.
            if (section == 2)
                OnClearLeftRandom();

            // The sprite index follows the bet count: 5 uses index 0, 10 uses 1, up to 75 using 6.
            // A count with no case leaves the sprite unchanged.
            switch (randomChip)
            {
                case 5: button.GetComponent<Image>().sprite = randSpritesEnabled[0]; break;
                case 10: button.GetComponent<Image>().sprite = randSpritesEnabled[1]; break;
                case 15: button.GetComponent<Image>().sprite = randSpritesEnabled[2]; break;
                case 20: button.GetComponent<Image>().sprite = randSpritesEnabled[3]; break;
                case 25: button.GetComponent<Image>().sprite = randSpritesEnabled[4]; break;
                case 50: button.GetComponent<Image>().sprite = randSpritesEnabled[5]; break;
                case 75: button.GetComponent<Image>().sprite = randSpritesEnabled[6]; break;
                case 100: button.GetComponent<Image>().sprite = randSpritesEnabled[7]; break;
            }
        }

        // For NONE, OnError has already shown its alert, and this status line then replaces the
        // status text it set.
        if (!sendRequest || warning == true)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
    }

    /// <summary>
    /// MaxLimitReachedException shows the limit message. Any other exception, including
    /// NotEnoughCoinsException and runtime errors caught by the Send* methods, shows the
    /// not-enough-points status and the admin alert text.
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

    /// <summary>
    /// Resets each section-2 random button to the disabled sprite at its own index, so
    /// randSpritesDisabled needs at least as many entries as secLeftRandom.
    /// </summary>
    public void OnClearLeftRandom()
    {
        int section2Count = 0;
        foreach (Button secLR in secLeftRandom)
        {
            secLR.GetComponent<Image>().sprite = randSpritesDisabled[section2Count];
            section2Count++;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so until then the old children, with the same
    /// names as the new ones, still sit in the container and can be returned by a name lookup.
    /// </summary>
    public void InitAndarBetContainer()
    {
        foreach (Transform child in andarBetContainer.transform)
        {
            Destroy(child.gameObject);
        }

        // Each slot shows its digit in child 1, an empty chip count in child 2 and a hidden child
        // 0, and is named "A0" to "A9" so that HighlightWonNumber and the Tab key can find it by
        // name.
        for (int i = 0; i < 10; i++)
        {
            GameObject item = Instantiate(andarBetSlotPrefab);
            item.transform.SetParent(andarBetContainer.transform);
            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            item.GetComponent<BetButtonAB>().buttonSection = BetButtonAB.ButtonSection.ANDAR;
            item.GetComponent<BetButtonAB>().DisableInputField();
            item.GetComponent<Image>().sprite = andarImg;
            // The animator stays off until HighlightWonNumber enables it to play "Win" or "Lucky".
            item.GetComponent<Animator>().enabled = false;

            item.transform.GetChild(0).gameObject.SetActive(false);
            item.transform.GetChild(1).GetComponent<Text>().text = i.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            item.name = "A" + i.ToString();
        }
    }

    /// <summary>
    /// Same layout as the ANDAR grid, with slots named "B0" to "B9".
    /// </summary>
    public void InitBaharBetContainer()
    {
        foreach (Transform child in baharBetContainer.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < 10; i++)
        {
            GameObject item = Instantiate(baharBetSlotPrefab);
            item.transform.SetParent(baharBetContainer.transform);
            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            item.GetComponent<BetButtonAB>().buttonSection = BetButtonAB.ButtonSection.BAHAR;
            item.GetComponent<BetButtonAB>().DisableInputField();
            item.GetComponent<Image>().sprite = baharImg;
            item.GetComponent<Animator>().enabled = false;

            item.transform.GetChild(0).gameObject.SetActive(false);
            item.transform.GetChild(1).GetComponent<Text>().text = i.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            item.name = "B" + i.ToString();
        }
    }

    /// <summary>
    /// Builds 100 DOUBLE slots named "00" to "99" in a checkerboard of red and green. For example,
    /// "00" is green, "01" red, "10" red and "11" green. Red slots get redBtn set, which Highlight
    /// reads to restore their number colour.
    /// </summary>
    public void InitDoubleBetContainer()
    {
        foreach (Transform child in doubleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }

        string color = string.Empty;
        for (int i = 0; i < 100; i++)
        {
            // color flips at the start of every row of ten: it becomes "red" at 0, empty at 10,
            // "red" at 20, and so on. That swaps which parity gets red on alternate rows.
            if (i % 10 == 0)
            {
                color = color == string.Empty ? "red" : string.Empty;
            }

            GameObject item = null;

            if (color == string.Empty)
            {
                if (i % 2 == 0)
                {
                    item = Instantiate(doubleBetSlotPrefabR);
                    item.GetComponent<BetButtonAB>().redBtn = true;
                    item.GetComponent<Image>().sprite = redImg;
                    item.transform.GetChild(1).GetComponent<Text>().color = new Color32(255, 0, 255, 255);
                }
                else
                {
                    item = Instantiate(doubleBetSlotPrefabG);
                    item.GetComponent<Image>().sprite = greenImg;
                    item.transform.GetChild(1).GetComponent<Text>().color = new Color32(50, 200, 50, 255);
                }
            }
            else
            {
                if (i % 2 == 0)
                {
                    item = Instantiate(doubleBetSlotPrefabG);
                    item.GetComponent<Image>().sprite = greenImg;
                    item.transform.GetChild(1).GetComponent<Text>().color = new Color32(50, 200, 50, 255);
                }
                else
                {
                    item = Instantiate(doubleBetSlotPrefabR);
                    item.GetComponent<BetButtonAB>().redBtn = true;
                    item.GetComponent<Image>().sprite = redImg;
                    item.transform.GetChild(1).GetComponent<Text>().color = new Color32(255, 0, 255, 255);
                }
            }

            item.transform.SetParent(doubleBetContainer.transform);
            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            item.GetComponent<BetButtonAB>().buttonSection = BetButtonAB.ButtonSection.DOUBLE;
            item.GetComponent<BetButtonAB>().DisableInputField();
            item.transform.GetChild(0).gameObject.SetActive(false);
            item.transform.GetChild(1).GetComponent<Text>().text = i.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            // The outline on the number text is turned on only for DOUBLE slots.
            item.transform.GetChild(1).GetComponent<Outline>().enabled = true;
            // "D2" pads to two digits, so slot 7 is named "07", matching the two-character result
            // numbers that HighlightWonNumber looks up.
            item.name = i.ToString("D2");
        }
    }

    /// <summary>
    /// GameObject.Find searches active objects in every loaded scene by name and returns null when
    /// none matches.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Marks the slots for a two-character result. With "47", the DOUBLE slot is "47", the ANDAR
    /// slot is "A7" (second digit) and the BAHAR slot is "B4" (first digit). A slot with a win
    /// plays "Win" and shows an overlay with seat, stake and win; one without plays "Lucky". A
    /// missing slot name throws when its gameObject is read.
    /// </summary>
    public void HighlightWonNumber(string number, int totaWin, int andarWin, int baharWin, int doubleWin)
    {
        andarBetWinChips = 0;
        baharBetWinChips = 0;
        doubleBetWinChips = 0;
        totalBetWinChips = 0;

        string num = number.Substring(1, 1);
        string num2 = number.Substring(0, 1);
        string num3 = number;

        GameObject doubleNumHigh = doubleBetContainer.transform.Find(num3).gameObject;
        GameObject andarNum = andarBetContainer.transform.Find("A" + num).gameObject;
        GameObject baharNum = baharBetContainer.transform.Find("B" + num2).gameObject;
        GameController gc = GameController.Instance;

        andarBetWinChips = andarWin;
        baharBetWinChips = baharWin;
        doubleBetWinChips = doubleWin;
        totalBetWinChips = totaWin;

        // World-space offset that places the win overlay up and to the right of the slot it
        // describes.
        Vector3 winInfoOffSet = new Vector3(0.5f, 0.7f, 0f);
        if (andarBetWinChips > 0)
        {
            andarNum.GetComponent<Animator>().enabled = true;
            andarNum.GetComponent<Animator>().StopPlayback();
            andarNum.GetComponent<Animator>().Play("Win");

            string andarSeat = andarNum.GetComponent<BetButtonAB>().seat;
            int andarBetChipsNum = 0;
            // A winning seat with no entry in seatBetDict shows a stake of 0.
            if (seatBetDict.ContainsKey(andarSeat))
            {
                andarBetChipsNum = seatBetDict[andarSeat];
            }

            // The overlay is shown only when betPriceMap has an entry for the seat key's length,
            // so a win on a seat type without a price entry animates but shows no overlay.
            if (gc.betPriceMap.ContainsKey(andarSeat.Length))
            {
                winSingleBetSlotInfoUI.SetActive(true);
                winSingleBetSlotInfoUI.transform.position = andarNum.transform.position + winInfoOffSet;
                winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = andarSeat;
                winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = andarBetChipsNum.ToString();
                winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = andarBetWinChips.ToString();
            }
        }
        else
        {
            andarNum.GetComponent<Animator>().enabled = true;
            andarNum.GetComponent<Animator>().Play("Lucky");
        }

        if (baharBetWinChips > 0)
        {
            string baharSeat = baharNum.GetComponent<BetButtonAB>().seat;
            int baharBetChipsNum = 0;
            if (seatBetDict.ContainsKey(baharSeat))
            {
                baharBetChipsNum = seatBetDict[baharSeat];
            }
            baharNum.GetComponent<Animator>().enabled = true;
            baharNum.GetComponent<Animator>().StopPlayback();
            baharNum.GetComponent<Animator>().Play("Win");

            if (gc.betPriceMap.ContainsKey(baharSeat.Length))
            {
                winSingleBetSlotInfoUI.SetActive(true);
                winSingleBetSlotInfoUI.transform.position = baharNum.transform.position + winInfoOffSet;
                winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = baharSeat;
                winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = baharBetChipsNum.ToString();
                winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = baharBetWinChips.ToString();
            }
        }
        else
        {
            baharNum.GetComponent<Animator>().enabled = true;
            baharNum.GetComponent<Animator>().Play("Lucky");
        }

        if (doubleBetWinChips > 0)
        {
            Debug.Log(number);
            string doubleSeat = doubleNumHigh.GetComponent<BetButtonAB>().seat;
            int doubleBetChipsNum = 0;
            if (seatBetDict.ContainsKey(doubleSeat))
            {
                doubleBetChipsNum = seatBetDict[doubleSeat];
            }
            doubleNumHigh.GetComponent<Animator>().enabled = true;
            doubleNumHigh.GetComponent<Animator>().StopPlayback();
            doubleNumHigh.GetComponent<Animator>().Play("Win");
            // The DOUBLE slot's first grandchild is shown only for a win, and is hidden otherwise
            // so a previous round's marker does not stay on.
            doubleNumHigh.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            doubleNumHigh.transform.GetChild(1).GetComponent<Text>().color = Color.black;

            if (gc.betPriceMap.ContainsKey(doubleSeat.Length))
            {
                winDoubleBetSlotInfoUI.SetActive(true);
                winDoubleBetSlotInfoUI.transform.position = doubleNumHigh.transform.position + winInfoOffSet;
                winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = doubleSeat;
                winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = doubleBetChipsNum.ToString();
                winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
            }
        }
        else
        {
            doubleNumHigh.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            doubleNumHigh.transform.GetChild(1).GetComponent<Text>().color = Color.black;
            doubleNumHigh.GetComponent<Animator>().enabled = true;
            doubleNumHigh.GetComponent<Animator>().Play("Lucky");
        }

        // Any win starts the frame animation, the win label, the wheel win animation and, after
        // three seconds, the win dialog; a zero total shows only the next-round message.
        if (totalBetWinChips > 0)
        {
            EnableWinFrame();
            EnableWinLabel(true);
            wheel.GetComponent<WheelAB>().CancelTweens();
            wheel.GetComponent<WheelAB>().ShowWinAnim(true);
            UpdateStatusMsg(Constants.YOU_WIN);
            StartCoroutine(ShowWinDialog());
        }
        else
        {
            UpdateStatusMsg(Constants.GOOD_LUCK_NEXT);
            wheel.GetComponent<WheelAB>().ShowWinAnim(false);
        }
        // These run on both paths, giving back input that was blocked since betting stopped.
        ButtonBlocker2.gameObject.SetActive(false);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Invoke by method name calls HideWinFrame once, four seconds later.
    /// </summary>
    void EnableWinFrame()
    {
        winFrameAnim.SetActive(true);
        Invoke("HideWinFrame", 4f);
    }

    void HideWinFrame()
    {
        winFrameAnim.SetActive(false);
    }

    /// <summary>
    /// FindObjectsOfType finds only active GroupBtnAB objects, so a group button that is inactive
    /// at this moment keeps its old state.
    /// </summary>
    public void EnableArrayBtn(GroupBtnAB.ButtonStateG state)
    {
        GroupBtnAB[] groupButtons = FindObjectsOfType<GroupBtnAB>();
        foreach (GroupBtnAB groupB in groupButtons)
        {
            groupB.UpdateState(state);
        }
    }
    /// <summary>
    /// Waits three seconds so the slot animations play first, fills the dialog from the per-section
    /// win fields, then closes it seven seconds later through Invoke.
    /// </summary>
    IEnumerator ShowWinDialog()
    {
        yield return new WaitForSeconds(3f);

        WinDialog winDlg = winDialog.GetComponent<WinDialog>();
        winDlg.SetWinData(totalBetWinChips.ToString(), andarBetWinChips.ToString(), baharBetWinChips.ToString(), doubleBetWinChips.ToString());
        winDlg.EnableDialog(true);

        Invoke("CloseWinDialog", 7f);
    }

    public void CloseWinDialog()
    {
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
    }

    public void OnCloseInfoDialog()
    {
        infoPanel.GetComponent<InfoPanelAB>().OnCloseInfoDialog();
    }

    public void OnInfoPressed()
    {
        infoPanel.GetComponent<InfoPanelAB>().OnInfoPressed();
    }

    /// <summary>
    /// Enabling swaps the button's image to btnEnabled. Disabling only clears interactable and
    /// leaves whatever sprite is current. A ButtonType with no case does nothing.
    /// </summary>
    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                if (enable) clearBtn.GetComponent<Image>().sprite = btnEnabled;
                clearBtn.interactable = enable;
                break;
            case ButtonType.DOUBLE:
                if (enable) doubleUpBtn.GetComponent<Image>().sprite = btnEnabled;
                doubleUpBtn.interactable = enable;
                break;
            case ButtonType.TRIPLE:
                if (enable) tripleUpBtn.GetComponent<Image>().sprite = btnEnabled;
                tripleUpBtn.interactable = enable;
                break;
            case ButtonType.INFO:
                if (enable) infoBtn.GetComponent<Image>().sprite = btnEnabled;
                infoBtn.interactable = enable;
                break;
            case ButtonType.REPEAT:
                Debug.Log(enable + " Enable repeat");
                if (enable) rebetBtn.GetComponent<Image>().sprite = btnEnabled;
                rebetBtn.interactable = enable;
                break;
            case ButtonType.BET:
                if (enable) betBtn.GetComponent<Image>().sprite = btnEnabled;
                betBtn.interactable = enable;
                break;
        }
    }

    public void EnableInfoAnimation(bool enable)
    {
        
    }

    /// <summary>
    /// The amount text and its label are shown and hidden together.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
        winNameTxt.gameObject.SetActive(enable);
    }

    public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "")
    {
        // Only ten history rows exist, and an empty string blanks the row.
        if (index < 10 && data == string.Empty)
        {
            for (int i = 0; i < 4; i++)
            {
                gamePlayHis[index].GetChild(i).GetComponent<Text>().text = string.Empty;
            }
            spinTime[index].text = string.Empty;
        }
        if (index < 10 && data != string.Empty)
        {
            // A value such as "47" fills the row with "4", "7" and "47", so data needs at least
            // two characters. A bonus of 0 or 1 shows "K" and a bonus of 3 shows "3K".
            gamePlayHis[index].GetChild(0).GetComponent<Text>().text = data.Substring(0, 1);
            gamePlayHis[index].GetChild(1).GetComponent<Text>().text = data.Substring(1, 1);
            gamePlayHis[index].GetChild(2).GetComponent<Text>().text = data;
            gamePlayHis[index].GetChild(3).GetComponent<Text>().text = bonus == 0 || bonus == 1 ? "K" : bonus + "K";
            // A null or blank time leaves the row's previous time in place.
            if (time != null && time.Trim().Length > 0) spinTime[index].text = time;
        }
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    /// <summary>
    /// Input fields are switched off before clearing, so a field still being edited is not left
    /// open over a slot whose chips are removed.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
    }

    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        infoPanel.GetComponent<InfoPanelAB>().OnInfoPressed();
    }

    public void OnHistoryPressed(bool useD)
    {
        infoPanel.GetComponent<InfoPanelAB>().OnHistoryPressed(useD);
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    public void TripleBtnPressed()
    {
        SendTripleRequest(OnError);
    }

    /// <summary>
    /// The bets are read from seatBetDict and sent first. Only then does SendClearRequest(true)
    /// zero inPlay without refunding it and empty the dictionary, so swapping these two calls would
    /// send an empty bet list.
    /// </summary>
    public void BetBtnPressed()
    {
        SendAllBetRequest();
        SendClearRequest(true);
    }

    public void GameHistoryItemClicked(string a)
    {
        infoPanel.GetComponent<InfoPanelAB>().GHClicked(a);
    }

    public void UpdateResult(string data)
    {
        this.Result.text = data;
    }

    /// <summary>
    /// Inserts "AB" at the midpoint: "12345" has len 2 and becomes "12AB345". One character gets
    /// "AB" appended, so "7" becomes "7AB", and an empty string becomes "AB".
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int len = roomid.Length / 2;
            string first = roomid.Substring(0, len);
            string second = roomid.Substring(len, roomid.Length - len);
            roomid = first + "AB" + second;
        }
        else
        {
            roomid += "AB";
        }
        txtRoomID.text = roomid;
    }

    /// <summary>
    /// Above 15 seconds the timer is green, from 15 down to 6 yellow, and at 5 or below red.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        txtTimer.text = sec.ToString("D2");
        if (sec <= 15 && sec > 5)
        {
            timerBg.color = Color.yellow;
            txtTimer.color = Color.yellow;
        }
        else if (sec <= 5)
        {
            timerBg.color = new Color32(214, 21, 24, 255);
            txtTimer.color = new Color32(214, 21, 24, 255);
        }
        else
        {
            timerBg.color = Color.green;
            txtTimer.color = Color.green;
        }

        // The fill works out to sec / 90: 45 seconds gives 1 - 45/90 = 0.5, and 90 seconds gives a
        // full bar.
        float tickTime = 90f - sec;
        UpdateTimerBar(tickTime / 90f);

    }

    public void UpdateInPlayChips(int inp)
    {
        txtInPlay.text = Convert.ToString(inp);
    }

    /// <summary>
    /// Only STOP_BETTING and COUNTDOWN change anything here; any other state leaves the message and
    /// blockers as they are.
    /// </summary>
    public void UpdateMsg()
    {
        switch (gameState)
        {
            case GameState.STOP_BETTING:
                ButtonBlocker.gameObject.SetActive(true);
                ButtonBlocker2.gameObject.SetActive(true);
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                break;
            case GameState.COUNTDOWN:
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                ButtonBlocker2.gameObject.SetActive(false);
                EnableWinLabel(false);
                break;
        }
    }

    /// <summary>
    /// ButtonBlocker2 is null-checked and ButtonBlocker is not, so ButtonBlocker must be assigned.
    /// </summary>
    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
            if(ButtonBlocker2)ButtonBlocker2.gameObject.SetActive(true);
        }
        else
        { 
            if(ButtonBlocker2)ButtonBlocker2.gameObject.SetActive(false);
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both message labels get the same text, and the blink animation restarts on every call, even
    /// for repeated text.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        infoTextMsg.text = msg;
        blinkAnimator.Play("BlinkAB");
    }

    /// <summary>
    /// Takes the elapsed fraction of the round, so 0 gives a full bar and 1 an empty one.
    /// </summary>
    public void UpdateTimerBar(float time)
    {
        timerBg.fillAmount = 1 - time;
    }

    void HideMsg()
    {
        txtMsg.text = string.Empty;
    }

    public void CancelTweens()
    {
        wheel.GetComponent<WheelAB>().CancelTweens();
    }

    /// <summary>
    /// These four calls pass the current power-spin value and mode to the wheel at different points
    /// in the round: after the spin, on reset, before the spin and while the spin runs.
    /// </summary>
    public void ShowPowerModeAfterSpin()
    {
        wheel.GetComponent<WheelAB>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeOnReset()
    {
        wheel.GetComponent<WheelAB>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeBeforeSpin()
    {
        wheel.GetComponent<WheelAB>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public void ScalePowerModeOnSpin()
    {
        wheel.GetComponent<WheelAB>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Destroys every object this class instantiated in Init and InitSlotInfo, since they are
    /// parented outside this GameObject.
    /// </summary>
    void OnDestroy()
    {
        Destroy(winDialog);
        Destroy(betSlotInfoUI);
        Destroy(winSingleBetSlotInfoUI);
        Destroy(winDoubleBetSlotInfoUI);
        Destroy(totalPlayInfoUI);
        Destroy(betSlotInfoRUI);
        Destroy(totalPlayInfoRUI);
    }

    /// <summary>
    /// Resets every registered bet button and the section-2 random buttons, then sets the play
    /// buttons. When called through Clear the dictionary is already empty, so total is 0 and CLEAR
    /// and DOUBLE are disabled.
    /// </summary>
    public void clrAction(bool timeOver = false)
    {
        int total = 0;
        foreach (BetButtonAB gameBs in betButtons)
        {
            gameBs.Clear();
            if (seatBetDict.ContainsKey(gameBs.seat))
                total += seatBetDict[gameBs.seat];
        }

        OnClearLeftRandom();

        if (total <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }

        // REPEAT is enabled only with a previous bet and more than six seconds left, one more than
        // the five-second cutoff where betting stops.
        if (previousBet.Count > 0 && gameTime > 6)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }

        // When the round's time has run out, INFO is disabled; otherwise it is enabled.
        if (timeOver)
        {
            EnablePlayButton(ButtonType.INFO, false);
        }
        else
        {
            EnablePlayButton(ButtonType.INFO, true);
        }

    }

    /// <summary>
    /// GameObject.Find must find an object of that name, or the GetComponent call throws. The else
    /// branch therefore runs only for an existing object without BetButtonAB, mapping "50", "100"
    /// to "900" onto notResBtns indices 0 to 9, with any other name using index 0.
    /// </summary>
    void revertUISelectionSystem(string seatNo)
    {
        if (GameObject.Find(seatNo).GetComponent<BetButtonAB>())
        {
            BetButtonAB seat = GameObject.Find(seatNo).GetComponent<BetButtonAB>();
            seat.Clear();
        }
        else
        {
            int buttonindex = 0;
            if (seatNo == "50") buttonindex = 0;
            else if (seatNo == "100") buttonindex = 1;
            else if (seatNo == "200") buttonindex = 2;
            else if (seatNo == "300") buttonindex = 3;
            else if (seatNo == "400") buttonindex = 4;
            else if (seatNo == "500") buttonindex = 5;
            else if (seatNo == "600") buttonindex = 6;
            else if (seatNo == "700") buttonindex = 7;
            else if (seatNo == "800") buttonindex = 8;
            else if (seatNo == "900") buttonindex = 9;

            BetButtonAB seat = notResBtns[buttonindex].GetComponent<BetButtonAB>();
            seat.Clear();
        }
    }

    public void UpdateAdjustPointResponse(int data)
    {
        // If the balance covers the amount, it is deducted directly. If only balance plus in-play
        // covers it, the bets are cleared first, returning in-play, and then the amount is
        // deducted. If neither covers it, nothing is deducted and the alert alone is shown.
        if (GameController.Instance.balance >= data)
        {
            GameController.Instance.balance -= data;
        }
        else if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            // SendClearRequest returns inPlay to the balance only while gameState is COUNTDOWN;
            // the deduction on the next line runs either way.
            SendClearRequest();
            GameController.Instance.balance -= data;
        }
        else
        {
            UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
            return;
        }

        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
    }

    /// <summary>
    /// Adds the amount as given, with no range check, then shows it in the status line.
    /// </summary>
    public void UpdateTransferPointResponse(int data)
    {
        GameController.Instance.balance += data;
        UpdateBalance(GameController.Instance.balance);
        Debug.Log(data);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }

    /// <summary>
    /// Sets up a round from its init data. It stores power and timer values, turns both wheels
    /// straight to the first history entry, draws the history, picks the phase from the time left,
    /// updates every label, and starts the countdown. singleBetLimit, doubleBetLimit,
    /// tripleBetLimit, rules and gameStarted are not read here.
    /// </summary>
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        this.powerSpinMode = powerSpinM;
        this.powerSpinValue = powerSpinV;
        this.gameTime = gTime;

        int n = 0;
        spinHistoryDict.Clear();

        foreach (SpinHistory sph in spinHistory)
        {
            string luckyNo = sph.luckyNo;
            spinHistoryDict.Add(n, sph);

            // Only the first history entry sets the wheels: "47" turns the mid wheel to 4 and the
            // inner wheel to 7 without animation. A non-digit character makes Convert.ToInt32
            // throw.
            if (n == 0)
            {
                int firstR = Convert.ToInt32(luckyNo.Substring(0, 1));
                int secondR = Convert.ToInt32(luckyNo.Substring(1, 1));

                spinScriptCS2.temp = firstR;
                spinScriptCS3.temp = secondR;

                spinScriptCS2.startRotationImmediate(luckyNo.Substring(0, 1), 2);
                spinScriptCS3.startRotationImmediate(luckyNo.Substring(1, 1), 3);
            }
            n++;
        }

        ShowSpinHistory();

        // Five seconds or less matches the cutoff where StartCountdown stops betting, so joining
        // that late opens the round already locked.
        if (gameTime <= 5)
        {
            gameState = GameState.STOP_BETTING;
            DisableUI();
            EnableArrayBtn(GroupBtnAB.ButtonStateG.DISABLE);
        }
        else
        {
            EnableInfoAnimation(true);
            gameState = GameState.COUNTDOWN;
            EnableArrayBtn(GroupBtnAB.ButtonStateG.ENABLE);
        }

        UpdateBalance(balance);
        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        UpdateMsg();

        // Splits spinID at the midpoint and inserts "AB": "1234" becomes "12AB34" and "9" becomes
        // "AB9". Unlike UpdateRoomID there is no length branch, so one character ends up after
        // "AB".
        int n1 = spinID.Length / 2;
        string first = spinID.Substring(0, n1);
        string second = spinID.Substring(n1, spinID.Length - n1);
        GameController.Instance.spinID = first + "AB" + second;
        Debug.Log(spinID + " :spinID");
        ShowPowerModeBeforeSpin();
        UpdateNextSpinTxt(nextSpin);

        if(balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }

        // A fresh iterator is created here, but any countdown started by an earlier call is not
        // stopped.
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Stores the power-spin values and the new history, then waits for the countdown to finish
    /// before spinning. The history is only drawn later by Highlight, so the rows keep the old
    /// results while the wheel spins. bal and gID are not read.
    /// </summary>
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        this.powerSpinValue = powerSpinV;
        this.powerSpinMode = powerSpinM;
        Debug.Log(luckyNumber + " : lucky number");

        UpdateSpinHistory(spinHistory);
        // Stopping the pending wait first means a repeated lucky response spins the wheel once,
        // using the latest values.
        if (waitForGame != null)
        {
            StopCoroutine(waitForGame);
        }

        Debug.Log(totalWinValue.andarWin + " Andar");
        Debug.Log(totalWinValue.baharWin + " bagar");

        waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue.andarWin, totalWinValue.baharWin, totalWinValue.doubleWin, hasWin);
        StartCoroutine(waitForGame);
    }


    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// UIUpdate also overwrites GameController.Instance.balance from the response, and bal then
    /// sets the same label again.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate(dt);
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                // Each array element holds one pair, with the seat as its first key and the chips
                // as that key's int value; any further keys are ignored.
                string[] keys;
                keys = obj.GetKeys();
                string key = keys[0];

                int value = obj.GetInt(key);
                UpdateChipsOnSeat(key, value);

                // Remove followed by Add sets the value whether or not the seat was present,
                // because Remove does not throw for a missing key.
                seatBetDict.Remove(key);
                seatBetDict.Add(key, value);
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// ClearGame also empties the spin history rows and resets curChip to the first chip.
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
    }

    /// <summary>
    /// Starts a new round: it restarts the countdown with gTime, rebuilds the spin ID, returns to
    /// COUNTDOWN, resets the board, overlays and win dialog, and re-enables the group buttons.
    /// powerM and powerV are not stored, so ShowPowerModeOnReset uses the values from the last init
    /// or lucky response.
    /// </summary>
    public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
    {
        if (countdownTimerCo != null)
        {
            StopCoroutine(countdownTimerCo);
        }
        // Iterator bodies do not run until the coroutine starts, so this new countdown reads the
        // gTime assigned on the next line rather than the old value.
        countdownTimerCo = StartCountdown();

        this.gameTime = gTime;
        UpdateBalance(GameController.Instance.balance);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

        int n = spinID.Length / 2;
        string first = spinID.Substring(0, n);
        string second = spinID.Substring(n, spinID.Length - n);
        GameController.Instance.spinID = first + "AB" + second;
        Debug.Log(spinID + " new Spin id");

        if (previousBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }

        // In-play chips are dropped without a refund to the balance.
        inPlay = 0;

        Debug.Log(nextSpin + " ext spin");

        gameState = GameState.COUNTDOWN;
        UpdateMsg();

        Debug.Log("reset powerSpinMode: " + powerSpinMode);
        Debug.Log("reset powerSpinValue: " + powerSpinValue);
        ShowPowerModeOnReset();
        // clrAction runs while seatBetDict still holds the last round's bets, which are cleared
        // further down. Its total can therefore be non-zero here, in which case CLEAR and DOUBLE
        // keep their state.
        clrAction();
        UpdateNextSpinTxt(nextSpin);
        winSingleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.SetActive(false);

        // The counterpart of DisableUI, which turns leftTxt red; here it fades back to white.
        UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));

        UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        GameController.Instance.lagProcessed = false;
        EnableInfoAnimation(true);

        highlight.GetComponent<HighlightAB>().StopHighlightAnim();
        seatBetDict.Clear();
        CloseWinDialog();
        UpdateInPlayChips(inPlay);
        EnableArrayBtn(GroupBtnAB.ButtonStateG.ENABLE);
        // Stopping the new, not yet started iterator is harmless, and starting it begins the
        // one-second ticks.
        StopCoroutine(countdownTimerCo);
        StartCoroutine(countdownTimerCo);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {

    }

    /// <summary>
    /// A ticket ID of "0" means the save failed; any other ID is shown and printed when printing is
    /// on. The local bet dictionary is emptied in both cases.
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
                UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED);
            }
        }

        seatBetDict.Clear();
    }

    /// <summary>
    /// "0" marks an invalid claim. Otherwise the returned balance replaces the local one, each
    /// stored history entry with a matching ticket ID is printed when claim printing is on, and an
    /// open history view is refreshed.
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
                foreach (GameHistory gh in GameController.Instance.gameHistory)
                {
                    // Ticket IDs are compared as strings, so the ID must be formatted exactly as
                    // ticketId.ToString() formats it.
                    if (gh.ticketId.ToString() == ticketID)
                    {
                        UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.CLAIM);
                    }
                }
            }
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanelAB>().OnHistoryPressed(true);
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
    /// "0" marks a failed cancel. Otherwise the balance is replaced, an open history view is
    /// refreshed, and matching tickets are printed when cancel printing is on. The Debug.Log calls
    /// run on both paths.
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
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanelAB>().OnHistoryPressed(true);
            if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
            {
                foreach (GameHistory gh in GameController.Instance.gameHistory)
                {
                    if (gh.ticketId.ToString() == tid)
                    {
                        UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.CANCEL);
                    }
                }
            }
        }
        Debug.Log(balance);
        Debug.Log(tid + " delete ticket");
    }

    /// <summary>
    /// Each element carries "seat" and "bet", and the seat's display and dictionary entry are set
    /// to that value rather than added to it.
    /// </summary>
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject obj in seatsChipsArr)
            {
                string keys = obj.GetText("seat");
                int value = obj.GetInt("bet");

                UpdateChipsOnSeat(keys, value);
                seatBetDict.Remove(keys);
                seatBetDict.Add(keys, value);
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// A lastBet of zero or less removes the seat entirely, clearing its button and dictionary
    /// entry. A positive lastBet becomes the seat's new total and is passed to the button's undo
    /// display.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        if (lastBet <= 0)
            revertUISelectionSystem(seatNo);

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);

        if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
        {
            seatBetDict.Remove(seatNo);
        }

        if (lastBet > 0)
        {
            seatBetDict.Remove(seatNo);
            seatBetDict.Add(seatNo, lastBet);
            OnUndo(seatNo, lastBet);
        }
    }

    /// <summary>
    /// Writes the returned per-seat totals, then refreshes the group-button info overlays so they
    /// match the new values.
    /// </summary>
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject obj in bets)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        GroupBtnAB.RefreshInfoUI();
    }

    /// <summary>
    /// Seats that drop to zero chips are removed from the dictionary, so CLEAR and DOUBLE are
    /// disabled once no seat holds chips.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {
            foreach (SFSObject obj in undobets)
            {
                int chips = obj.GetInt("bet");
                string seatNum = obj.GetText("seat");
                UpdateChipsOnSeat(seatNum, chips);
                seatBetDict.Remove(seatNum);
                if (chips > 0)
                {
                    seatBetDict.Add(seatNum, chips);
                }
            }
        }

        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
        GroupBtnAB.RefreshInfoUI();

        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }

    }

    /// <summary>
    /// Sets each returned seat to its returned bet, replacing any earlier value.
    /// </summary>
    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        if (betsArray != null && betsArray.Count > 0)
        {
            foreach (SFSObject obj in betsArray)
            {
                int bet = obj.GetInt("bet");
                string seat = obj.GetText("seat");
                UpdateChipsOnSeat(seat, bet);
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, bet);
            }
        }
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// A zero in-play amount is taken as a failed save, and the local bets are cleared and
    /// refunded.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        if (betInplay > 0)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.TICKET_SAVED);
        }
        else
        {
            UIManager.Instance.UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            SendClearRequest();
        }
    }

    /// <summary>
    /// Clears and refunds the local bets, but only while gameState is still COUNTDOWN, since
    /// SendClearRequest checks it.
    /// </summary>
    public void UpdateBetNotSavedResponse()
    {
        UIManager.Instance.UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        SendClearRequest();
    }

    /// <summary>
    /// Passing false locks the board with the blockers but does not change the status message.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
    }

    /// <summary>
    /// Takes lastBet off one seat locally: it moves the chips back to the balance, lowers the
    /// seat's total and redraws the undo state. The Group flag is not read.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");

        GameController.Instance.balance += lastBet;
        inPlay -= lastBet;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        if (lastBet > 0)
        {
            // When lastBet is positive the seat must already be in seatBetDict, or the indexer
            // throws KeyNotFoundException. The seat keeps its entry even when the value reaches
            // zero.
            int value = seatBetDict[seat];
            value -= lastBet;
            seatBetDict[seat] = value;

            OnUndo(seat, value);
        }
    }

    public void UpdateBalance(int bal)
    {
        UIManager.Instance.UpdateBalance(bal);
    }

    /// <summary>
    /// Undoes a group of bets locally: each "bet" is subtracted from its "seat" total, and the sum
    /// goes back to the balance in one step.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject obj = new SFSObject();
        int value = 0;
        obj.PutSFSArray("undobets", betArray);
        obj.PutUtfString("cmd", "clrmb");

        int tlChips = 0;
        value = 0;
        if (betArray != null && betArray.Count > 0)
        {
            foreach (SFSObject o in betArray)
            {
                int bet = o.GetInt("bet");
                string seat = o.GetText("seat");
                tlChips += bet;
                // Each seat in the array must already be in seatBetDict. Values are reduced, not
                // removed, so a seat taken down to zero still counts toward seatBetDict.Count
                // below.
                value = seatBetDict[seat];
                value -= bet;
                seatBetDict[seat] = value;
                OnUndo(seat, value);
            }
        }

        GameController.Instance.balance += tlChips;
        inPlay -= tlChips;
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);

        GroupBtnAB.RefreshInfoUI();

        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    /// <summary>
    /// Doubles every seat in the affordable prefix of seatBetDict unless the doubled value would
    /// pass that seat's limit. The cost of each doubled seat is its current value. Example: balance
    /// 100 with bets of 40 on "3", 50 on "47" and 30 on "123" gives running sums of 40, 90 and 120,
    /// so only "3" and "47" double, costing 90 and leaving a balance of 10.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateDoubleBet();

                ISFSObject obj = new SFSObject();
                obj.PutUtfString("cmd", "double");

                int chipsRequired = 0;

                // Seat keys are gathered into a list first, so the dictionary is not written while
                // it is being enumerated.
                List<string> seats = new List<string>();
                foreach (var item in seatBetDict)
                {
                    chipsRequired += item.Value;
                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        seats.Add(item.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);

                int addInplay = 0;
                bool showMaxLimitMsg = false;
                foreach (string seat in seats)
                {
                    bool overflow = false;

                    int currentChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        currentChip = seatBetDict[seat];
                    }

                    int doubledChips = currentChip * 2;
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
                    switch (seat.Length)
                    {
                        case 1:
                            if (doubledChips > GameController.Instance.singleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                        case 2:
                            if (doubledChips > GameController.Instance.doubleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                        case 3:
                            if (doubledChips > GameController.Instance.tripleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                    }

                    if (!overflow)
                    {
                        UpdateChipsOnSeat(seat, doubledChips);
                        seatBetDict[seat] = doubledChips;
                        addInplay += currentChip;
                    }
                    else
                    {
                        // A seat over its limit keeps its current chips, and only the limit
                        // message is raised for it.
                        showMaxLimitMsg = overflow;
                    }
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + GameController.Instance.balance);
                // Both messages can fire, and the limit message is written second, so it is the
                // one left on screen.
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (showMaxLimitMsg)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                GameController.Instance.balance -= addInplay;
                inPlay += addInplay;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Same flow as SendDoubleRequest with three times the stake: a seat of 20 becomes 60 and costs
    /// 40 more. The affordability prefix is still built from the sum of the current values.
    /// </summary>
    public void SendTripleRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateTripleBet();

                var obj = new SFSObject();
                obj.PutUtfString("cmd", "triple");

                int chipsRequired = 0;

                List<string> seats = new List<string>();
                foreach (var item in seatBetDict)
                {
                    chipsRequired += item.Value;
                    if (chipsRequired <= GameController.Instance.balance)
                    {
                        seats.Add(item.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);

                int addInplay = 0;
                bool showMaxLimitMsg = false;
                foreach (string seat in seats)
                {
                    bool overflow = false;

                    int currentChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        currentChip = seatBetDict[seat];
                    }

                    int doubledChips = currentChip * 3;
                    Debug.Log("tripledChips: " + doubledChips + ",tripleBetLimit: " + GameController.Instance.tripleBetLimit);
                    switch (seat.Length)
                    {
                        case 1:
                            if (doubledChips > GameController.Instance.singleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                        case 2:
                            if (doubledChips > GameController.Instance.doubleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                        case 3:
                            if (doubledChips > GameController.Instance.tripleBetLimit)
                            {
                                overflow = true;
                            }
                            break;
                    }

                    if (!overflow)
                    {
                        UpdateChipsOnSeat(seat, doubledChips);
                        seatBetDict[seat] = doubledChips;
                        // Triples cost twice the current stake, since the seat already holds one
                        // stake.
                        addInplay += currentChip * 2;
                    }
                    else
                    {
                        showMaxLimitMsg = overflow;
                    }
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + GameController.Instance.balance);
                if (chipsRequired > GameController.Instance.balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (showMaxLimitMsg)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                GameController.Instance.balance -= addInplay;
                inPlay += addInplay;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }


    public void SendHistoryRequest()
    {

    }

    /// <summary>
    /// Sends the "paySlip" extension request only during COUNTDOWN; the response handler
    /// UpdatePaySlipResponse does nothing.
    /// </summary>
    public void SendPaySlipRequest()
    {
        if (gameState == GameState.COUNTDOWN)
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "paySlip");
            SFSConnect.Instance.SendExtensionRequest("paySlip", obj);
        }
    }

    /// <summary>
    /// Refunds everything on the board, clears it, then places previousBet seat by seat and charges
    /// its total. Example: 30 on the board, a previous total of 70 and a balance of 50 pass
    /// validation (70 is not more than 80) and end with a balance of 10 and 70 in play.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                ValidateRebet();

                int totalPrevBet = 0;
                int totalNewBet = 0;

                List<string> seats1 = new List<string>();
                foreach (var item in seatBetDict)
                {
                    totalPrevBet += item.Value;
                    seats1.Add(item.Key);
                }

                // Every current seat is drawn as zero first, so seats that are not in previousBet
                // do not keep showing old chips.
                foreach (string seat in seats1)
                {
                    seatBetDict[seat] = 0;
                    UpdateChipsOnSeat(seat, 0);
                }

                GameController.Instance.balance += totalPrevBet;
                inPlay -= totalPrevBet;

                seatBetDict.Clear();
                foreach (var item in previousBet)
                {
                    int chip = item.Value;
                    string seat = item.Key;
                    UpdateChipsOnSeat(seat, chip);
                    seatBetDict[seat] = chip;
                    totalNewBet += chip;
                }

                GameController.Instance.balance -= totalNewBet;
                inPlay += totalNewBet;

                UpdateBalance(GameController.Instance.balance);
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
    /// Adds one curChip to a seat after checking that the chip is affordable and that the new total
    /// stays within the seat's limit. On failure, nothing is moved and onError reports it.
    /// </summary>
    public void SendBetRequest(string seat,Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int chips = curChip;
                ValidateSingleBet(chips, seat);
                inPlay += chips;
                GameController.Instance.balance -= chips;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                int currentChip = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    currentChip = seatBetDict[seat];
                }
                currentChip += chips;

                seatBetDict[seat] = currentChip;
                UpdateChipsOnSeat(seat, currentChip);
            }
            catch (Exception e)
            {
                Debug.Log(e);
                onError(e);
            }
        }
    }

    /// <summary>
    /// Sets a seat to an absolute amount. Only the difference is validated: 20 on the seat and a
    /// request for 50 checks 30 against the balance and 20 + 30 = 50 against the limit. Then the
    /// old 20 is refunded and 50 charged, a net change of 30.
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
                    inPlay -= seatBetDict[seat];
                    GameController.Instance.balance += seatBetDict[seat];
                }

                inPlay += currentBet;
                GameController.Instance.balance -= currentBet;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);
                seatBetDict[seat] = currentBet;
                UpdateChipsOnSeat(seat, currentBet);
            }
            catch (Exception e)
            {
                Debug.Log((object)e);
                onError(e);
            }
        }
    }

    /// <summary>
    /// Adds curChip to ten seats in one row or column, after ValidateMultiBet has checked all ten.
    /// In section 2 a row of name "3" gives keys "30" to "39" and a column gives "03", "13" up to
    /// "93". In section 3 with tab 2, the row gives "230" to "239".
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            try
            {
                int samount = 0;
                int chips = curChip;
                string key = null;
                ValidateMultiBet(section, row, tab, name);
                for (int i = 0; i < 10; i++)
                {
                    key = null;
                    if (row)
                    {
                        if (section == 2)
                        {
                            key = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int tempAdd = (tab == 0) ? 0 : tab * 100;
                            key = (tempAdd + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                        {
                            key = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int tempAdd = (tab == 0) ? 0 : tab * 100;
                            key = (tempAdd + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                        }
                    }

                    // Each seat's new total is its old total plus one curChip, while samount
                    // collects only the added chips for the single balance change below.
                    chips = curChip;
                    if (seatBetDict.ContainsKey(key))
                    {
                        chips += seatBetDict[key];
                    }

                    UpdateChipsOnSeat(key, chips);
                    seatBetDict[key] = chips;
                    samount += curChip;
                }

                GameController.Instance.balance -= samount;
                inPlay += samount;
                UpdateBalance(GameController.Instance.balance);
                UpdateInPlayChips(inPlay);

                GroupBtnAB.RefreshInfoUI();
            }
            catch (Exception e)
            {
                Debug.Log((object)e);
                onError(e);
            }
        }
    }

    /// <summary>
    /// Copies the board into previousBet when it is not empty and sends every seat with its total
    /// as one "bet" command under "PRINTER_BET". The request is sent even when seatBetDict is
    /// empty, carrying an empty array.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray array = new SFSArray();

        if (seatBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.BET, false);

            previousBet.Clear();
            foreach (KeyValuePair<string, int> bets in seatBetDict)
            {
                previousBet.Add(bets.Key, bets.Value);
            }

        }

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
    /// Replaces one section's random bets. It removes the earlier seats of that section from the
    /// board when the new array is non-empty, refunds prevRandBets, then charges and places each
    /// new seat that is within its limit. reqChips and prevBet are not read, and the built object
    /// is not sent from here.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                foreach (string key in prevBetSeatList)
                {
                    seatBetDict.Remove(key);
                    UpdateChipsOnSeat(key, 0);
                }
            }

            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");

            // prevRandBets is the total that GenRandomBet found on this section's seats, so those
            // chips return to the balance before the new ones are charged.
            GameController.Instance.balance += prevRandBets;
            inPlay -= prevRandBets;

            int tlChips = 0;
            bool overflow = false;

            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject o in betArray)
                {
                    bool itemOverflow = false;
                    int bet = o.GetInt("bet");
                    string seat = o.GetText("seat");
                    // Seats over their limit are skipped and set overflow, so only the accepted
                    // seats are charged and one limit message covers them all.
                    switch (seat.Length)
                    {
                        case 1:
                            if (bet > GameController.Instance.singleBetLimit)
                            {
                                itemOverflow = true;
                            }
                            break;
                        case 2:
                            if (bet > GameController.Instance.doubleBetLimit)
                            {
                                itemOverflow = true;
                            }
                            break;
                        case 3:
                            if (bet > GameController.Instance.tripleBetLimit)
                            {
                                itemOverflow = true;
                            }
                            break;
                    }

                    if (!itemOverflow)
                    {
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        tlChips += bet;
                    }
                    else
                    {
                        overflow = itemOverflow;
                    }
                }
            }


            GameController.Instance.balance -= tlChips;
            inPlay += tlChips;
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);

            if (overflow)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Clears the board only during COUNTDOWN. A normal clear returns inPlay to the balance. betClr
    /// drops inPlay without a refund, which BetBtnPressed uses after the bets have been sent.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        if (gameState == GameState.COUNTDOWN)
        {
            ISFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "clear");
            if (betClr)
            {
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(GameController.Instance.balance);
            }
            else
            {
                GameController.Instance.balance += inPlay;
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(GameController.Instance.balance);
            }
            Clear();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when the new bet alone is more than the balance, and
    /// MaxLimitReachedException when the seat's total after the bet passes the limit for its key
    /// length. Example: 30 already on "47" plus a bet of 20 is checked as 50 against
    /// doubleBetLimit. Keys of other lengths get only the balance check.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        int chipsMin = bet;

        if (chipsMin > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        if (seatBetDict.ContainsKey(seat))
        {
            chipsMin += seatBetDict[seat];
        }

        switch (seat.Length)
        {
            case 1:
                if (chipsMin > GameController.Instance.singleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case 2:
                if (chipsMin > GameController.Instance.doubleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case 3:
                if (chipsMin > GameController.Instance.tripleBetLimit)
                {
                    throw new MaxLimitReachedException();
                }
                break;
        }
    }

    /// <summary>
    /// Requires balance for five chips of curChip, then runs the single-seat check with curChip on
    /// each of the seats "0" to "9". The first exception is rethrown to the caller.
    /// </summary>
    void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int n = curChip * 5;

        if (n > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        List<string> all = new List<string>();
        all.Clear();

        for (int i = 0; i < 10; i++)
        {
            string key = null;

            if (name == "E")
            {
                key = i.ToString();
                all.Add(key);
            }
            else
            {
                key = i.ToString();
                all.Add(key);
            }
        }
        foreach (string f in all)
        {
            int chips = curChip;
            try
            {
                ValidateSingleBet(chips, f);
            }
            catch (Exception e)
            {
                Debug.Log((object)e);
                throw e;
            }
        }
    }

    /// <summary>
    /// Requires balance for all ten chips at once, then checks each generated key against its own
    /// seat limit. The keys are built exactly as in SendBetArrayRequest, so a bet passes only when
    /// all ten seats can take one more curChip.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        int n = curChip * 10;
        string key = null;

        if (n > GameController.Instance.balance)
        {
            throw new NotEnoughCoinsException();
        }

        for (int i = 0; i < 10; i++)
        {
            int chips = curChip;
            key = null;
            if (row)
            {
                if (section == 2)
                {
                    key = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                }
                else if (section == 3)
                {
                    int tempAdd = (tab == 0) ? 0 : tab * 100;
                    key = (tempAdd + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {
                    key = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    int tempAdd = (tab == 0) ? 0 : tab * 100;
                    key = (tempAdd + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                }
            }

            try
            {
                ValidateSingleBet(chips, key);
            }
            catch (Exception e)
            {
                Debug.Log((object)e);
                throw e;
            }
        }
    }

    /// <summary>
    /// Counts how many random seats at curChip each would fit in the balance plus chips already on
    /// this section, since the random bet refunds those. It throws when none fit. Example: curChip
    /// 10, balance 25, 10 on the section and 5 seats give running totals 10 to 50 against 35, so 3
    /// fit. The seats drawn here are discarded; GenRandomBet draws its own.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> slots = null;
        List<string> selectedSeat = new List<string>();
        int startIndex = 0;
        int stopIndex = 0;
        if (section == 1)
        {
            startIndex = 0;
            stopIndex = GameController.Instance.section1Slots.Count;
            slots = new List<string>(GameController.Instance.section1Slots);
        }
        else if (section == 2)
        {
            startIndex = 0;
            stopIndex = GameController.Instance.section2Slots.Count;
            slots = new List<string>(GameController.Instance.section2Slots);
        }
        else if (section == 3)
        {
            // Section 3 uses only the 100 keys of the current tab, taken from section3Slots by
            // index.
            startIndex = tripleBetTabIndex * 100;
            stopIndex = (tripleBetTabIndex + 1) * 100;
            slots = new List<string>();
            for (int i = startIndex; i < stopIndex; i++)
            {
                slots.Add(GameController.Instance.section3Slots[i].ToString());
            }
        }
        else if (section == 4)
        {
            startIndex = 0;
            stopIndex = GameController.Instance.section4Slots.Count;
            slots = new List<string>(GameController.Instance.section4Slots);
        }

        int currentChips = 0;
        foreach (string seatNo in slots)
        {
            if (seatBetDict.ContainsKey(seatNo))
            {
                currentChips += seatBetDict[seatNo];
            }
        }

        // Each pick is removed from slots, so no seat is drawn twice.
        for (var i = 0; i < randBetChip; i++)
        {
            var index = UnityEngine.Random.Range(0, slots.Count);
            string randomItem = slots[index];
            selectedSeat.Add(randomItem);
            slots.Remove(randomItem);
        }

        int newBalanceChips = 0;
        int possibleBets = 0;
        // Running totals only rise, so the affordable picks always form a prefix and possibleBets
        // is the length of that prefix.
        foreach (string seatNo in selectedSeat)
        {
            newBalanceChips += curChip;
            if (newBalanceChips <= GameController.Instance.balance + currentChips)
            {
                possibleBets++;
            }
        }

        if (possibleBets <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when the board is empty or the first seat's value alone is
    /// more than the balance, the same prefix rule SendDoubleRequest then applies.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int currentBets = 0;
        List<string> choices = new List<string>();

        foreach (var item in seatBetDict)
        {
            currentBets += item.Value;
            if (currentBets <= GameController.Instance.balance)
            {
                choices.Add(item.Key);
            }
        }
        if (choices.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Same check as ValidateDoubleBet. It uses one times each stake, not the two times that
    /// SendTripleRequest charges.
    /// </summary>
    public void ValidateTripleBet()
    {
        int currentBets = 0;
        List<string> choices = new List<string>();

        foreach (var item in seatBetDict)
        {
            currentBets += item.Value;
            if (currentBets <= GameController.Instance.balance)
            {
                choices.Add(item.Key);
            }
        }
        if (choices.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// With an empty previousBet the total is 0, so the check passes and the rebet only clears the
    /// board.
    /// </summary>
    public void ValidateRebet()
    {
        int chipInBet = 0;
        foreach (var item in seatBetDict)
        {
            chipInBet += item.Value;
        }

        int possibleBetValue = 0;
        foreach (var item in previousBet)
        {
            possibleBetValue += item.Value;
        }

        // The previous bet's total is compared with the balance plus the chips currently on the
        // board, which the rebet refunds first.
        if (possibleBetValue > GameController.Instance.balance + chipInBet)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Ticks once per second while time remains and the phase is COUNTDOWN or STOP_BETTING. At 15
    /// seconds it plays the last-chance cue, at 5 it refunds in-play chips and stops betting, and
    /// at 0 it switches to STOP_COUNTDOWN, which ends the loop.
    /// </summary>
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

            if (gameTime == 5)
            {
                //reverted inplay to balance
                GameController.Instance.balance += inPlay;
                seatBetDict.Clear();

                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateBalance(GameController.Instance.balance);

                // Clear(true) also runs clrAction with timeOver set, so INFO is disabled from here
                // until a result or reset turns it back on.
                Clear(true);
            }

            if (gameTime <= 5)
            {
                if (gameTime == 5)
                {
                    gameState = GameState.STOP_BETTING;
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }
            }

            // The loop condition would end the loop at zero anyway; setting STOP_COUNTDOWN also
            // makes every Send* method ignore input until a reset.
            if (gameTime <= 0)
            {
                gameState = GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Clamps at zero: 1 second left minus 3 gives 0, not -2. The hide flag is not read.
    /// </summary>
    public void UpdateGameTimer(int seconds, bool hide)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0) gameTime = 0;
        }
    }

    /// <summary>
    /// Locks the board for the rest of the round. It enters STOP_BETTING, closes the info panel and
    /// group buttons, turns leftTxt red and disables every play button except BET. With
    /// notification the status message and blockers come from UpdateMsg; without it only the
    /// blockers are shown.
    /// </summary>
    public void DisableUI(bool notification = true)
    {
        DisableInputFields();
        gameState = GameState.STOP_BETTING;

        if (notification)
        {
            UpdateMsg();

        }
        else
        {
            EnableBlocker(true);
        }

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        OnCloseInfoDialog();

        EnableArrayBtn(GroupBtnAB.ButtonStateG.DISABLE);

        UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));

        EnablePlayButton(ButtonType.CLEAR, false);
        EnablePlayButton(ButtonType.DOUBLE, false);
        EnablePlayButton(ButtonType.INFO, false);
        EnablePlayButton(ButtonType.REPEAT, false);
        EnablePlayButton(ButtonType.TRIPLE, false);
        EnableInfoAnimation(false);
    }

    /// <summary>
    /// Fades the image's colour over 0.3 seconds with LeanTween; a null image is ignored.
    /// </summary>
    public void UpdateTxtColor(Image text, Color32 color)
    {
        if (text != null)
        {
            LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
    }

    /// <summary>
    /// The seat must exist as a named scene object, or the GetComponent call throws; objects
    /// without BetButtonAB are ignored.
    /// </summary>
    public void OnUndo(string seatNo, int chip)
    {
        int length = seatNo.Length;
        length = seatNo.Length;

        if (GameObject.Find(seatNo).GetComponent<BetButtonAB>())
        {
            BetButtonAB seat = GameObject.Find(seatNo).GetComponent<BetButtonAB>();
            seat.OnUndo(chip);
        }
    }

    /// <summary>
    /// Hides any shown win amount before redrawing chips, then passes the seat's total to its
    /// button. The seat must exist as a named scene object, or the lookup throws.
    /// </summary>
    public void UpdateChipsOnSeat(string seatNo, int chip)
    {
        int length = seatNo.Length;

        winTxt.text = string.Empty;
        EnableWinLabel(false);

        BetButtonAB seat = new BetButtonAB();

        if (GameObject.Find(seatNo).GetComponent<BetButtonAB>())
        {
            seat = GameObject.Find(seatNo).GetComponent<BetButtonAB>();
            seat.valueUpdates(chip);
        }
    }

    /// <summary>
    /// Used after a clear response: it blanks the history rows, empties the board and returns to
    /// the first chip.
    /// </summary>
    public void ClearGame()
    {
        ClearHistory();
        Clear();
        Reset();
    }

    /// <summary>
    /// Empties the dictionary before clrAction, so clrAction always sees a zero total from here.
    /// </summary>
    public void Clear(bool timeOver = false)
    {
        seatBetDict.Clear();
        clrAction(timeOver);
    }

    /// <summary>
    /// Keys follow list order from 0, the same numbering that ShowSpinHistory uses as row index.
    /// </summary>
    void UpdateSpinHistory(List<SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int n = 0;
        foreach (SpinHistory sp in dt)
        {
            spinHistoryDict.Add(n, sp);
            n++;
        }
    }

    /// <summary>
    /// Passes the first two characters of each lucky number with its bonus and draw time; entries
    /// at index 10 or more are dropped by UpdateGamePlayHistory.
    /// </summary>
    public void ShowSpinHistory()
    {
        foreach (KeyValuePair<int, SpinHistory> g in spinHistoryDict)
        {
            string number = g.Value.luckyNo;
            var newString = (number).Substring(0, 2);
            UpdateGamePlayHistory(g.Key, newString, g.Value.bonusSpin, g.Value.drawTime);
        }
    }

    /// <summary>
    /// A bonus of 1 is passed only to fill the argument; empty data blanks the row regardless.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty, 1);
        }

        spinHistoryDict.Clear();
    }

    /// <summary>
    /// Polls every frame until the countdown reaches zero, so a result can arrive early and still
    /// spin only when the round ends. The win amount is written to the label before the spin
    /// starts.
    /// </summary>
    IEnumerator WaitForGameOver(string lucky, int winAmount, int andarWin, int baharWin, int doubleWin, bool hasWin)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        if (hasWin)
        {
            UpdateWonChips(string.Empty + winAmount);
        }
        else
        {
            UpdateWonChips(string.Empty);
        }

        highlight.GetComponent<HighlightAB>().Reset();

        StartWheelRotation(lucky, winAmount, andarWin, baharWin, doubleWin);
    }

    /// <summary>
    /// Draws chip distinct seats from the section, builds a bet of curChip for each affordable one
    /// in draw order, and hands them to SendRandomBetRequest together with the section's current
    /// total and seats. The chip argument is a seat count, not a chip value: the 25 button bets
    /// curChip on 25 seats. Any exception reports through onError and returns NONE.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int totalNewBalanceBets = 0;
        ISFSArray array = new SFSArray();

        int currentBets = 0;

        try
        {
            ValidateRandBet(section, chip);

            List<string> slots = null;
            List<string> selectedSeat = new List<string>();

            int startIndex = 0;
            int stopIndex = 0;
            if (section == 1)
            {
                startIndex = 0;
                stopIndex = GameController.Instance.section1Slots.Count;
                slots = new List<string>(GameController.Instance.section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                stopIndex = GameController.Instance.section2Slots.Count;
                slots = new List<string>(GameController.Instance.section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                stopIndex = (tripleBetTabIndex + 1) * 100;
                slots = new List<string>();
                for (int i = startIndex; i < stopIndex; i++)
                {
                    slots.Add(GameController.Instance.section3Slots[i].ToString());
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                stopIndex = GameController.Instance.section4Slots.Count;
                slots = new List<string>(GameController.Instance.section4Slots);
            }

            // Seats of this section that already hold chips are listed so SendRandomBetRequest can
            // remove them and refund their total.
            List<string> prevSeatList = new List<string>();
            foreach (string seatNo in slots)
            {
                if (seatBetDict.ContainsKey(seatNo))
                {
                    currentBets += seatBetDict[seatNo];
                    prevSeatList.Add(seatNo);
                }
            }

            for (var i = 0; i < chip; i++)
            {
                var index = UnityEngine.Random.Range(0, slots.Count);
                string randomItem = slots[index];
                selectedSeat.Add(randomItem);
                slots.Remove(randomItem);
            }



            // The same rising running total as in ValidateRandBet, so the array holds the
            // affordable prefix of the drawn seats.
            foreach (string seatNo in selectedSeat)
            {
                totalNewBalanceBets += curChip;

                if (totalNewBalanceBets <= GameController.Instance.balance + currentBets)
                {
                    SFSObject obj = new SFSObject();
                    obj.PutText("seat", seatNo);
                    obj.PutInt("bet", curChip);
                    array.AddSFSObject(obj);
                }
            }

            SendRandomBetRequest(section, array, tripleBetTabIndex, currentBets, prevSeatList, totalNewBalanceBets, currentBets);
        }
        catch (Exception e)
        {
            onError(e);
            return RandomBet.NONE;
        }

        // FULL means every picked seat was affordable, and PARTIAL means only some were.
        if (totalNewBalanceBets <= GameController.Instance.balance + currentBets)
        {
            return RandomBet.FULL;
        }
        else if (array.Count > 0)
        {
            return RandomBet.PARTIAL;
        }
        else
        {
            return RandomBet.NONE;
        }
    }

    /// <summary>
    /// Applies one seat's result from the response: balance, in-play and the seat's total are all
    /// replaced with the returned values.
    /// </summary>
    public void UIUpdate(ISFSObject dt)
    {
        int chips = dt.GetInt("bet");
        string seat = dt.GetText("seatno");
        GameController.Instance.balance = dt.GetInt("balance");
        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(dt.GetInt("inplay"));

        seatBetDict[seat] = chips;
        int length = seat.Length;

        if (GameObject.Find(seat).GetComponent<BetButtonAB>())
        {
            BetButtonAB seatB = GameObject.Find(seat).GetComponent<BetButtonAB>();
            seatB.valueUpdates(chips);
        }
    }

    /// <summary>
    /// Fixes the two result digits on the wheel scripts, starts the delayed result reveal, spins
    /// both digit wheels and the centre wheel, then starts the Highlight timeline. luckyNo needs
    /// two leading digit characters, or int.Parse throws.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int andarW, int baharW, int doubleW)
    {
        LeanTween.alpha(this.Result.GetComponent<RectTransform>(), 1, 0.1f).setOnComplete(() =>
        {
            LeanTween.cancel(this.Result.GetComponent<RectTransform>());
        });

        wheel.GetComponent<WheelAB>().CancelTweens();

        string num = luckyNo.Substring(0, 1);
        var firstNum = int.Parse(((object)num).ToString());

        num = luckyNo.Substring(1, 1);
        var secondNum = int.Parse(((object)num).ToString());



        AudioManager.Instance.wheelSpinSound.Play();

        this.Result.GetComponent<Text>().text = " ";

        spinScriptCS2.temp = firstNum;
        spinScriptCS3.temp = secondNum;

        // Started before the wheels, so its eight-second delay counts from the same moment the
        // spin begins.
        ShowResultTxt(luckyNo, totalWon);

        spinScriptCS2.startRotation(firstNum.ToString(), 2);
        spinScriptCS3.startRotation(secondNum.ToString(), 3);

        wheel.GetComponent<WheelAB>().StartCenterWheelRotation("2xAnim");

        StartCoroutine(Highlight(firstNum.ToString(), secondNum.ToString(), totalWon, andarW, baharW, doubleW));
    }

    /// <summary>
    /// Result timeline: at 5 s the highlight appears and a win sound plays, at 6 s the outer digit
    /// shows, and at 7.6 s the inner digit, frame, slot marks and history update appear. At 8.6 s
    /// the timer bar refills, and at 11.6 s the overlays hide and the grid resets.
    /// </summary>
    IEnumerator Highlight(string outer, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(5f);

        highlight.SetActive(true);
        if (totalWon > 0)
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(Effects.WIN_AB);
        }

        yield return new WaitForSeconds(1f);

        highlight.GetComponent<HighlightAB>().midHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<HighlightAB>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;

        ScalePowerModeOnSpin();

        yield return new WaitForSeconds(1.6f);

        highlight.GetComponent<HighlightAB>().innerHighlight.SetActive(true);
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        highlight.GetComponent<HighlightAB>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
        highlight.GetComponent<HighlightAB>().PlayHighlightAnim();

        highlight.GetComponent<HighlightAB>().frame.SetActive(true);

        // Amounts are passed by position, so the andarW, baharW and doubleW of StartWheelRotation
        // arrive as andarWin, baharWin and doubleWin even though the parameter names in between
        // differ.
        HighlightWonNumber(outer + inner, totalWon, single, doubleW, triple);

        wheel.GetComponent<WheelAB>().StopCenterWheelRotation("centreWheelAnim");
        // Reads the total just set by HighlightWonNumber; coins are thrown for totals of 900 or
        // more.
        if (totalBetWinChips >= 900)
        {
            wheel.GetComponent<WheelAB>().ThrowCoins();
        }

        ShowPowerModeAfterSpin();

        ShowSpinHistory();

        yield return new WaitForSeconds(1f);
        timerBg.color = Color.green;
        UpdateTimerBar(0);

        yield return new WaitForSeconds(3f);

        winSingleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.SetActive(false);

        // Bets still on the board after the spin become the new previousBet; an empty board leaves
        // the old one in place.
        if (seatBetDict.Count > 0)
        {
            previousBet.Clear();
            foreach (KeyValuePair<string, int> bets in seatBetDict)
            {
                previousBet.Add(bets.Key, bets.Value);
            }
        }

        // Every slot returns to "Idle" with its chips cleared, and DOUBLE numbers are recoloured
        // by redBtn, undoing the black that HighlightWonNumber set on the winning slot.
        foreach (BetButtonAB groupB in betButtons)
        {
            groupB.Clear();
            groupB.GetComponent<Animator>().Play("Idle");

            if (groupB.buttonSection == BetButtonAB.ButtonSection.DOUBLE)
            {
                if (groupB.GetComponent<BetButtonAB>().redBtn)
                {
                    groupB.transform.GetChild(1).GetComponent<Text>().color = new Color32(176, 19, 176, 255);
                }
                else
                {
                    groupB.transform.GetChild(1).GetComponent<Text>().color = new Color32(0, 153, 0, 255);
                }
            }
        }
    }

    /// <summary>
    /// Hides the result text and loads it with the number now; Res reveals it eight seconds later.
    /// </summary>
    void ShowResultTxt(string number, int totalWin)
    {
        this.Result.gameObject.SetActive(false);
        this.Result.GetComponent<Text>().text = number;
        EnableWinLabel(false);
        StartCoroutine(Res(number, totalWin));
    }
    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the reveal comes after eight real seconds
    /// even if game time is slowed or paused.
    /// </summary>
    IEnumerator Res(string number, int totalWin)
    {
        yield return new WaitForSecondsRealtime(8f);

        // The clear inside only acts when gameState is COUNTDOWN at this moment.
        ClearBtnPressed();
        AudioManager.Instance.wheelSpinSound.Stop();

        LeanTween.cancel(this.Result.gameObject);
        // Scales the text to zero instantly, then shows it and grows it to full size over 0.3
        // seconds, so it pops in rather than appearing at full size.
        LeanTween.scale(this.Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
        {
            this.Result.gameObject.SetActive(true);
            LeanTween.scale(this.Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
        });

        UpdateBalance(GameController.Instance.balance);
        UpdateInPlayChips(inPlay);
    }

    /// <summary>
    /// Needs selectedChip[0] to carry a BetChipAB, as Init does.
    /// </summary>
    public void Reset()
    {
        curChip = selectedChip[0].GetComponent<BetChipAB>().chips;
    }

    /// <summary>
    /// Ends StartCountdown at its next check and makes every Send* method ignore input until the
    /// state changes.
    /// </summary>
    public void StopGame()
    {
        gameState = GameState.STOP_COUNTDOWN;
    }
}
