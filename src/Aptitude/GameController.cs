/*
 * Connects the game client to its server. Responses from the server connection update shared state
 * on this object, such as the balance, bet limits, next-spin text and ticket lists, and are then
 * passed to the matching UIManager method. Start fills five lists of bet-slot labels. AddListener
 * must be called before server responses arrive here, and RemoveListener detaches them; both the
 * lag handler and the "stop" response do this before they return the player to the lobby.
 * loadHistory downloads one day's tickets over HTTP, and the loadData coroutine parses them into
 * gameHistory and sends matching rows to the print job for the requested print type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using System;
using LitJson;

namespace Aptitude
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Backing store for Instance, found lazily in the scene on first access and reused after
        /// that.
        /// </summary>
        private static GameController gameController;
        public GameObject[] notResBtns;
        /// <summary>
        /// Section 1 labels "0" to "9", filled in Start; the other section lists are filled the
        /// same way with their own label sets.
        /// </summary>
        public List<string> section1Slots = new List<string> ();
		public List<string> section2Slots = new List<string> ();
		public List<string> section3Slots = new List<string> ();
		public List<string> section4Slots = new List<string> ();
		public List<string> section5Slots = new List<string> ();
		/// <summary>
		/// Overwritten by most server responses that carry a "balance" key, and passed on to the UI
		/// with each of them.
		/// </summary>
		public int balance { get; set; }

		/// <summary>
		/// Maps a section number to its prize from the init response's "prize_chips"; the first
		/// prize seen for a section is kept and later duplicates are ignored.
		/// </summary>
		public Dictionary<int, int> betPriceMap = new Dictionary<int, int> ();
        /// <summary>
        /// Rebuilt from scratch on every successful download parsed in loadData.
        /// </summary>
        [HideInInspector] public List<GameHistory> gameHistory = new List<GameHistory> ();
        /// <summary>
        /// One entry per saved bet ticket; cleared on "reset", and single entries are removed on
        /// "delete".
        /// </summary>
        [HideInInspector] public List<MultiBet> multiBetHistory = new List<MultiBet> ();
        /// <summary>
        /// Ticket ids that printAllTickets prints, in list order.
        /// </summary>
        public List<int> allClaimTickets = new List<int>();
        public bool AutoClaim;
        string rules;
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;

        public string userName;
        public GameObject alertBox;
        public Text alertMsgTxt;

		[HideInInspector]
		public string nextSpin;
        [HideInInspector]
        public string nextSpinHis;
        [HideInInspector]
        public string ticketID;
        public string gameID;
        /// <summary>
        /// Looks up the scene instance with FindObjectOfType only while the cache is null, so it
        /// returns null if no GameController exists yet.
        /// </summary>
        public static GameController Instance{
			get{
				
				if (gameController == null) {
					gameController = FindObjectOfType<GameController> ();
				}

				return gameController;
			}
		}

		/// <summary>
		/// Set from "game_id" on the reset response; printTickets prints only history rows whose
		/// game id equals this value.
		/// </summary>
		public string spinID {
			get;
			set;
		}

        public const string baseURL = "http://games.example/admin/api/";

        /// <summary>
        /// Subscribes to ping-pong when the object is created, so lag is watched even before
        /// AddListener; RemoveListener does not undo this.
        /// </summary>
        void Awake()
        {
            SFSConnect.Instance.onPingPong += OnPingPong;
        }

        /// <summary>
        /// Set after one ping-pong has been handled; while it stays true, later pings are ignored.
        /// </summary>
        public bool lagProcessed;
        public void OnPingPong(int lagValue)
        {
            // Lag is acted on only while the game timer is above zero.
            if(UIManager.Instance.gameTimeR>0 && !lagProcessed)
            {
                // The raw value is divided by 1000 and compared with 5: for example 6500 gives 6.5
                // and tears the game down, while 3200 gives 3.2, which is rounded up to 4 for the
                // timer.
                float lagMilliSec = lagValue / 1000f;
                if (lagMilliSec > 5)
                {
                    Debug.Log("Lag greater than 5 secs");
                    // Same teardown as the "stop" response: detach responses, stop coroutines and
                    // the connection's invokes, then show lobby, login, retry panel and
                    // connection-error alert, and unload the game scene by name or an empty name.
                    RemoveListener();
                    UIManager.Instance.StopGame();
                    UIManager.Instance.ClearGame();
                    StopAllCoroutines();
                    SFSConnect.Instance.CancelInvoke();
                    UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                    UIManager.Instance.EnableHeader(false);
                    UIManager.Instance.RestLoginAndLobby(true, false);
                    UIManager.Instance.frontPanel.SetActive(true);
                    UIManager.Instance.retryConPanel.SetActive(true);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.CONNECTION_ERROR);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true, false);
                    UIManager.Instance.alertDialog.SetActive(true);
                    UIManager.Instance.UnloadGameScene((UIManager.Instance.game != null) ? UIManager.Instance.game.name : string.Empty);

                }
                else
                {
                    // Below the threshold the lag, rounded up to whole units, is passed to the
                    // game timer.
                    UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lagMilliSec), true);
                }
                lagProcessed = true;
            }
        }

        private void InitSec1BetSlots()
        {
            for(int i = 0; i<10;i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                // "D2" zero-pads, so this gives 100 labels from "00" to "99".
                section2Slots.Add(i.ToString("D2"));
            }
        }

        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                // "D3" gives 1000 labels from "000" to "999".
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Builds 12 labels in three runs: "00"–"03", "10"–"13" and "20"–"23".
        /// </summary>
        private void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        private void InitSec5BetSlots()
        {
            // Labels "1" to "12", without padding.
            for (int i = 1; i < 13; i++)
            {
                section5Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// The slot lists are appended to and not cleared, so they hold their labels only once as
        /// long as Start runs once.
        /// </summary>
        void Start()
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
        }

        /// <summary>
        /// This is a C# event, so calling this twice without RemoveListener delivers every response
        /// twice.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }

        /// <summary>
        /// Dispatches on the command name. Each case reads its keys from dt, updates fields and
        /// calls the matching UIManager method. A missing key or bad cast in any case is caught
        /// below and only logged, so that response's UI update is skipped.
        /// </summary>
        private void OnExtensionResponse(string cmd, ISFSObject dt)
        {
			try {
				Debug.Log("OnExtensionResponse :cmd - " + cmd);
				switch(cmd)
				{
			case "adjust_points":
					int transferFunds = dt.GetInt("adjust_points");
					UIManager.Instance.UpdateAdjustPointsResponse(transferFunds);
			        break;
			    case "transfer_points":
					int transferPts = dt.GetInt("transfer_points");
					UIManager.Instance.UpdateTransferPointsResponse(transferPts);
			        break;
			    case "init":
					// The user looked up here and remainBalance are read, but only the balance
					// field is passed on.
					int id = dt.GetInt("id");
					User user = SFSConnect.Instance.GetUserById(id);
					balance = dt.GetInt("balance");
					int inPlay = dt.GetInt("inPlay");
					int spinNo = dt.GetInt("sec");
					int remainBalance = dt.GetInt("balance");
					rules = dt.GetText("rules");
					singleBetLimit = dt.GetInt("single_bet_limit");
					doubleBetLimit = dt.GetInt("double_bet_limit");
					tripleBetLimit = dt.GetInt("triple_bet_limit");
					bool psMode = dt.GetBool("power_spin_mode");
					int psValue = 0;
					if(psMode)
					{
						psValue = dt.GetInt("power_spin_value");
					}
					Debug.Log("powerSpinMode: " + psMode);
					Debug.Log("powerSpinValue: " + psValue);
					ISFSArray pArray = dt.GetSFSArray("prize_chips");
					// A null or empty prize array leaves betPriceMap unchanged.
					if (pArray != null && pArray.Count > 0) {
						foreach (SFSObject obj in pArray) {
							int prizeAmount = obj.GetInt ("prize");
							int section = obj.GetInt ("section");							
							if (!betPriceMap.ContainsKey (section)) {
								betPriceMap.Add(section, prizeAmount);
							}
						}
					}

					nextSpin = dt.GetText("next_spin");
					AutoClaim = dt.GetBool("auto_claim");
					Debug.Log("reseted " + AutoClaim);

					// Only turns the header's auto-claim box off; a true value leaves the box as
					// it was.
					if(!AutoClaim)
					{
						UIManager.Instance.header.GetComponent<Header>().autoClaimCheckBox.isOn = false;
					}

					List<SpinHistory> result = new List<SpinHistory>();

					// Each entry becomes a SpinHistory of lucky number, bonus and time, in array
					// order.
					ISFSArray aray = dt.GetSFSArray("result");
					foreach(ISFSObject obj in aray)
					{
						string time = obj.GetText("time");
						SpinHistory tempHis = new SpinHistory(obj.GetText("lucky_no"), obj.GetInt("bonus"), time);
						result.Add(tempHis);
					}

					// Two different ids are passed on: "spin_no" as text in the game-id slot, and
					// the long "game_id" as gId.
					int spinNumber = dt.GetInt("spin_no");
					string gameId = spinNumber.ToString();
					bool status = dt.GetBool("started");
					string gId = dt.GetLong("game_id").ToString();

					UIManager.Instance.UpdateInitResponse(userName, balance, inPlay, gameId, spinNo, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, psMode, psValue, result, status, gId, nextSpin, AutoClaim);
			        break;
			    case "timer":
			        break;
			    case "lucky":
					string tc = dt.GetText("tc");
					bool isWin = false;
					int winAmount = 0;
					int singleWin = 0;
					int doubleWin = 0;
					int tripleWin = 0;
					int andhar = 0;
					int bahar = 0;
					TotalWinAmount t = new TotalWinAmount ();
					// Win fields and the balance are read only when "win" is present; otherwise
					// isWin stays false, the amounts stay 0 and the balance keeps its last value.
					if (dt.ContainsKey ("win")) {
						isWin = true;
						winAmount = dt.GetInt ("win");
						Debug.Log(winAmount + " won");
						singleWin = dt.GetInt ("single_bet_won");
						doubleWin = dt.GetInt ("double_bet_won");
						tripleWin = dt.GetInt ("triple_bet_won");
						t.singleWin = singleWin;
						t.doubleWin = doubleWin;
						t.tripleWin = tripleWin;

						if (dt.ContainsKey ("andhar_bet_won")) {
							andhar = dt.GetInt ("andhar_bet_won");
							t.andarWin = andhar;
						}
						if (dt.ContainsKey ("bahar_bet_won")) {
							bahar = dt.GetInt ("bahar_bet_won");
							t.baharWin = bahar;
						}
						balance = dt.GetInt ("balance");
						Debug.Log(balance);
					}

					string gIdd = dt.GetInt("gid").ToString();

					aray = dt.GetSFSArray("lucky_nos");

					result = new List<SpinHistory>();

					foreach(ISFSObject obj in aray)
					{
						string time = obj.GetText("time");
						SpinHistory tempHis = new SpinHistory(obj.GetText("lucky_no"), obj.GetInt("bonus"), time);
						result.Add(tempHis);
					}
					// Power spin counts as on only when psv is above 1: psv 2 gives true, while 1
					// or 0 gives false.
					psValue = dt.GetInt("psv");
					Debug.Log(psValue + " psv");
					if(psValue > 1)
					{
						psMode = true;
					}
					else
					{
						psMode = false;
					}
					UIManager.Instance.UpdateLuckyResponse(tc, isWin, winAmount, t, result, balance, gIdd, psMode, psValue);
					break;
			    // All the bet-editing responses here refresh balance and in-play amount from the
			    // response before forwarding.
			    case "betting":
					balance = dt.GetInt ("balance");
					int playerInplay = dt.GetInt("inplay");
					UIManager.Instance.UpdateBettingResponse(dt, balance, playerInplay);
			        break;
			    case "double":
					ISFSArray seatsArray = dt.GetSFSArray("seats");
					balance = dt.GetInt("balance");
					playerInplay = dt.GetInt("inplay");
					UIManager.Instance.UpdateDoubleResponse(balance, playerInplay,seatsArray);
					break;
			    case "clear":
					balance = dt.GetInt("balance");
					playerInplay = dt.GetInt("inplay");
					UIManager.Instance.UpdateClearResponse(balance, playerInplay);
			        break;
			    // Same teardown as the lag branch in OnPingPong, with ClearGame called before
			    // StopGame here.
			    case "stop":
					RemoveListener();
					StopAllCoroutines();
					UIManager.Instance.ClearGame();
					UIManager.Instance.StopGame();
					SFSConnect.Instance.CancelInvoke();
					UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
					UIManager.Instance.EnableHeader(false);
					UIManager.Instance.RestLoginAndLobby(true, false);
					UIManager.Instance.frontPanel.SetActive(true);
					UIManager.Instance.retryConPanel.SetActive(true);
					UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.CONNECTION_ERROR);
					UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true, false);
					UIManager.Instance.alertDialog.SetActive(true);
					UIManager.Instance.UnloadGameScene((UIManager.Instance.game != null) ? UIManager.Instance.game.name : string.Empty);
				        break;
			    case "bonus":
			        break;
			    // Starts a new round: the multi-bet list is cleared, and betPriceMap keeps the
			    // prizes stored at init.
			    case "reset":
					psMode = false;
					psValue = 1;
					multiBetHistory.Clear();
					pArray = dt.GetSFSArray("prize_chips");
					if (pArray != null && pArray.Count > 0) {
						foreach (SFSObject obj in pArray) {
							int prizeAmount = obj.GetInt ("prize");
							int section = obj.GetInt ("section");
						}
					}
					rules = dt.GetText("rules");
					singleBetLimit = dt.GetInt("single_bet_limit");
					doubleBetLimit = dt.GetInt("double_bet_limit");
					tripleBetLimit = dt.GetInt("triple_bet_limit");
					gameId = dt.GetInt("spin_no").ToString();
					spinNo = dt.GetInt("sec");
					// Updating spinID here changes which tickets printTickets later prints.
					spinID = dt.GetLong("game_id").ToString();
					nextSpin = dt.GetText("next_spin");
					psMode = dt.GetBool("power_spin_mode");
					// The power-spin value falls back to 1 whenever the mode is off.
					if(psMode)
					{
						psValue = dt.GetInt("power_spin_value");
					}
					else
					{
						psValue = 1;
					}
					UIManager.Instance.UpdateResetResponse(gameId, spinNo, psMode, psValue, spinID, nextSpin);
			        break;
			    case "history":
			        break;
			    case "max":
			        break;
			    case "bet_saved":
					// Stays null when "bet_data" is absent, and the UI then receives a null
					// history with the balance and ticket id.
					GameHistory tempHistory = null;
					if(dt.ContainsKey("bet_data"))
					{
						ISFSObject btDt = (ISFSObject)dt.GetSFSObject("bet_data");

						string gidStr = btDt.GetInt("game_id").ToString();
						// Splits the digits in half and puts a tag for the game type between them:
						// 123456 becomes "123" + tag + "456", and 12345 becomes "12" + tag +
						// "345", because integer division puts the extra digit in the second half.
						// Game types not listed keep plain digits.
						int stLen = gidStr.Length / 2;
						string strFirstPart = gidStr.Substring(0, stLen);
						string strSecPart = gidStr.Substring(stLen, gidStr.Length - stLen);
						switch (UIManager.Instance.gameType) {
						case UIManager.GameType.TC1:
						case UIManager.GameType.TC2:
							gidStr = strFirstPart + "TC" + strSecPart;
							break;
						case UIManager.GameType.GameS2W_P:
							gidStr = strFirstPart + "SW" + strSecPart;
							break;
						case UIManager.GameType.GameJJ:
							gidStr = strFirstPart + "JJ" + strSecPart;
							break;
						case UIManager.GameType.AB1:
							gidStr = strFirstPart + "AB" + strSecPart;
							break;
						case UIManager.GameType.LC12_1:
							gidStr = strFirstPart + "LC" + strSecPart;
							break;
						case UIManager.GameType.SC1:
							gidStr = strFirstPart + "SC" + strSecPart;
							break;
						case UIManager.GameType.FC1:
							gidStr = strFirstPart + "FC" + strSecPart;
							break;
						case UIManager.GameType.TEZ1:
							gidStr = strFirstPart + "TZ" + strSecPart;
							break;
						}
						long tId = btDt.GetLong("ticket_id");
						string drawTime = btDt.GetText("next_spin");
						string ticketTime = btDt.GetText("ticket_time");
						int totWinAmnt = 0;

						ISFSArray seats = (SFSArray)btDt.GetSFSArray("seats");

						List<Bets> s1Bets = new List<Bets>();
						List<Bets> s2Bets = new List<Bets>();
						List<Bets> s3Bets = new List<Bets>();
						List<GroupBets> groupBets = new List<GroupBets>();

						foreach(ISFSObject obj in seats)
						{
							string seatNo = obj.GetText("seat");
							// Chips arrive as a float and are truncated; their sum is stored as
							// the ticket's played total.
							int chips = (int)obj.GetFloat("chips");
							totWinAmnt = totWinAmnt + chips;

							// For SC1, FC1 and JJ each seat becomes a group bet, with the seat
							// used as both group and seat. Other games sort seats by label length
							// into 1-, 2- and 3-digit lists, and any other length is dropped.
							switch (UIManager.Instance.gameType) {
							case UIManager.GameType.SC1:
							case UIManager.GameType.FC1:
							case UIManager.GameType.GameJJ:
									GroupBets gb = new GroupBets(seatNo, seatNo, chips, 0);
									groupBets.Add(gb);
								break;
							default:
									Bets b = new Bets(seatNo, chips, 0);
									switch (seatNo.Length) {
									case 1:
										s1Bets.Add(b);
										break;
									case 2:
										s2Bets.Add(b);
										break;
									case 3:
										s3Bets.Add(b);
										break;
									}
								break;
							}

							

						}
						tempHistory = new GameHistory(gidStr, totWinAmnt, 0, false, (int)tId, s1Bets, s2Bets, s3Bets, string.Empty, 0, drawTime, ticketTime, false, 0, groupBets);
					}
					// Balance and ticket id come from the top level, not from bet_data. The new
					// MultiBet records the ticket so that "delete" can remove it later.
					balance = (int)dt.GetLong("balance");
					ticketID = dt.GetLong("ticket_id").ToString();
					MultiBet mb = new MultiBet ();
					mb.ticketID = ticketID;
					multiBetHistory.Add (mb);
					Debug.Log(ticketID + " bet saved");
					nextSpinHis = dt.GetText("next_spin");

					UIManager.Instance.UpdateBetSavedResponse(tempHistory, balance, ticketID, nextSpinHis);

			        break;
			    case "claim_ticket":					
					ticketID = dt.GetLong("ticket_id").ToString();
					// The balance changes only for a nonzero ticket id; id 0 keeps the previous
					// balance.
					if(dt.GetLong("ticket_id").ToString() != "0")
					{
						balance = (int)dt.GetLong("balance");
					}					
					UIManager.Instance.UpdateClaimTicketResponse(ticketID, balance);
			        break;
			    case "auto_claim":
					AutoClaim = dt.GetBool("auto_claim");					
					Debug.Log("res AutoClaim: " + AutoClaim);
					if (AutoClaim) {
						UIManager.Instance.UpdateStatusMsg ("AUTO CLAIM ENABLED");
					} else {
						UIManager.Instance.UpdateStatusMsg ("AUTO CLAIM DISABLED");
					}					
					// Re-enables the auto-claim box once the server has answered.
					UIManager.Instance.header.GetComponent<Header> ().autoClaimCheckBox.interactable = true;
					Debug.Log(dt.GetBool("auto_claim") + " auto claim");
			        break;
			    case "claim_today_tickets":
					// The balance key is optional, but the UI is refreshed with the current
					// balance either way.
					if(dt.ContainsKey("balance"))
					{
						balance = (int)dt.GetLong("balance");
					}
					UIManager.Instance.UpdateBalance(balance);

					// Reprints all claimed tickets only when printing and claim-printing are both
					// on; the download runs asynchronously.
					if (UIManager.Instance.Print && UIManager.Instance.claimPrint) {
						loadHistory (PrinterJob.PrintType.ALL_CLAIM);
					}
					
					UIManager.Instance.UpdateStatusMsg (Constants.ALL_TICKETS_CLAIMED);

					// Reloads the history view if the info panel is open.
					if (UIManager.Instance.infoPanel.activeSelf) {
						UIManager.Instance.OnHistoryPressed();
					}
			        break;
			    case "delete":
					string deleteTicketID = dt.GetLong("ticket_id").ToString();
					if(dt.GetLong("ticket_id").ToString() != "0")
					{
						balance = (int)dt.GetLong("balance");
					}
					MultiBet itemToDelete = null;
					// The last matching entry is removed; with no match, Remove(null) leaves the
					// list unchanged.
					foreach (MultiBet multiBet in multiBetHistory) {
						if (multiBet.ticketID == deleteTicketID) {
							itemToDelete = multiBet;
						}
					}
					multiBetHistory.Remove (itemToDelete);

					UIManager.Instance.UpdateDeleteResponse(deleteTicketID, balance);
			        break;
			    case "reBet":
					seatsArray = dt.GetSFSArray("seats");
					balance = dt.GetInt("balance");
					playerInplay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateRebetResponse(seatsArray, balance, playerInplay);
			        break;
			    case "clrsb":
					
					balance = dt.GetInt("balance");
					string seatno = dt.GetText ("seatno");
					int bet = dt.GetInt ("bet");
					playerInplay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateClrSbResponse (balance, seatno, bet, playerInplay);
			        break;
			    case "betarr":
					ISFSArray betArray = dt.GetSFSArray("bets");
					playerInplay = dt.GetInt ("inplay");
					balance = dt.GetInt ("balance");
					UIManager.Instance.UpdateBetArrResponse(betArray, playerInplay, balance);
			        break;
			    case "clrmb":	
					ISFSArray clrMBetArray =dt.GetSFSArray("bets");
					balance = dt.GetInt ("balance");
					playerInplay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateClrMbResponse(clrMBetArray, balance, playerInplay);
			        break;
			    case "randomBet":
					ISFSArray randomBetArray = dt.GetSFSArray("bets");
					balance = dt.GetInt("balance");
					playerInplay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateRandomBetResponse(randomBetArray, balance, playerInplay);
			        break;
			    case "paySlip":
					ISFSArray sbArray = dt.GetSFSArray("sb_pay_slip");
					ISFSArray db = dt.GetSFSArray("db_pay_slip");
					ISFSArray tb = dt.GetSFSArray("tb_pay_slip");
					// The second argument numbers the slip section: 1, 2 or 3.
					UIManager.Instance.PopulatePaySlip(sbArray, 1);
					UIManager.Instance.PopulatePaySlip(db, 2);
					UIManager.Instance.PopulatePaySlip(tb, 3);
			        break;
				// Only logs; no state or UI changes.
				case "bet":
					Debug.Log("balkance: " + dt.GetInt("balance"));
					Debug.Log("inplay: " + dt.GetInt("inplay"));
					break;
				case "stop_betting":
					UIManager.Instance.UpdateStopBettingResponse();
					break;
				}
			} catch (Exception e) {
				Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
			}
        }

		//To Load the winners / history
		public void loadHistory(PrinterJob.PrintType printType)
		{
			// Milliseconds from 1970-01-01 to today's local midnight, formatted without decimals.
			// Passing the same value as both fromDate and toDate asks for today's tickets.
			DateTime time1 = new DateTime(1970, 1, 1);
			DateTime time2 = new DateTime(DateTime.Now.Year,DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan duration = time2 - time1;
			var str = duration.TotalMilliseconds.ToString("####");

			string url = string.Empty;
			// Each game type gets its own game code; a type not listed leaves the URL empty.
			switch (UIManager.Instance.gameType) {
			case UIManager.GameType.TC1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.TC2:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=TCC" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.GameS2W_P:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.GameJJ:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.AB1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.SC1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=SC1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.FC1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=FC1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.LC12_1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=LC12_1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			case UIManager.GameType.TEZ1:
				url = baseURL + "printerGameResult.php?username=" + GameController.Instance.userName + "&game=HR1" + "&fromDate=" + str + "&toDate=" + str;
					break;
			}
			// The request starts at once, and the coroutine waits for it to finish.
			WWW www = new WWW (url);
			StartCoroutine (loadData (www, printType));
		}

		//To download data from url
		string jsonData(WWW url)
		{
			// loadData calls this only after isDone, so it returns the downloaded text.
			if (url.isDone) {
				return (url.text);
			}

			return ("not loaded");
		}

		//Coroutine To download data from url
		IEnumerator loadData(WWW url, PrinterJob.PrintType printType)
		{
			// Polls once per frame until the download completes.
			while(!url.isDone)
			{
				yield return null;
			}

			Debug.Log(url.url);
			// A failed download leaves the history as it was.
			if (!string.IsNullOrEmpty(url.error))
			{
				url.Dispose();
				yield break;
			}

			string data = jsonData(url);
			url.Dispose();

			Debug.Log(data + " data");

			// A parse error here ends the coroutine before the Clear below, so the previous
			// history is kept.
			JsonData matchData = JsonMapper.ToObject(data);
			gameHistory.Clear();

			JsonData dat = matchData["data"];
			int totalEntrys  = (int)matchData["totalCount"];
			int totalPages = 0;
			Debug.Log(totalEntrys + " total entrys");
			// Counts pages of 200 entries: 450 gives 3 pages (200, 200 and 50), and exactly 400
			// gives 2.
			while(totalEntrys > 200)
			{
				totalPages = totalPages + 1;
				totalEntrys = totalEntrys - 200;
			}
			if(totalEntrys > 0)
			{
				totalPages = totalPages+1;
			}
			for(int i=0; i<dat.Count; i++)
			{
				int tId = (int)dat[i]["ticketId"];
				int pCs = (int)dat[i]["playedChips"];
				int wCs = (int)dat[i]["winChips"];
				bool claimedd = (bool)dat[i]["claimed"];
				int gameIdd = (int)dat[i]["gameId"];
				// The points field may be stored as an int or a double; LitJson's explicit casts
				// need the matching type, hence the IsInt check.
				double comm = dat[i]["stokezPoints"].IsInt ? (int)dat[i]["stokezPoints"] : (double)dat[i]["stokezPoints"];
				string LN = (string)dat[i]["luckyNo"];
				int PSV = (int)dat[i]["bonusSpinVal"];
				// Every row takes the draw time from the last bet_saved response, not from the
				// downloaded row.
				string drawTime = nextSpinHis;
				string ticketTime = (string)dat[i]["ticketTime"];
				bool canceled = (bool)dat[i]["cancelled"];

				List<Bets> fBets = new List<Bets>();
				List<Bets> secBets = new List<Bets>();
				List<Bets> thBets = new List<Bets>();

				string gid = gameIdd.ToString();
				// Same tag insertion as in bet_saved, for example 123456 becomes "123" + tag +
				// "456".
				switch (UIManager.Instance.gameType) {
				case UIManager.GameType.TC1:
				case UIManager.GameType.TC2:
					int stLen = gid.Length / 2;
					string strFirstPart = gid.Substring(0, stLen);
					string strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "TC" + strSecPart;
					break;
				case UIManager.GameType.GameS2W_P:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "SW" + strSecPart;
					break;
				case UIManager.GameType.GameJJ:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "JJ" + strSecPart;
					break;
				case UIManager.GameType.AB1:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "AB" + strSecPart;
					break;
				case UIManager.GameType.LC12_1:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "LC" + strSecPart;
					break;
				case UIManager.GameType.SC1:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "SC" + strSecPart;
					break;
				case UIManager.GameType.FC1:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "FC" + strSecPart;
					break;
				case UIManager.GameType.TEZ1:
					stLen = gid.Length / 2;
					strFirstPart = gid.Substring(0, stLen);
					strSecPart = gid.Substring(stLen, gid.Length - stLen);
					gid = strFirstPart + "TZ" + strSecPart;
					break;
				}

				for(int j = 0; j < dat[i]["bets"].Count; j++)
				{
					string seatNo = (string)dat[i]["bets"][j]["seatNo"];
					int chips = (int)dat[i]["bets"][j]["chips"];
					int prize = (int)dat[i]["bets"][j]["prize"];
					Bets b = new Bets(seatNo, chips, prize);
					// Seats go to lists by label length; group bets are read separately below.
					if(seatNo.Length == 1)
					{
						fBets.Add(b);
					}
					else if(seatNo.Length == 2)
					{
						secBets.Add(b);
					}
					else if(seatNo.Length == 3)
					{
						thBets.Add(b);
					}
				}

				List<GroupBets> groupBets = new List<GroupBets>();

				// Sorts each list in place by numeric seat value.
				sort(fBets);
				sort(secBets);
				sort(thBets);
				for(int j = 0; j < dat[i]["groupBets"].Count; j++)
				{
					string groupNo = (string)dat[i]["groupBets"][j]["group"];
					string seatNo = (string)dat[i]["groupBets"][j]["seatNo"];
					int chips = (int)dat[i]["groupBets"][j]["chips"];
					// Prize is read as an int and widened to double.
					double prize = (int)dat[i]["groupBets"][j]["prize"];
					GroupBets b = new GroupBets(groupNo, seatNo, chips, prize);
					groupBets.Add(b);
				}

				GameHistory h = new GameHistory (gid, pCs, wCs, claimedd, tId, fBets, secBets, thBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets);

				gameHistory.Add (h);
			}		

			// Printing only: BETSAVED prints rows whose ticket id equals ticketID, AUTO_CLAIM
			// prints the rows of the current spinID, and ALL_CLAIM follows allClaimTickets order.
			// Any other type prints nothing.
			if (UIManager.Instance.Print) {	
				if (printType == PrinterJob.PrintType.BETSAVED) {
					foreach (GameHistory h in gameHistory) {
						if (h.ticketId.ToString() == ticketID) {
							UIManager.Instance.printjob.CreateData (h, printType, 0);							
						}
					}
				} else if (printType == PrinterJob.PrintType.AUTO_CLAIM) {
					printTickets (printType);
				} else if (printType == PrinterJob.PrintType.ALL_CLAIM) {
					printAllTickets (printType);
				}
			}
		}

		//To Create print data.
		void printTickets(PrinterJob.PrintType printType)
		{
			// The index counts only matched rows, so print indices run 0, 1, 2 without gaps.
			int i = 0;
			foreach (GameHistory h in gameHistory) {
				if (h.gameId == spinID) {
					UIManager.Instance.printjob.CreateData (h, printType, i);
					i++;
				}
			}
		}

		//To Create print data.
		void printAllTickets(PrinterJob.PrintType printType)
		{
			// The index is the position in allClaimTickets, so an id with no history row leaves a
			// gap in the indices.
			for (int i = 0; i < allClaimTickets.Count; i++) {
				foreach (GameHistory h in gameHistory) {
					if (h.ticketId == allClaimTickets[i]) {
						UIManager.Instance.printjob.CreateData (h, printType, i);
					}
				}
			}
		}

		//To Convert String to int.
		int parseStrin(string data)
		{
			// TryParse leaves 0 on failure, so a non-numeric seat sorts like seat 0.
			int value;
			int.TryParse(data, out value);
			return value;
		}

		//To sort the list
		public List<Bets> sort(List<Bets> list)
		{
			for (int i = 1; i <= list.Count; i++)
			{ 
				for (int j = 0 ; j < (list.Count - i) ; j++)
				{
					if (parseStrin(list [j].seatNo) > parseStrin(list [j + 1].seatNo))
					{  
						Bets temp = list [j];
						list [j] = list [j + 1];
						list [j + 1] = temp;
					}
				}
			}

			return list;
		}

		public void SendHistoryRequest()
		{
		}
        
		/// <summary>
		/// The reply is handled by the "paySlip" case in OnExtensionResponse.
		/// </summary>
		public void SendPaySlipRequest()
        {
            SFSObject dataObject = new SFSObject();

            dataObject.PutUtfString("cmd", "paySlip");

            SFSConnect.Instance.SendExtensionRequest("paySlip", dataObject);
        }

        /// <summary>
        /// Sent under the extension name "PRINTER_SPAWN_ME", while the payload's cmd field holds
        /// "spawnMe".
        /// </summary>
        public void SendSpawnRequest()
        {
            SFSObject dataObject = new SFSObject();

            dataObject.PutUtfString("cmd", "spawnMe");

            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", dataObject);
        }

        void OnUserLeaveRoom(BaseEvent evt)
        {
            Debug.Log("OnUserLeaveRoom");
        }

        /// <summary>
        /// Detaches responses first, then runs the connection's quit handler.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
        }

		/// <summary>
		/// Unity calls this on quit; it forwards to the connection's quit handler.
		/// </summary>
		void OnApplicationQuit()
		{
			SFSConnect.Instance.OnApplicationQuit ();
		}
	}
}
