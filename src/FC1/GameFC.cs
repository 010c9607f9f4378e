/*
 * Runs one betting round of a 52-seat card game inside Unity. `ChangeState` moves the round
 * through INITIATED, COUNTDOWN, STOP_BETTING, SPINNING and SHOWING_RESULT. The server's
 * `Update*Response` callbacks supply the time, history, bets and results, and `StartCountdown`
 * ticks `gameTime` down once a second. Bets are kept locally in `seatBetDict` as seat name to
 * total stake, and each stake moves from `balance` into `inPlay` when placed. `SendAllBetRequest`
 * then ships every stake in one request. `balance` lives in the shared `Aptitude.GameController`
 * instance, and `Init` must run first because it creates the bet dictionaries and triggers
 * creation of the seat buttons.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using Sfs2X.Entities;

namespace FC1 {

	/// <summary>
	/// Makes Unity add an `AudioManager_FC` next to this component. The `audioManager` property
	/// looks one up with `GetComponent` on every access, so it always finds one.
	/// </summary>
	[RequireComponent(typeof(AudioManager_FC))]
	public class GameFC : MonoBehaviour, GameCentre {

		/// <summary>
		/// Current phase of the round. `StartCountdown` keeps ticking only in COUNTDOWN or
		/// STOP_BETTING, and every `Send*` bet method acts only in COUNTDOWN.
		/// </summary>
		private GameState gameState;
		/// <summary>
		/// Set only in `Init`, to PRINT. It decides whether the bet button is shown, whether bets
		/// go out as "bet" or "PRINTER_BET", and whether a clear refunds the stakes.
		/// </summary>
		private GameDeviceType deviceType;
		/// <summary>
		/// Set to SESSION whenever betting opens and to SPINNING when a result arrives.
		/// </summary>
		private GameSpinState gameSpinState;

		// Components
		internal AudioManager_FC audioManager { get { return GetComponent<AudioManager_FC>(); } }

		[Header("Wheel Components")]
		public WheelController_FC wheelController;

		[Header("Button Components")]
		public GameObject buttonPrefab;
		[Space]
		public Sprite normalButtonBg;
		public Sprite betButtonBg;
		[Space]
		public Transform betBtnContainer;
		[Space]
		[Header("Buttons")]
		public Button clearBtn;
		public Button repeatBtn;
		public Button doubleBtn;
		public Button infoBtn;
		/// <summary>
		/// Visible only on PRINT devices. There it is the way stakes reach the server.
		/// </summary>
		public Button betBtn;

		[Space]
		[Header("Bet Chips")]
		public BetChipController_FC betChipsController;

		[Space]
		[Header("Timer Components")]

		[Range(0, 180)]
		public float gameTime;
		public int totalGameTime;
		/// <summary>
		/// Denominator of the timer fill. With 60 here and 15 seconds left, `fillAmount` is 1 -
		/// 15/60 = 0.75.
		/// </summary>
		public int gameTimeLimit;
		public string gameName;
		public string gameID;
		[Space]
		public Color normalTimeColor;
		public Color lastChanceTimeColor;
		public Color noBetTimeColor;
		[Space]
		public Text timerTxt;
		public Image timerBg;
		[Space]
		public Text inplayTxt;
		public Text winLabelTxt;
		/// <summary>
		/// Shows the round's win; hidden through its `enabled` flag at init and whenever a seat's
		/// chips change.
		/// </summary>
		public Text winTxt;
		public Text balanceTxt;
		public Text roomIDTxt;

		[Space]
		[Header("StatusMsg")]
		public InstructionPanel_FC instructionPanel;

		[Space]
		public Sprite[] CardSuiteI;

		[Space]
		public ScoreCard_FC scoreCard;

		[Space]
		public GameObject buttonBlocker;

		[Space]
		[Header("Info Components")]
		public Transform infoLayer;
		public Windialog_FC winDialog;
		public InfoPanel infoPanel;

		/// <summary>
		/// Chips taken from `balance` this round and not yet refunded or settled. Every bet method
		/// moves the same amount between the two, so their sum stays fixed until a clear.
		/// </summary>
		private int inPlay;

		public string[] CardValueI = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

		public string gameIDMark;

		[HideInInspector] public string nextSpin, nextSpinHis;
		[HideInInspector] public string ticketID;
		/// <summary>
		/// Keyed by position 0, 1, 2… in the server's list. At init, entry 0 also sets the wheel's
		/// resting position.
		/// </summary>
		private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

		/// <summary>
		/// Passed to the wheel with `bonusValue` when the spin starts; the init response forces
		/// `bonusValue` to 1 when there is no bonus.
		/// </summary>
		public bool bonusSpin;
		public int bonusValue;

		/// <summary>
		/// Both win fields are filled by `StartLuckyDraw` and read on entering SHOWING_RESULT.
		/// </summary>
		private TotalWinAmount winTotal;
		internal int totalWinAmount;
		/// <summary>
		/// Seat name of the result, such as "07". SHOWING_RESULT finds the winning button by this
		/// name among `betBtnContainer`'s children.
		/// </summary>
		internal string winNumer;

		/// <summary>
		/// Per-seat caps from the init response, chosen by seat-name length. Seats "00" to "09" are
		/// checked against `doubleBetLimit`, and "010" to "012" against `tripleBetLimit`.
		/// </summary>
		private int singleBetLimit, doubleBetLimit, tripleBetLimit;

		public Text currentTime, currentDate;
		public Text gameVersion;
		public Button[] randButton;
		/// <summary>
		/// All 52 seat names. `InitSec1BetSlots` appends them on each INITIATED entry without
		/// clearing the list first.
		/// </summary>
		public List<string> section1Slots = new List<string>();

		/// <summary>
		/// Removed from by ticket ID in `UpdateDeleteResponse`.
		/// </summary>
		public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();

		/// <summary>
		/// How many seats each random-bet button covers, paired by index with `randButton`. That
		/// array may hold at most four buttons.
		/// </summary>
		private int[] randomBetValues = new int[] { 5, 10, 15, 20};

		public List<int> allClaimTickets = new List<int>();

		[Header("Printer Components")]
		public GameObject drawTimePanel;
		public Text drawTime;

		[Space]
		public Sprite rulesPage;
		public GameObject balanceAnim;

		/// <summary>
		/// Kept so a newer result can stop an older waiting coroutine before starting its own.
		/// </summary>
		IEnumerator waitForGame;
		/// <summary>
		/// Kept so a round reset can stop the running countdown before a new one starts.
		/// </summary>
		IEnumerator countdownTimerCo;


		[Space]
		readonly object lock_ = new object();

		[Space]
		internal static List<Button_FC> betButtons = new List<Button_FC>();

		public int gameTimeR { get; set; }

		public string gameNameR { get {
				return gameName;
			}
		}

		/// <summary>
		/// Seat name to total chips staked this round. It is null until `Init`, and `Clear` empties
		/// it.
		/// </summary>
		public Dictionary<string, int> seatBetDict { get; set; }
		public Dictionary<string, int> groupBetDict { get; set; }
		/// <summary>
		/// Snapshot of the last round's bets that Repeat replays. It is copied when PRINT bets are
		/// sent and at a round reset if any bets exist.
		/// </summary>
		public Dictionary<string, int> previousBet { get; set; }
		public Dictionary<string, int> previousGroupBet { get; set; }

		/// <summary>
		/// Reads and writes the chip controller's selection; this class stores no chip value of its
		/// own.
		/// </summary>
		public int curChip {
			get {
				return betChipsController.curSelectedChip;
			}
			set {
				betChipsController.curSelectedChip = value;
			}
		}

		int GameCentre.inplay {
			get {
				return inPlay;
			}
			set {
				inPlay = value;
			}
		}

		/// <summary>
		/// Stored in the `GameController` singleton, so a change here is seen app-wide. Setting it
		/// does not refresh the display; `UpdateBalance` does that.
		/// </summary>
		public int balance {
			get {
				return Aptitude.GameController.Instance.balance;
			}
			set {
				Aptitude.GameController.Instance.balance = value;
			}
		}

		/// <summary>
		/// Refreshes the clock every frame. "hh … tt" gives 12-hour time with an AM/PM marker.
		/// </summary>
		private void Update() {
			currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
			currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
		}

		/// <summary>
		/// Stores the new state first and then runs that state's entry actions. STOP_COUNTDOWN has
		/// no case, so entering it only ends the countdown loop.
		/// </summary>
		private void ChangeState(GameState gameS) {
			gameState = gameS;

			switch (gameS) {
				// Full reset for a fresh table: wires the buttons, builds the 52 seats, clears
				// chips and counters, and disables every play button until the countdown enables
				// them.
				case GameState.INITIATED:
					gameSpinState = GameSpinState.SESSION;
					switch (deviceType) {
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
					betButtons.Clear();

					// Each button first runs its action and then plays a sound. `PlayMusic` stays
					// silent while `gameState` holds the enum's zero value.
					clearBtn.onClick.AddListener(() => { OnClearBtnClick(); PlayMusic(Music.UNDO); });
					doubleBtn.onClick.AddListener(() => { OnDoubleBtnClick(); PlayMusic(Music.CHIPS); });
					repeatBtn.onClick.AddListener(() => { OnRepeatBtnClick(); PlayMusic(Music.CHIPS); });
					infoBtn.onClick.AddListener(() => { OnInfoBtnClick(); PlayMusic(Music.CHIPS); });
					betBtn.onClick.AddListener(() => { OnBetBtnClick(); PlayMusic(Music.CHIPS); });

					EnablePlayButton(ButtonType.INFO, false);
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					EnablePlayButton(ButtonType.DOUBLE, false);
					EnablePlayButton(ButtonType.BET, false);

					wheelController.Reset();
					InitButtonPanels();
					EnableBlocker(true);
					InitSec1BetSlots();
					// Each random button gets its own seat count from `randomBetValues`, always in
					// section SEC1.
					InitRandomBetButton(randButton, randomBetValues, (int)BetSections.SEC1);
					scoreCard.Reset();

					betChipsController.ResetChips();
					betChipsController.SelectChip(0);

					UpdateInPlayChips(0);
					UpdateWinChips(0);

					EnableWinLabel(false);

					winDialog.DisablePanel();
					balanceAnim.SetActive(false);
					// Shows the stored balance; it does not change it.
					UpdateBalance(balance);
					UpdateStatusMsg(string.Empty);

					break;
				case GameState.COUNTDOWN:
					// The info panel is closed and the Info button becomes usable; the other
					// buttons are enabled in `EnableBettingState`.
					infoPanel.EnablePanel(false);
					EnablePlayButton(ButtonType.INFO, true);
					break;
				case GameState.STOP_BETTING:
					// Stakes never sent with Bet are refunded and dropped when betting closes.
					switch (deviceType) {
						case GameDeviceType.PRINT:
						case GameDeviceType.NORMAL:
							balance += inPlay;
							seatBetDict.Clear();
							inPlay = 0;
							UpdateInPlayChips(inPlay);
							UpdateBalance(balance);
							// Resets the seat buttons and disables Clear and Double, because the
							// stakes were just dropped.
							Clear();
							break;
					}

					PlayMusic(Music.NO_MORE_BET);

					infoPanel.EnablePanel(false);
					// From here until the next reset, the blocker covers the board and the seat
					// inputs are off.
					EnableBlocker(true);
					DisablePlay(true);
					DisableInputFields();
					SwitchSpritePlayWin(false);

					EnablePlayButton(ButtonType.INFO, false);
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					EnablePlayButton(ButtonType.DOUBLE, false);

					break;
				case GameState.SPINNING:
					// Clears the previous result's highlight before the new spin.
					wheelController.highlight.ResetResult();
					break;

				case GameState.SHOWING_RESULT:
					// `winNumer` must already hold a seat name here, because it is looked up right
					// after.
					EnableWinLabel(true);

					scoreCard.ShowSpinHistory(spinHistoryDict);
					// `Transform.Find` with a plain name searches only direct children. If no
					// button has that name it returns null, and reading `.gameObject` then throws.
					GameObject luckyBtn = betBtnContainer.transform.Find(winNumer).gameObject;

					// Only a positive win lights the wheel, swaps the winning seat's background,
					// fills the win dialog and plays the balance animation.
					if (totalWinAmount > 0) {
						wheelController.highlight.PlayHighlightAnim();
						UpdateStatusMsg(Constants_FC.YOU_WIN);
						SwitchSpritePlayWin(true);
						PlayMusic(Music.WIN);
						luckyBtn.GetComponent<Image>().sprite = betButtonBg;
						wheelController.highlight.HighLightBG.SetActive(true);
						winDialog.SetWinData(totalWinAmount, winTotal);
						balanceAnim.SetActive(true);
					}

					//Coin Throwing Animation
					if (totalWinAmount >= 900) {
						// The threshold applies to the round's total win. A win of 500 is
						// highlighted but throws no coins; 900 or more does both.
						wheelController.ThrowCoins();
					}

					UpdateBalance(balance);
					

					// Leaving the game is offered only once a result is on screen.
					UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

					// An auto-claim print starts only when printing, auto-claim and claim printing
					// are all switched on.
					if (UIManager.Instance.Print && Aptitude.GameController.Instance.AutoClaim && UIManager.Instance.claimPrint)
						Aptitude.GameController.Instance.loadHistory(PrinterJob.PrintType.AUTO_CLAIM);


					break;
			}
		}

		/// <summary>
		/// Builds seat names as the suit digit followed by the rank index 0 to 12. That gives "00"
		/// to "09", then "010", "011" and "012" for the highest ranks, so names are two or three
		/// characters long.
		/// </summary>
		private void InitSec1BetSlots() {
			for (int i = 0; i < 13; i++) {
				section1Slots.Add("0" + i);
			}
			for (int i = 0; i < 13; i++) {
				section1Slots.Add("1" + i);
			}
			for (int i = 0; i < 13; i++) {
				section1Slots.Add("2" + i);
			}
			for (int i = 0; i < 13; i++) {
				section1Slots.Add("3" + i);
			}
		}

		/// <summary>
		/// Switches off the typed-in stake field on every registered seat button.
		/// </summary>
		internal void DisableInputFields() {
			foreach (var item in betButtons) {
				item.DisableInputField();
			}
		}

		private void EnableBlocker(bool v) {
			buttonBlocker.SetActive(v);
		}

		/// <summary>
		/// Opens betting. Repeat is enabled only if a previous bet exists, and `inPlay` is zeroed
		/// before `SendClearRequest`, so that call refunds nothing and only clears the seats.
		/// `SendClearRequest` acts only in COUNTDOWN, which every caller sets first.
		/// </summary>
		private void EnableBettingState() {
			UpdateBalance(balance);
			UpdateStatusMsg(Constants_FC.PLACE_YOUR_CHIPS);
			audioManager.PlayMusic(Music.PLACE_BETS);
			if (previousBet.Count > 0) {
				EnablePlayButton(ButtonType.REPEAT, true);
			}
			EnablePlayButton(ButtonType.INFO, true);
			inPlay = 0;
			ResetBetButtons();
			seatBetDict.Clear();
			EnableBlocker(false);
			UpdateInPlayChips(inPlay);
			SendClearRequest();
			wheelController.ShowBonusOnReset();
			gameSpinState = GameSpinState.SESSION;
		}

		/// <summary>
		/// Must run before any bet or response method, since those read the dictionaries created
		/// here. It ends by entering INITIATED, which builds the seats and wires the buttons.
		/// </summary>
		public void Init(string gID) {
			AudioManager.Instance.Mute(false);
			seatBetDict = new Dictionary<string, int>();
			previousBet = new Dictionary<string, int>();
			groupBetDict = new Dictionary<string, int>();
			previousGroupBet = new Dictionary<string, int>();
			deviceType = GameDeviceType.PRINT;
			gameID = gID;
			ChangeState(GameState.INITIATED);
		}

		private void InitButtonPanels() {
			InitSingleButtons();
		}

		/// <summary>
		/// Creates 13 seats for each of four suits. Each button's object name equals its seat,
		/// which lets `GameObject.Find(seat)` locate it later; its label comes from `cardName` and
		/// its suit from `CardSuiteI`.
		/// </summary>
		private void InitSingleButtons() {
			for (int i = 0; i < 13; i++) {
				string seatNo = "0" + i;
				GameObject temp = Instantiate(buttonPrefab, betBtnContainer);
				temp.name = seatNo;
				temp.GetComponent<Button_FC>().seat = seatNo;
				temp.GetComponent<Button_FC>().DisableInputField();
				temp.GetComponent<Image>().sprite = normalButtonBg;
				temp.GetComponent<Button_FC>().suiteImg.sprite = CardSuiteI[0];
				temp.GetComponent<Button_FC>().valueTxt.text = cardName(i);
				temp.GetComponent<Button_FC>().valueChipG.SetActive(false);
				temp.GetComponent<Button_FC>().InitButton();
			}
			for (int i = 0; i < 13; i++) {
				string seatNo = "1" + i;
				GameObject temp = Instantiate(buttonPrefab, betBtnContainer);
				temp.name = seatNo;
				temp.GetComponent<Button_FC>().seat = seatNo;
				temp.GetComponent<Button_FC>().DisableInputField();
				temp.GetComponent<Image>().sprite = normalButtonBg;
				temp.GetComponent<Button_FC>().suiteImg.sprite = CardSuiteI[1];
				temp.GetComponent<Button_FC>().valueTxt.text = cardName(i);
				temp.GetComponent<Button_FC>().valueChipG.SetActive(false);
				temp.GetComponent<Button_FC>().InitButton();
			}
			for (int i = 0; i < 13; i++) {
				string seatNo = "2" + i;
				GameObject temp = Instantiate(buttonPrefab, betBtnContainer);
				temp.name = seatNo;
				temp.GetComponent<Button_FC>().seat = seatNo;
				temp.GetComponent<Button_FC>().DisableInputField();
				temp.GetComponent<Image>().sprite = normalButtonBg;
				temp.GetComponent<Button_FC>().suiteImg.sprite = CardSuiteI[2];
				temp.GetComponent<Button_FC>().valueTxt.text = cardName(i);
				temp.GetComponent<Button_FC>().valueChipG.SetActive(false);
				temp.GetComponent<Button_FC>().InitButton();
			}
			for (int i = 0; i < 13; i++) {
				string seatNo = "3" + i;
				GameObject temp = Instantiate(buttonPrefab, betBtnContainer);
				temp.name = seatNo;
				temp.GetComponent<Button_FC>().seat = seatNo;
				temp.GetComponent<Button_FC>().DisableInputField();
				temp.GetComponent<Image>().sprite = normalButtonBg;
				temp.GetComponent<Button_FC>().suiteImg.sprite = CardSuiteI[3];
				temp.GetComponent<Button_FC>().valueTxt.text = cardName(i);
				temp.GetComponent<Button_FC>().valueChipG.SetActive(false);
				temp.GetComponent<Button_FC>().InitButton();
			}
		}	

		private void InitRandomBetButton(Button[] randButtons, int[] secRandBetChips, int section) {
			for (int i = 0; i < randButtons.Length; i++) {
				// Copying the loop values into locals gives each lambda its own chip count and
				// button, instead of sharing the loop variable.
				int randomChip = secRandBetChips[i];
				var randButton = randButtons[i];
				randButtons[i].onClick.AddListener(() => {
					RandBet(section, randomChip, randButton);
				});
			}
		}

		/// <summary>
		/// Reacts to a random-bet press. No alert is shown for FULL; an alert is shown for PARTIAL
		/// and NONE. A validation failure is already reported by `OnError`, and its status then
		/// comes back as FULL, so no second alert follows.
		/// </summary>
		public void RandBet(int section, int randomChip, Button button) {
			Debug.Log("section: " + section + ", chip: " + randomChip);
			PlayMusic(Music.BUTTON); 
			RandomBet randBetStatus = GenRandomBet(section, randomChip, OnError);

			bool insufficientBalance = false;
			bool partialBet = false;

			switch (randBetStatus) {
				case RandomBet.FULL:
					insufficientBalance = true;
					break;
				case RandomBet.PARTIAL:
					insufficientBalance = true;
					partialBet = true;
					break;
				case RandomBet.NONE:
					insufficientBalance = false;
					break;
				default:
					break;
			}

			if (!insufficientBalance || partialBet) {
				UpdateStatusMsg(Constants_FC.NOT_ENOUGH_POINTS);
				UIManager.Instance.ShowAlertDialog("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
			}
		}

		/// <summary>
		/// Places bets on `chip` distinct random seats of the section at the current chip value,
		/// replacing any stakes already on that section. The budget is `balance` plus those
		/// existing stakes, since `SendRandomBetRequest` refunds them first. `ValidateRandBet`
		/// draws its own separate random seats only to check that at least one seat is affordable.
		/// </summary>
		public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError) {
			int chipsReq = 0;
			ISFSArray reqBetArray = new SFSArray();
			int prevChipsReq = 0;
			int freeBalance = balance;

			try {
				// Throws `NotEnoughCoinsException` when not even one seat fits the budget. The
				// catch below passes it to `onError`, and `chipsReq` stays 0.
				ValidateRandBet(section, chip);
				List<string> targetSecArr = null;
				List<string> randBetSlots = new List<string>();
				int totalSecSize = 0;

				if (section == (int)BetSections.SEC1) {
					totalSecSize = section1Slots.Count;
					targetSecArr = new List<string>(section1Slots);
				}

				List<string> prevBetSeatList = new List<string>();
				// Totals the chips already on this section and remembers which seats hold them, so
				// they can be refunded and cleared before the new bets.
				foreach (string seatNo in targetSecArr) {
					if (seatBetDict.ContainsKey(seatNo)) {
						prevChipsReq += seatBetDict[seatNo];
						prevBetSeatList.Add(seatNo);
					}
				}

				// Draws without replacement, so the chosen seats are distinct. `Random.Range` with
				// ints excludes its upper bound, so every index is valid.
				for (int i = 0; i < chip; i++) {
					int randIndex = UnityEngine.Random.Range(0, targetSecArr.Count);
					string slot = targetSecArr[randIndex];
					randBetSlots.Add(slot);
					targetSecArr.Remove(slot);
				}

				foreach (string seat in randBetSlots) {
					chipsReq += betChipsController.curSelectedChip;
					// Seats are added while the running cost stays within the budget. With balance
					// 30, existing stakes 20 and chip 10, only the first five seats fit.
					if (chipsReq <= balance + prevChipsReq) {
						ISFSObject betObject = new SFSObject();
						betObject.PutText("seat", seat);
						betObject.PutInt("bet", betChipsController.curSelectedChip);
						reqBetArray.AddSFSObject(betObject);
					}
				}
				SendRandomBetRequest(section, reqBetArray, (int)BetSections.SEC1, prevChipsReq, prevBetSeatList, chipsReq, prevChipsReq);
			} catch (Exception e) {
				onError(e);
			}

			// The balance from before the request, which has charged the new bets.
			if (chipsReq <= freeBalance + prevChipsReq) {
				return RandomBet.FULL;
			} else {
				// Example: budget 50 and ten seats at 10 give `chipsReq` 100. The request holds
				// five bets, so the result is PARTIAL.
				if (reqBetArray.Count > 0) {
					return RandomBet.PARTIAL;
				} else {
					return RandomBet.NONE;
				}
			}
		}

		/// <summary>
		/// Maps rank index to label: 0 → "A", 1 to 9 → "2" to "10", 10 → "J", 11 → "Q", 12 → "K".
		/// </summary>
		private string cardName(int i) {
			string cardNumber = string.Empty;

			switch (i) {
				case 0:
					cardNumber = "A";
					break;

				case 10:
					cardNumber = "J";
					break;

				case 11:
					cardNumber = "Q";
					break;

				case 12:
					cardNumber = "K";
					break;

				default:
					cardNumber = (i + 1) + "";
					break;
			}

			return cardNumber;
		}

		/// <summary>
		/// Searches all active objects by name and returns the first match, so seat names must be
		/// unique in the scene.
		/// </summary>
		public GameObject GetSeatBySeatNo(string seatNo) {
			return GameObject.Find(seatNo);
		}

		/// <summary>
		/// `MaxLimitReachedException` gets its own message; any other exception, including a null
		/// reference, is reported as not enough points.
		/// </summary>
		public void OnError(Exception e) {
			if (e is MaxLimitReachedException) {
				UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
				UIManager.Instance.ShowAlertDialog(Constants_FC.MAX_LIMIT_REACHED);
			} else {
				UpdateStatusMsg(Constants_FC.NOT_ENOUGH_POINTS);
				UIManager.Instance.ShowAlertDialog(Constants_FC.NOT_ENOUGH_POINTS);
			}
		}

		public void EnablePlayButton(ButtonType buttonType, bool enable) {
			switch (buttonType) {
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
		/// Sends every stake and then clears with `betClr` true. On PRINT devices that zeroes
		/// `inPlay` without refunding it, because the chips have gone to the server. The clear
		/// happens only in COUNTDOWN.
		/// </summary>
		public void OnBetBtnClick() {
			SendAllBetRequest();

			SendClearRequest(true);
		}

		private void OnClearBtnClick() {
			SendClearRequest();
		}

		private void OnDoubleBtnClick() {
			SendDoubleRequest(OnError);
		}

		private void OnRepeatBtnClick() {
			SendRebetRequest(OnError);
		}

		private void OnInfoBtnClick() {
			infoPanel.OnInfoPressed();
		}

		public void GameHistoryItemClicked(string historyKey) {
			infoPanel.GetComponent<InfoPanel>().GHClicked(historyKey);
		}

		public void UpdateInPlayChips(int data) {
			inplayTxt.text = data.ToString();
			 
		}

		private void UpdateWinChips(int data) {
			winTxt.text = data.ToString();
			 
		}

		private void EnableWinLabel(bool enable) {
			winTxt.enabled = enable;
		}

		/// <summary>
		/// Only true has an effect; false leaves the win text as it is.
		/// </summary>
		public void SwitchSpritePlayWin(bool b) {
			if (b) {
				winTxt.gameObject.SetActive(true);
			} else {
			}
		}

		/// <summary>
		/// Updates only the displays, this panel's text and the global header; `balance` itself is
		/// left unchanged. The `if` uses Unity's null check for the optional text.
		/// </summary>
		public void UpdateBalance(int data) {
			if (balanceTxt) {
				balanceTxt.text = data.ToString();
			}
			UIManager.Instance.UpdateBalance(data);
		}

		/// <summary>
		/// Inserts "FC" at the midpoint, with the longer half on the right. "1234" becomes "12FC34"
		/// and "12345" becomes "12FC345". One character only gets "FC" appended, and null throws.
		/// </summary>
		public void UpdateRoomID(string roomid) {

			if (roomid.Length >= 2) {
				int split = roomid.Length / 2;

				string p1 = roomid.Substring(0, split);
				string p2 = roomid.Substring(split, roomid.Length - split);

				roomid = p1 + "FC" + p2;
			} else {
				roomid += "FC";
			}

			if (roomIDTxt) {
				roomIDTxt.text = roomid;
			}
		}

		/// <summary>
		/// Writes the next draw time received from init or reset.
		/// </summary>
		private void UpdateNextSpinTxt(string data) {
			drawTime.text = data;
		}

		public void UpdateStatusMsg(string msg) {
			instructionPanel.msgTxt.text = msg;
			ShowInstructionPanel();
		}

		/// <summary>
		/// Each call schedules its own hide three seconds later. A message shown two seconds after
		/// another is therefore hidden after one second, by the first call's pending `Invoke`.
		/// </summary>
		public void ShowInstructionPanel() {
			instructionPanel.gameObject.SetActive(true);
			Invoke("DisableInstructionPanel", 3f);
		}
		public void DisableInstructionPanel() {
			instructionPanel.gameObject.SetActive(false);
		}

		/// <summary>
		/// Holds a result until the local countdown reaches 0, checking once per frame. It then
		/// shows the win, or blanks the win text, and starts the spin.
		/// </summary>
		IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance) {
			while (gameTime > 0) {
				yield return null;
			}

			if (hasWin) {
				UpdateWinChips(winAmount);
			} else {
				winTxt.text = string.Empty;
			}
			winNumer = lucky;
			StartLuckyDraw(lucky, winAmount, totalWin);
		}

		/// <summary>
		/// Stores the win data that SHOWING_RESULT reads. SPINNING is entered before the wheel
		/// starts, so the old highlight is cleared first.
		/// </summary>
		private void StartLuckyDraw(string winNum, int winAmount, TotalWinAmount totalW) {
			winTotal = totalW;
			totalWinAmount = winAmount;
			ChangeState(GameState.SPINNING);
			wheelController.StartSpin(winNum, bonusSpin, bonusValue);
		}

		/// <summary>
		/// Moves to SHOWING_RESULT once the spin is done.
		/// </summary>
		internal void SpinComplete() {
			ChangeState(GameState.SHOWING_RESULT);
		}

		/// <summary>
		/// Sounds are silent while `gameState` holds the enum's zero value, which is also the
		/// field's value before the first state change.
		/// </summary>
		public void PlayMusic(Music music) {
			if (gameState != 0) {
				audioManager.PlayMusic(music);
			}
		}

		/// <summary>
		/// Deducts an admin adjustment. If `balance` covers it, it is taken directly. If only
		/// `balance` plus `inPlay` covers it, the stakes are cleared first and then it is deducted;
		/// for example, balance 50, `inPlay` 100 and 120 gives 150 - 120 = 30. The refund happens
		/// only in COUNTDOWN, and if neither covers the amount, `balance` is left unchanged.
		/// </summary>
		public void UpdateAdjustPointResponse(int data) {
			
			if (balance >= data) {
				balance -= (int)data;
			} else if (balance < data && (balance + inPlay) >= data) {
				UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
				SendClearRequest();
				balance -= (int)data;
			}
			UpdateBalance(balance);
			Debug.Log(data);
			UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
		}

		/// <summary>
		/// Credits a transfer straight to the shared balance and confirms it in the status message.
		/// </summary>
		public void UpdateTransferPointResponse(int data) {
			balance += (int)data;
			UpdateBalance(balance);
			Debug.Log(data);
			UpdateStatusMsg("Rs." + data + " has been added to your balance.");
		}

		/// <summary>
		/// Syncs a freshly joined table with the server. It copies the limits, history and draw
		/// time, then picks the state from the remaining time, reformats the spin ID and starts the
		/// countdown. The state is set before `StartCoroutine`, so the countdown's loop condition
		/// holds on its first check.
		/// </summary>
		public void UpdateInitResponse(int bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL,
			bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin) {
			totalGameTime = 90;

			UpdateNextSpinTxt(nextSpin);
			singleBetLimit = singleBetL;
			doubleBetLimit = doubleBetL;
			tripleBetLimit = tripleBetL;

			gameTime = gTime;
			int i = 0;

			spinHistoryDict.Clear();
			// The first history entry, index 0, also sets where the wheel rests.
			foreach (var item in spinHistory) {
				string luckyNo = item.luckyNo;
				spinHistoryDict.Add(i, item);

				if (i == 0)
					wheelController.SetWinPos(luckyNo);

				i++;
			}
			scoreCard.ShowSpinHistory(spinHistoryDict);
			// With 5 seconds or fewer left, the table opens with betting already closed; at 6
			// seconds, betting opens.
			if (gameTime <= 5) {
				ChangeState(GameState.STOP_BETTING);
			} else {
				ChangeState(GameState.COUNTDOWN);
				EnableBettingState();
			}
			UpdateBalance(balance);
			UpdateRoomID(roomID);
			UpdateTimer(gameTime);
			UpdateInPlayChips(inplay);
			// Splits like `UpdateRoomID` but without its short-string branch. "98765" becomes
			// "98FC765", while a single character gets "FC" in front instead of after it.
			int index = spinID.Length / 2;
			string frontPart, backPart;
			frontPart = spinID.Substring(0, index);
			backPart = spinID.Substring(index, spinID.Length - index);
			Aptitude.GameController.Instance.spinID = frontPart + "FC" + backPart;
			bonusSpin = powerSpinM;
			// Without a bonus spin the multiplier is 1; `UpdateLuckyResponse` later stores the
			// server's value as given.
			bonusValue = bonusSpin ? powerSpinV : 1;
			UpdateBalance(balance);
			countdownTimerCo = StartCountdown();
			StartCoroutine(countdownTimerCo);
			gameSpinState = GameSpinState.SESSION;
		}

		/// <summary>
		/// The server's clock replaces the local count, which the countdown then continues from.
		/// </summary>
		public void UpdateCurrentTimeResponse(int sec) {
			gameTime = (int)sec;
			UpdateTimer(sec);
		}

		public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) {
		}

		/// <summary>
		/// A result may arrive before the local countdown ends. Any older waiting coroutine is
		/// stopped, so only the latest result is shown once `gameTime` reaches 0.
		/// </summary>
		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinValue, List<SpinHistory> spinHistory,
			int bal, string gID, bool powerSpinM, int powerSpinV) {
			bonusSpin = powerSpinM;
			bonusValue = powerSpinV;
			UpdateSpinHistory(spinHistory);

			if (waitForGame != null) {
				StopCoroutine(waitForGame);
			}
			waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinValue, hasWin, bal);
			StartCoroutine(waitForGame);
			gameSpinState = GameSpinState.SPINNING;
		}

		public void UpdateCheckNetworkResponse(string cmd, SFSObject obj) {
		}

		public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay) {
		}

		public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr) {
		}

		/// <summary>
		/// Takes the server's balance and in-play values, then empties the local seats.
		/// </summary>
		public void UpdateClearResponse(int bal, int betInplay) {
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
			Clear();
		}

		public void UpdateStopResponse(string cmd, SFSObject obj) {
		}

		public void UpdateBonusResponse(bool powerMode, int powerValue) {
			bonusSpin = powerMode;
			bonusValue = powerValue;
		}

		/// <summary>
		/// Starts a new round. It snapshots this round's bets for Repeat, sets the new timer and
		/// spin ID, restarts the countdown, asks the server for the exact time, and reopens
		/// betting.
		/// </summary>
		public void UpdateResetResponse(string roomID, int gameTime, bool powerM, int powerV, string spinID, string nextSpin) {
			UpdateNextSpinTxt(nextSpin);

			if (countdownTimerCo != null) {
				StopCoroutine(countdownTimerCo);
			}
			// A new iterator is needed, because a finished coroutine cannot be restarted.
			countdownTimerCo = StartCountdown();

			// The snapshot is taken only when bets exist, so a round without bets keeps the older
			// snapshot.
			if (seatBetDict.Count > 0) {
				previousBet.Clear();
				foreach (KeyValuePair<string, int> seatName in seatBetDict) {
					previousBet.Add(seatName.Key, seatName.Value);
				}
			}

			UpdateRoomID(roomID);
			this.gameTime = (int)gameTime;

			if (gameTime > 0) {
			}

			int index = spinID.Length / 2;
			string frontPart, backPart;
			frontPart = spinID.Substring(0, index);
			backPart = spinID.Substring(index, spinID.Length - index);
			Aptitude.GameController.Instance.spinID = frontPart + "FC" + backPart;

			UpdateTimer(gameTime);
			Aptitude.GameController.Instance.lagProcessed = false;

			// Set directly before `StartCoroutine`, because the coroutine checks the state on its
			// first step, and `ChangeState` below runs the entry actions afterwards.
			gameState = GameState.COUNTDOWN;
			StopCoroutine(countdownTimerCo);
			StartCoroutine(countdownTimerCo);
			// The reply arrives in `UpdateCurrentTimeResponse` and overwrites the local time.
			SendCurrentTimeRequest();
			ChangeState(GameState.COUNTDOWN);
			EnableBettingState();
		}

		public void UpdateHistoryResponse(string cmd, SFSObject obj) {
		}

		public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis) {
			// A ticket ID of "0" means the server did not save the bet.
			if (ticketID == "0") {
				UpdateStatusMsg(Constants_FC.TICKET_SAVED_FAILED);
			} else {
				UpdateStatusMsg(Constants_FC.TICKET_SAVED + "" + ticketID);

				if (UIManager.Instance.Print) {
					UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED, 0);
				}
			}
			// `balance` here is the parameter, so the server's value is shown but not stored in
			// the shared balance.
			UpdateBalance(balance);
		}

		public void UpdateClaimTicketResponse(string ticketID, int bal) {

			if (ticketID == "0") {
				UpdateStatusMsg(Constants_FC.INVALID_CLAIM);
			} else {
				balance = bal;
				UpdateBalance(bal);
				UpdateStatusMsg(Constants_FC.TICKET_CLAIMED);
				if (UIManager.Instance.Print && UIManager.Instance.claimPrint) {
					// Prints each loaded history entry whose ticket ID matches the claimed one.
					foreach (GameHistory item in GameController.Instance.gameHistory) {
						if (item.ticketId.ToString() == ticketID) {
							UIManager.Instance.printjob.CreateData(item, PrinterJob.PrintType.CLAIM, 0);
						}
					}


				}
				if (infoPanel.gameObject.activeSelf) {
					infoPanel.OnHistoryPressed(false);
				}
			}
		}

		public void UpdateAutoClaimResponse(string cmd, SFSObject obj) {
		}

		public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj) {
		}

		public void UpdateNotClaimedResponse(string cmd, SFSObject obj) {
		}

		public void UpdateDeleteResponse(string tid, int balance) {
			if (tid == "0") {
				UpdateStatusMsg(Constants_FC.TICKET_CANCEL_FAILED);
			} else {
				// The parameter shadows the property, hence `this.balance` to store the server's
				// value.
				this.balance = (int)balance;
				UpdateBalance(balance);
				UpdateStatusMsg(Constants_FC.TICKET_CANCELED);
				if (infoPanel.gameObject.activeSelf) {
					infoPanel.OnHistoryPressed(false);
				}
				if (UIManager.Instance.Print && UIManager.Instance.cancelPrint) {
					foreach (GameHistory item in GameController.Instance.gameHistory) {
						if (item.ticketId.ToString() == tid) {

							UIManager.Instance.printjob.CreateData(item, PrinterJob.PrintType.CANCEL, 0);
						}
					}
				}
			}
			Debug.Log(balance);
			Debug.Log(tid + " delete ticket");

			// Finds the last matching `MultiBet` with this ticket. This runs even after a failed
			// cancel; if nothing matches, `Remove` gets null and removes nothing.
			MultiBet mb = null;
			foreach (MultiBet item in multiBetHistory) {
				if (item.ticketID == tid) {
					mb = item;
				}
			}
			multiBetHistory.Remove(mb);
		}

		public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay) {
			if (seatsChipsArr != null && seatsChipsArr.Count > 0) {
				foreach (SFSObject betObj in seatsChipsArr) {
					string seatNo = betObj.GetText("seat");
					int chips = betObj.GetInt("bet");
					UpdateChipsOnSeat(seatNo, chips);
					// `Remove` then `Add` amounts to an overwrite of the seat with the server's
					// value.
					seatBetDict.Remove(seatNo);
					seatBetDict.Add(seatNo, chips);
				}
			}
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
		}

		public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay) {
		}

		public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal) {
			if (bets != null && bets.Count > 0) {
				foreach (SFSObject betObj in bets) {
					int chips = betObj.GetInt("bet");
					string seatNo = betObj.GetText("seat");
					UpdateChipsOnSeat(seatNo, chips);
					seatBetDict.Remove(seatNo);
					seatBetDict.Add(seatNo, chips);
				}
			}

			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
		}

		public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay) {
			if (undobets != null && undobets.Count > 0) {
				foreach (SFSObject betObj in undobets) {
					int chips = betObj.GetInt("bet");
					string seatNo = betObj.GetText("seat");
					UpdateChipsOnSeat(seatNo, chips);
					seatBetDict.Remove(seatNo);
					// A seat undone to 0 is dropped rather than kept with a zero stake, so an
					// empty dictionary means no bets remain.
					if (chips > 0) {
						seatBetDict.Add(seatNo, chips);
					}
				}
			}
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
			if (seatBetDict.Count <= 0) {
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);
			}
			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
		}

		public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay) {
			if (randomBets != null && randomBets.Count > 0) {
				foreach (SFSObject betObj in randomBets) {
					int chips = betObj.GetInt("bet");
					string seatNo = betObj.GetText("seat");
					UpdateChipsOnSeat(seatNo, chips);
					seatBetDict.Remove(seatNo);
					seatBetDict.Add(seatNo, chips);
				}
			}

			UpdateBalance(bal);
			UpdateInPlayChips(betInplay);
		}

		public void UpdatePaySlipResponse(string cmd, SFSObject obj) {
		}

		public void UpdateBetResponse(int bal, int betInplay) {

			// A positive `betInplay` from the server means the stakes were accepted. Otherwise
			// they are cleared and, in COUNTDOWN, refunded.
			if (betInplay > 0) {
				UpdateStatusMsg(Constants_FC.BET_ACCEPTED);
			} else {
				UpdateStatusMsg(Constants_FC.BET_NOT_ACCEPTED);
				SendClearRequest();
			}
		}

		public void UpdateBetErrorResponse() {
			UpdateStatusMsg(Constants_FC.BET_NOT_ACCEPTED);
		}

		public void UpdateBetNotSavedResponse() {
		}

		public void UpdateStopBettingResponse() {
			EnableBlocker(true);
			// NORMAL devices send their stakes automatically when betting closes; PRINT devices
			// send them through the bet button instead.
			switch (deviceType) {
				case GameDeviceType.NORMAL:
					SendAllBetRequest();
					break;
			}
		}

		 

		/// <summary>
		/// Ticks once per second while the state is COUNTDOWN or STOP_BETTING. The checks use exact
		/// values, so a server time jump from 16 to 14 skips the last-chance message. Reaching 0
		/// enters STOP_COUNTDOWN, which ends the loop.
		/// </summary>
		public IEnumerator StartCountdown() {
			while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING)) {
				yield return new WaitForSeconds(1f);
				UpdateGameTimer(1, false);
				if (gameTime <= 15 && gameTime == 15) {
					PlayMusic(Music.FINAL_CHANCE);
					UpdateStatusMsg(Constants_FC.LAST_CHANCE);
				}
				// At exactly 5 seconds betting closes; `ChangeState` refunds stakes that were
				// never sent.
				if (gameTime <= 5 && gameTime == 5) {
					ChangeState(GameState.STOP_BETTING);
				}
				if (gameTime == 4) {
					UpdateStatusMsg(Constants_FC.NO_MORE_PLAY);
				}
				if (gameTime <= 0) {
					ChangeState(GameState.STOP_COUNTDOWN);
				}
			}
		}

		public void UpdateGameTimer(int seconds, bool hide) {
			lock (lock_) {

				gameTime -= seconds;

				// Clamped so the timer never shows a negative value and `WaitForGameOver`'s loop
				// ends.
				if (gameTime < 0) {
					gameTime = 0;
				}

				if (!hide)
					UpdateTimer(gameTime);
			}
		}

		/// <summary>
		/// SEC shows two digits, for example "07". MIN_SEC splits the time, so 75 becomes "01:15".
		/// </summary>
		private void UpdateTimer(float secs, TimeFormat timeFormat = TimeFormat.SEC) {
			switch (timeFormat) {
				case TimeFormat.MIN_SEC:

					float min = Mathf.Floor(secs / 60);
					float sec = secs - (min * 60);

					timerTxt.text = min.ToString("00") + ":" + sec.ToString("00");

					break;

				case TimeFormat.SEC:
					timerTxt.text = secs.ToString("00");
					break;
			}

			// Boundaries: 16 is normal, 15 to 6 is last chance, 5 and below is no-bet.
			if (secs <= 15 && secs > 5) {
				timerTxt.color = lastChanceTimeColor;
			} else if (secs <= 5) {
				timerTxt.color = noBetTimeColor;
			} else if (secs > 15) {
				timerTxt.color = normalTimeColor;
			}

			// The fill grows as time runs down. It reaches 1 at 0 seconds and is empty when `secs`
			// equals `gameTimeLimit`.
			timerBg.fillAmount = 1 - (secs / gameTimeLimit);
		}

		public void SendCurrentTimeRequest() {
			SFSObject sfso = new SFSObject();
			sfso.PutUtfString("cmd", "current_time");
			SFSConnect.Instance.SendExtensionRequest("current_time", sfso);
		}

		/// <summary>
		/// Builds one entry per seat, each with group "FC_GRP1", a one-seat array and the stake;
		/// they are sent together under "bets". An empty `seatBetDict` still sends an empty array.
		/// </summary>
		public void SendAllBetRequest() {
			ISFSArray seats = new SFSArray();
			foreach (var chips in seatBetDict) {
				ISFSObject seatObj = new SFSObject();
				ISFSObject chipsObj = new SFSObject();
				ISFSArray singleBetSeats = new SFSArray();
				chipsObj.PutText("group_id", "FC_GRP1");
				seatObj.PutText("seat", chips.Key);
				singleBetSeats.AddSFSObject(seatObj);
				chipsObj.PutSFSArray("seats", singleBetSeats);
				chipsObj.PutInt("bet", chips.Value);
				seats.AddSFSObject(chipsObj);
			}

			ISFSObject bets = new SFSObject();
			bets.PutSFSArray("bets", seats);
			bets.PutUtfString("cmd", "bet");
			switch (deviceType) {
				case GameDeviceType.NORMAL:
					SFSConnect.Instance.SendExtensionRequest("bet", bets);
					break;

				case GameDeviceType.PRINT:

					// On PRINT devices the sent stakes become the Repeat snapshot before the
					// request goes out.
					if (seatBetDict.Count > 0) {
						EnablePlayButton(ButtonType.REPEAT, true);
						previousBet.Clear();
						foreach (KeyValuePair<string, int> seatName in seatBetDict) {
							previousBet.Add(seatName.Key, seatName.Value);
						}
					}

					SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bets);
					break;
			}

		}
		 
		/// <summary>
		/// Hides the win display and sets the seat's chip count. The seat object must exist,
		/// because `GameObject.Find` returns null when nothing has that name.
		/// </summary>
		private void UpdateChipsOnSeat(string seatNo, int chip) {
			EnableWinLabel(false);
			SwitchSpritePlayWin(false);
			GameObject seat;
			seat = GameObject.Find(seatNo);
			if (seat.GetComponent<Button_FC>()) {
				Button_FC bttn = seat.GetComponent<Button_FC>();
				bttn.ValueUpdates(chip, false);
			} 
		}

		/// <summary>
		/// Adds one chip of the selected value to a seat. Validation runs before anything changes,
		/// so a failure leaves everything as it was. Example: balance 100, chip 10 and a seat
		/// holding 20 give balance 90, `inPlay` +10 and seat 30.
		/// </summary>
		public void SendBetRequest(string seat, Action<Exception> onError) {
			if (gameState == GameState.COUNTDOWN) {
				try {
					int currentBet = betChipsController.curSelectedChip;
					ValidateSingleBet(currentBet, seat);
					inPlay += currentBet;
					balance -= currentBet;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					int netChips = 0;
					if (seatBetDict.ContainsKey(seat)) {
						netChips = (int)seatBetDict[seat];
					}
					netChips += currentBet;
					seatBetDict[seat] = netChips;
					UpdateChipsOnSeat(seat, netChips);
				} catch (Exception ex) {
					Debug.Log(ex.ToString());
					onError(ex);
				}
			}
		}

		/// <summary>
		/// Sets a seat's total rather than adding to it. Only the difference is validated, so
		/// moving a seat from 20 to 50 checks 30. The old stake is refunded and the new one taken,
		/// for a net balance change of -30.
		/// </summary>
		public void SendBetRequest(string seat, int currentBet, Action<Exception> onError) {
			if (gameState == GameState.COUNTDOWN) {
				try {
					ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat);
					if (seatBetDict.ContainsKey(seat)) {
						inPlay -= seatBetDict[seat];
						balance += seatBetDict[seat];
					}
					inPlay += currentBet;
					balance -= currentBet;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);

					seatBetDict[seat] = currentBet;
					UpdateChipsOnSeat(seat, currentBet);
				} catch (Exception ex) {
					Debug.Log(ex.ToString());
					onError(ex);
				}
			}
		}

		/// <summary>
		/// Replaces a section's stakes with the given random bets. The old stakes (`prevRandBets`)
		/// are refunded, then each new bet is kept only if it is within the cap for its seat-name
		/// length; for example, "07" is checked against `doubleBetLimit` and "011" against
		/// `tripleBetLimit`. Only kept bets are charged.
		/// </summary>
		public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList) {
			if (gameState == GameState.COUNTDOWN) {
				 
				if (betArray.Count > 0) {
					foreach (var seatNo in prevBetSeatList) {
						seatBetDict.Remove(seatNo);
						UpdateChipsOnSeat(seatNo, 0);
					}
				}

				ISFSObject randomBetObj = new SFSObject();
				randomBetObj.PutSFSArray("bets", betArray);
				randomBetObj.PutInt("section", section);
				randomBetObj.PutInt("tab_index", tripleBetTabIndex);
				randomBetObj.PutUtfString("cmd", "randomBet");

				// Refunded before the new total is charged, so the balance only needs to cover the
				// difference.
				balance += prevRandBets;
				inPlay -= prevRandBets;

				int netBetInPlay = 0;
				bool maxLimitReached = false;
				if (betArray != null && betArray.Count > 0) {
					foreach (SFSObject betArr in betArray) {
						bool maxLimitR = false;
						int chips = betArr.GetInt("bet");
						string seat = betArr.GetText("seat");

						switch (seat.Length) {
							case 1:
								if (chips > singleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 2:
								if (chips > doubleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 3:
								if (chips > tripleBetLimit) {
									maxLimitR = true;
								}
								break;
						}

						// A seat over its cap is skipped and not charged, and the status message
						// reports the cap.
						if (!maxLimitR) {
							seatBetDict[seat] = chips;
							UpdateChipsOnSeat(seat, chips);
							netBetInPlay += chips;
						} else {
							maxLimitReached = maxLimitR;
						}
					}
				}

				balance -= netBetInPlay;
				inPlay += netBetInPlay;

				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);

				if (maxLimitReached)
					UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
			}
		}

		/// <summary>
		/// Same steps as the five-parameter overload; this is the one `GenRandomBet` calls.
		/// </summary>
		public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet) {
			if (gameState == GameState.COUNTDOWN) {

				if (betArray.Count > 0) {
					foreach (var seatNo in prevBetSeatList) {
						seatBetDict.Remove(seatNo);
						UpdateChipsOnSeat(seatNo, 0);
					}
				}

				ISFSObject randomBetObj = new SFSObject();
				randomBetObj.PutSFSArray("bets", betArray);
				randomBetObj.PutInt("section", section);
				randomBetObj.PutInt("tab_index", tripleBetTabIndex);
				randomBetObj.PutUtfString("cmd", "randomBet");

				balance += prevRandBets;
				inPlay -= prevRandBets;

				int netBetInPlay = 0;
				bool maxLimitReached = false;
				if (betArray != null && betArray.Count > 0) {
					foreach (SFSObject betArr in betArray) {
						bool maxLimitR = false;
						int chips = betArr.GetInt("bet");
						string seat = betArr.GetText("seat");

						switch (seat.Length) {
							case 1:
								if (chips > singleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 2:
								if (chips > doubleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 3:
								if (chips > tripleBetLimit) {
									maxLimitR = true;
								}
								break;
						}

						if (!maxLimitR) {
							seatBetDict[seat] = chips;
							UpdateChipsOnSeat(seat, chips);
							netBetInPlay += chips;
						} else {
							maxLimitReached = maxLimitR;
						}
					}
				}

				balance -= netBetInPlay;
				inPlay += netBetInPlay;

				UpdateBalance(balance);
				UpdateInPlayChips(inPlay);

				if (maxLimitReached)
					UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
			}
		}

		/// <summary>
		/// Doubles stakes in dictionary order while the running total of stakes fits the balance.
		/// The total keeps growing after a miss, so later seats are skipped too. Example: balance
		/// 50, A = 20 and B = 40: only A fits, becomes 40, and 20 is charged. Since 60 &gt; 50,
		/// NOT_ENOUGH_POINTS is shown.
		/// </summary>
		public void SendDoubleRequest(Action<Exception> onError) {
			if (gameState == GameState.COUNTDOWN) {
				try {
					ValidateDoubleBet();

					int chipsRequired = 0;
					List<string> seatNameList = new List<string>();
					foreach (KeyValuePair<string, int> seatNameChips in seatBetDict) {
						chipsRequired += (int)seatNameChips.Value;
						if (chipsRequired <= balance) {
							seatNameList.Add(seatNameChips.Key);
						}
					}

					Debug.Log("chipsRequired after: " + chipsRequired);
					int previousChips = 0;
					bool maxLimitReached = false;
					foreach (string seatName in seatNameList) {
						bool maxLimitR = false;
						int currentBet = 0;
						if (seatBetDict.ContainsKey(seatName)) {
							currentBet = seatBetDict[seatName];
						}

						// The cap is checked against the doubled amount, not the added part.
						int doubledChips = currentBet * 2;

						Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + tripleBetLimit);
						switch (seatName.Length) {
							case 1:
								if (doubledChips > singleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 2:
								if (doubledChips > doubleBetLimit) {
									maxLimitR = true;
								}
								break;
							case 3:
								if (doubledChips > tripleBetLimit) {
									maxLimitR = true;
								}
								break;
						}

						if (!maxLimitR) {
							UpdateChipsOnSeat(seatName, doubledChips);
							seatBetDict[seatName] = doubledChips;
							previousChips += currentBet;
						} else {
							maxLimitReached = maxLimitR;
						}
					}

					Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
					if (chipsRequired > balance) {
						UpdateStatusMsg(Constants_FC.NOT_ENOUGH_POINTS);
					}

					if (maxLimitReached) {
						UpdateStatusMsg(Constants_FC.MAX_LIMIT_REACHED);
					}

					// Only the added half is charged, because the original stake is already in
					// `inPlay`.
					balance -= previousChips;
					inPlay += previousChips;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
				} catch (Exception ex) {
					onError(ex);
				}
			}
		}

		/// <summary>
		/// Swaps the current stakes for the previous round's. Everything on the table is refunded,
		/// the board is cleared, and each previous bet is placed and charged. Repeat is then
		/// disabled, so it can be used once per opening.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError) {
			if (gameState == GameState.COUNTDOWN) {
				try {
					ValidateRebet();
					int netPreviousBet = 0;
					int netReBets = 0;
					List<string> prevBetSeatNameList = new List<string>();
					foreach (KeyValuePair<string, int> betObj in seatBetDict) {
						netPreviousBet += (int)betObj.Value;
						prevBetSeatNameList.Add(betObj.Key);
					}
					// Each seat is zeroed on screen before the dictionary is emptied, so no old
					// chips remain visible.
					foreach (string seatName in prevBetSeatNameList) {
						seatBetDict[seatName] = 0;
						UpdateChipsOnSeat(seatName, 0);
					}

					balance += netPreviousBet;
					inPlay -= netPreviousBet;
					seatBetDict.Clear();
					foreach (KeyValuePair<string, int> betObj in previousBet) {
						int chips = (int)betObj.Value;
						string seatName = betObj.Key;
						UpdateChipsOnSeat(seatName, chips);
						seatBetDict[seatName] = chips;
						netReBets += (int)chips;
					}
					balance -= netReBets;
					inPlay += netReBets;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
					EnablePlayButton(ButtonType.REPEAT, false); 
				} catch (Exception ex) {
					onError(ex);
				}
			}
		}

		/// <summary>
		/// Checks a row or column bet through `ValidateMultiBet` and passes any failure to
		/// `onError`.
		/// </summary>
		public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError) {
			if (gameState == GameState.COUNTDOWN) {
				try {
					int netChips = 0;
					ValidateMultiBet(section, row, tab, name);
					balance -= netChips;
					inPlay += netChips;
					UpdateBalance(balance);
					UpdateInPlayChips(inPlay);
				} catch (Exception ex) {
					Debug.Log(ex.ToString());
					onError(ex);
				}
			}
		}

		/// <summary>
		/// Throws `NotEnoughCoinsException` when the new chips exceed the balance. It throws
		/// `MaxLimitReachedException` when the seat's total would pass 10000; for example, 500 onto
		/// a seat holding 9600 makes 10100.
		/// </summary>
		private void ValidateSingleBet(int bet, string seat) {
			int possibleNetBalance = bet;

			if (possibleNetBalance > balance) {
				throw new NotEnoughCoinsException();
			}

			if (seatBetDict.ContainsKey(seat)) {
				possibleNetBalance += (int)seatBetDict[seat];
			}

			if (possibleNetBalance > 10000) {
				throw new MaxLimitReachedException();
			}
		}

		/// <summary>
		/// Succeeds when at least one seat, at the selected chip value, fits within the balance
		/// plus the section's existing stakes. Only SEC1 has a slot list, so any other section
		/// leaves `targetSecArr` null and the first loop throws.
		/// </summary>
		public void ValidateRandBet(int section, int randBetChip) {
			List<string> targetSecArr = null;
			List<string> randBetSlots = new List<string>();
			int totalSecSize = 0;

			if (section == (int)BetSections.SEC1) {
				totalSecSize = section1Slots.Count;
				targetSecArr = new List<string>(section1Slots);
			}

			int prevChipsReq = 0;
			foreach (string seatNo in targetSecArr) {
				if (seatBetDict.ContainsKey(seatNo)) {
					prevChipsReq += seatBetDict[seatNo];
				}
			}

			for (int i = 0; i < randBetChip; i++) {
				int randIndex = UnityEngine.Random.Range(0, targetSecArr.Count);
				string slot = targetSecArr[randIndex];
				randBetSlots.Add(slot);
				targetSecArr.Remove(slot);
			}

			int chipsReq = 0;
			int possibleSlots = 0;

			foreach (string seat in randBetSlots) {
				chipsReq += betChipsController.curSelectedChip;
				if (chipsReq <= balance + prevChipsReq) {
					possibleSlots++;
				}
			}

			if (possibleSlots <= 0) {
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// Throws only when no seat fits at all: when the dictionary is empty, or when the first
		/// seat in order already costs more than the balance.
		/// </summary>
		public void ValidateDoubleBet() {
			int chipsRequired = 0;
			List<string> seatNameList = new List<string>();
			foreach (KeyValuePair<string, int> seatNameChips in seatBetDict) {
				chipsRequired += (int)seatNameChips.Value;
				if (chipsRequired <= balance) {
					seatNameList.Add(seatNameChips.Key);
				}
			}

			if (seatNameList.Count <= 0) {
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// The replayed bets may cost up to the balance plus the stakes about to be refunded. For
		/// example, balance 10 with 40 on the table allows a replay of 50.
		/// </summary>
		public void ValidateRebet() {
			int netPreviousBet = 0;
			foreach (KeyValuePair<string, int> betObj in seatBetDict) {
				netPreviousBet += (int)betObj.Value;
			}

			int netReBets = 0;
			foreach (KeyValuePair<string, int> betObj in previousBet) {
				netReBets += (int)betObj.Value;
			}

			if (netReBets > balance + netPreviousBet) {
				throw new NotEnoughCoinsException();
			}
		}

		public void ValidateMultiBet(int section, bool row, int tab, string seatName) {
			int possibleBalance = 0;
			string possibleSeat = null;

			// A row bet covers seats `i + tab` for i = 0 to 2, so tab 7 gives "07", "17" and "27".
			// The total of three chips must fit the balance, and each seat also passes
			// `ValidateSingleBet`.
			if (row) {
				for (int i = 0; i < 3; i++) {
					possibleBalance = betChipsController.curSelectedChip * 3;

					if (possibleBalance > balance) {
						throw new NotEnoughCoinsException();
					}
					possibleSeat = i + "" + tab;
					try {
						ValidateSingleBet(betChipsController.curSelectedChip, possibleSeat);
					} catch (Exception e) {
						Debug.Log(e.ToString());
						throw e;
					}
				}
			} else {
				// A column bet covers seats `tab + i` for i = 0 to 3, so tab 2 gives "20" to "23",
				// with four chips checked the same way.
				for (int i = 0; i < 4; i++) {
					possibleBalance = betChipsController.curSelectedChip * 4;
					if (possibleBalance > balance) {
						throw new NotEnoughCoinsException();
					}
					possibleSeat = tab + "" + i;
					try {
						ValidateSingleBet(betChipsController.curSelectedChip, possibleSeat);
					} catch (Exception e) {
						Debug.Log(e.ToString());
						throw e;
					}
				}
			}
		}

		/// <summary>
		/// Acts only in COUNTDOWN. It refunds `inPlay` to the balance, except on PRINT when
		/// `betClr` is true: after the stakes were sent, `inPlay` is zeroed without a refund.
		/// `Clear` then empties the seats.
		/// </summary>
		public void SendClearRequest(bool betClr = false) {
			if (gameState == GameState.COUNTDOWN) {
				switch (deviceType) {
					case GameDeviceType.NORMAL:
						balance += inPlay;
						inPlay = 0;
						UpdateInPlayChips(inPlay);
						UpdateBalance(balance);
						break;

					case GameDeviceType.PRINT:
						if (betClr) {
							inPlay = 0;
							UpdateInPlayChips(inPlay);
							UpdateBalance(balance);
						} else {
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

		public void SendClearSingleBetRequest(int lastBet, string seat) {
			balance += lastBet;
			inPlay -= lastBet;

			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);

			// The seat must already be in `seatBetDict`, or the lookup throws. Its total drops by
			// `lastBet` and its button is updated to match.
			if (lastBet > 0) {
				int netChips = (int)seatBetDict[seat];
				netChips -= lastBet;
				seatBetDict[seat] = netChips;
				OnUndo(seat, netChips);
			}
		}

		/// <summary>
		/// Asks the seat's button to show the reduced total.
		/// </summary>
		private void OnUndo(string seat, int netChips) {
			GameObject tp = GameObject.Find(seat);
			if (tp.GetComponent<Button_FC>()) {
				Button_FC bttn = tp.GetComponent<Button_FC>();
				bttn.OnUndo(netChips);
			}
		}

		/// <summary>
		/// Subtracts each listed stake from its seat and refunds their sum. Each seat must already
		/// be in `seatBetDict`.
		/// </summary>
		public void SendUndoGroupBetRequest(Dictionary<string, int> betArray) {
			int netChips;
			int netBetInPlay = 0;
			if (betArray != null && betArray.Count > 0) {
				foreach (var betObj in betArray) {
					int chips = (int)betObj.Value;
					string seatName = betObj.Key;

					netBetInPlay += chips;
					netChips = (int)seatBetDict[seatName];
					netChips -= chips;
					seatBetDict[seatName] = netChips;
					OnUndo(seatName, netChips);
				}
			}
			balance += netBetInPlay;
			inPlay -= netBetInPlay;


			UpdateBalance(balance);
			UpdateInPlayChips(inPlay);
			// A seat reduced to 0 stays in the dictionary, so Clear and Double are disabled only
			// when no seat is listed at all.
			if (seatBetDict.Count <= 0) {
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);
			}
		}

		/// <summary>
		/// Passes the flag to every registered seat button's `ClearPlay`.
		/// </summary>
		public void DisablePlay(bool enable) {
			foreach (var item in betButtons) {
				item.ClearPlay(enable);
			}
		}

		/// <summary>
		/// Rebuilds the history keyed by list position, so index 0 is the server's first entry.
		/// </summary>
		private void UpdateSpinHistory(List<SpinHistory> dt) {
			spinHistoryDict.Clear();
			int index = 0;
			foreach (var item in dt) {
				spinHistoryDict.Add(index, item);
				index++;
			}
		}

		/// <summary>
		/// Setting STOP_COUNTDOWN directly skips the entry actions, but it still ends the countdown
		/// loop at its next check.
		/// </summary>
		public void StopGame() {
			audioManager.Mute(true);
			gameState = GameState.STOP_COUNTDOWN;
		}

		/// <summary>
		/// Clears history, seats and chip selection, leaving the table empty.
		/// </summary>
		public void ClearGame() {
			ClearSpinHistory();
			Clear();
			betChipsController.ResetChips();
			betChipsController.SelectChip(0);
		}

		/// <summary>
		/// Empties the dictionary before the buttons are reset, so the chip total there is 0 and
		/// Clear and Double are disabled.
		/// </summary>
		private void Clear() {
			seatBetDict.Clear();

			ResetBetButtons();
		}

		public void ClearSpinHistory() {
			scoreCard.Reset();
			spinHistoryDict.Clear();
		}

		/// <summary>
		/// Clears every seat button's display and totals any stakes still recorded for those seats.
		/// Clear and Double are disabled only when that total is 0.
		/// </summary>
		public void ResetBetButtons() {
			int chipCount = 0;
			foreach (Button_FC btn in betButtons) {
				btn.Clear();

				if (seatBetDict.ContainsKey(btn.seat)) {
					chipCount += (int)seatBetDict[btn.seat];
				}
			}

			if (chipCount <= 0) {
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);
			}
		}
	}
}
