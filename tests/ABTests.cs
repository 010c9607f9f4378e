using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>AB1 (Double Chance): a round, the board's bets, the bet ticket, the tickets' claims and cancels,
/// and the info panel, played through the program as its start joins it.</summary>
public class ABTests : ClientTest
{
	public ABTests(ServerFixture server) : base(server) { }

	static GameAB Game { get { return UIManager.Instance.game.GetComponent<GameAB>(); } }

	static string Status { get { return Game.txtMsg.text; } }

	static string InPlay { get { return Game.txtInPlay.text; } }

	static string Chips(string seat) { return TextAt(seat + "/chips"); }

	/// <summary>Enters AB1 with at least need seconds of a round to bet in. A client that watches a draw
	/// clears the board during its spin, seconds into the next round; so when this round is too short,
	/// the client leaves after its draw and enters again.</summary>
	void EnterFreshRound(string user = "demo", string password = "demo", int need = 9)
	{
		EnterRoom("AB1", user, password);
		int left = Game.gameTimeR;
		if (left > 0 && left < need)
		{
			bool drawn = false;
			SFSConnect.Instance.onExtensionResponse += (cmd, data) => drawn |= cmd == "lucky";
			WaitUntil(() => drawn, 20, "the draw");
			Restart();
			EnterRoom("AB1", user, password);
		}
		WaitUntil(() => Game.gameTimeR >= need - 1 && Status == Constants.PLACE_YOUR_CHIPS, 25, "a round to bet in");
	}

	/// <summary>Clicks the seat (its amount field opens) and types the amount a key at a time.</summary>
	void Bet(string seat, string amount)
	{
		Do("click " + seat);
		for (int i = 1; i <= amount.Length; i++)
		{
			Do("type " + seat + "/amount " + amount.Substring(0, i));
		}
	}

	/// <summary>Clicks Bet and waits for the ticket's id.</summary>
	int SaveBet()
	{
		string before = Status;
		Do("click betBtn");
		WaitUntil(() => Status != before && Status.StartsWith(Constants.TICKET_SAVED), 5, "the bet's ticket");
		return int.Parse(Status.Substring(Constants.TICKET_SAVED.Length));
	}

	static float Angle(Transform wheel)
	{
		Quaternion q = wheel.localRotation;
		return (float)((2 * Math.Atan2(q.z, q.w) * 180 / Math.PI % 360 + 360) % 360);
	}

	[Fact]
	public void ARoundCountsDownTurnsTheWheelsShowsTheWinAndNewBalanceAndResets()
	{
		EnterFreshRound();
		GameAB game = Game;
		Assert.Equal(GameController.Instance.balance, Balance());
		string round = game.txtRoomID.text;
		Assert.Contains("AB", round);
		int timer = int.Parse(game.txtTimer.text);
		Assert.InRange(timer, 8, 12);

		Do("click autoClaimCheckBox");
		WaitUntil(() => Status == "AUTO CLAIM ENABLED", 5, "auto claim on");
		try
		{
			// A bet on every andar seat always wins once: 10 chips at 9 times, times the round's power spin.
			int before = Balance();
			for (int i = 0; i < 10; i++)
			{
				Bet("A" + i, "10");
			}
			SaveBet();
			Assert.Equal(before - 100, Balance());
			WaitUntil(() => int.Parse(game.txtTimer.text) < timer, 3, "the countdown");

			bool noMorePlay = false, won = false, dialog = false;
			WinDialog win = game.winDialog.GetComponent<WinDialog>();
			WaitUntil(() =>
			{
				int prize = 90 * Math.Max(1, game.powerSpinValue);
				noMorePlay |= Status == Constants.NO_MORE_PLAY;
				won |= Status == Constants.YOU_WIN && game.winTxt.text == prize.ToString();
				dialog |= win.gameObject.activeSelf && win.totalTxt.text == prize.ToString() && win.andarTxt.text == prize.ToString() && win.doubleTxt.text == "0";
				return noMorePlay && won && dialog && Balance() == before - 100 + prize && game.txtRoomID.text != round;
			}, 40, "no more play, the win, its dialog, the new balance and the next round");

			string lucky = game.Result.text;
			HighlightAB highlight = game.highlight.GetComponent<HighlightAB>();
			Assert.Equal(lucky.Substring(0, 1), highlight.midHighlight.transform.GetChild(0).GetComponent<Text>().text);
			Assert.Equal(lucky.Substring(1, 1), highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text);
			Assert.Equal(lucky[0] - '0', game.spinScriptCS2.temp);
			Assert.Equal(lucky[1] - '0', game.spinScriptCS3.temp);
			Assert.Equal((lucky[0] - '0') * 36f, Angle(game.spinWheelCtrl2.transform), 1);
			Assert.Equal((lucky[1] - '0') * 36f, Angle(game.spinWheelCtrl3.transform), 1);
			Assert.Equal("A" + lucky[1], game.winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text);
			Assert.Equal(lucky, TextAt("his0/number"));
		}
		finally
		{
			Do("click autoClaimCheckBox");
			WaitUntil(() => Status == "AUTO CLAIM DISABLED", 5, "auto claim off");
		}

		// A client entering now is shown the last results with their draw times (a newer draw may lead).
		string result = Game.Result.text;
		Restart();
		EnterRoom("AB1");
		Assert.Contains(result, new[] { TextAt("his0/number"), TextAt("his1/number") });
		Assert.NotEqual(string.Empty, TextAt("his0/time"));
	}

	[Fact]
	public void BoardBetsKeepTheBoardInPlayAndBalanceRight()
	{
		EnterFreshRound();
		int start = Balance();

		// A typed amount, then right-click undoes it one typed step at a time.
		Bet("A3", "50");
		Assert.Equal("50", Chips("A3"));
		Assert.Equal("50", InPlay);
		Assert.Equal(start - 50, Balance());
		Do("rclick A3");
		Assert.Equal("5", Chips("A3"));
		Do("rclick A3");
		Assert.Equal(string.Empty, Chips("A3"));
		Assert.Equal("0", InPlay);
		Assert.Equal(start, Balance());

		// The selected chip goes on a row's ten seats; right-click takes them off again.
		Do("click chip10");
		Assert.Equal(10, Game.curChip);
		Do("click R4");
		Assert.All(Enumerable.Range(40, 10), n => Assert.Equal("10", Chips(n.ToString())));
		Assert.Equal("100", InPlay);
		Do("rclick R4");
		Assert.All(Enumerable.Range(40, 10), n => Assert.Equal(string.Empty, Chips(n.ToString())));
		Assert.Equal(start, Balance());

		// A column, then double.
		Do("click C7");
		Assert.All(Enumerable.Range(0, 10), n => Assert.Equal("10", Chips(n + "7")));
		Do("click doubleUpBtn");
		Assert.All(Enumerable.Range(0, 10), n => Assert.Equal("20", Chips(n + "7")));
		Assert.Equal("200", InPlay);
		Assert.Equal(start - 200, Balance());

		// Five random double seats take the place of the double seats held.
		Do("click random5");
		Assert.Equal(5, Enumerable.Range(0, 100).Count(n => Chips(n.ToString("D2")) == "10"));
		Assert.Equal(0, Enumerable.Range(0, 100).Count(n => Chips(n.ToString("D2")) == "20"));
		Assert.Equal("50", InPlay);
		Assert.Equal(start - 50, Balance());

		Do("click clearBtn");
		Assert.Equal(0, Enumerable.Range(0, 100).Count(n => Chips(n.ToString("D2")) != string.Empty));
		Assert.Equal("0", InPlay);
		Assert.Equal(start, Balance());

		// Repeat puts the saved bet back on the board.
		Bet("B2", "30");
		SaveBet();
		Assert.Equal(string.Empty, Chips("B2"));
		// It refunds the board first: stakes that leave under 30 in the balance do not stop it.
		int all = Balance() - 10;
		Bet("A0", (all / 2).ToString());
		Bet("B0", (all - all / 2).ToString());
		Do("click rebetBtn");
		Assert.Equal("30", Chips("B2"));
		Assert.Equal("30", InPlay);
		Assert.Equal(start - 60, Balance());

		// With a mouse, a seat click places the selected chip.
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click chip5");
		Do("click 55");
		Do("click 55");
		Assert.Equal("10", Chips("55"));
		Assert.Equal("40", InPlay);
		Do("click clearBtn");
		Assert.Equal(start - 30, Balance());
	}

	[Fact]
	public void BetsOverTheBalanceOrTheLimitShowTheirMessages()
	{
		EnterFreshRound("bob", "bob123");
		Assert.Equal(0, Balance());
		Do("click chip10");
		Do("click R1");
		Assert.Equal(Constants.NOT_ENOUGH_POINTS, Status);
		Assert.Equal("INSUFFICIENT BALANCE", TextAt("insuffBalanceBox/msg"));
		Bet("A1", "5");
		Assert.Equal(string.Empty, Chips("A1"));
		Do("click random10");
		Assert.Equal(Constants.NOT_ENOUGH_POINTS, Status);
		Assert.Equal(Constants.NOT_ENOUGH_POINTS_ADMIN, UIManager.Instance.alertDialog.GetComponent<AlertDialog>().text.text);
		Assert.Equal("0", InPlay);

		Restart();
		EnterFreshRound("carol", "carol123");
		int start = Balance();
		Bet("A2", "10001");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, Status);
		Assert.Equal("1000", Chips("A2"));
		// A typed amount takes the seat's place: up to the limit, whatever the seat held.
		Bet("B2", "6000");
		Do("type B2/amount 10000");
		Assert.Equal("10000", Chips("B2"));
		Do("click doubleUpBtn");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, Status);
		Assert.Equal("10000", Chips("B2"));
		Assert.Equal("2000", Chips("A2"));
		Assert.Equal(start - 12000, Balance());
		Do("click clearBtn");
		Assert.Equal(start, Balance());
	}

	[Fact]
	public void BetPrintsItsTicketWithBarcodeUnlessPrintingIsOffWhichIsRemembered()
	{
		EnterFreshRound();
		int start = Balance();
		Bet("A5", "10");
		Bet("23", "20");
		DateTime since = DateTime.Now;
		int ticket = SaveBet();
		Assert.Equal(start - 30, Balance());
		Assert.Equal("0", InPlay);
		Assert.Equal(string.Empty, Chips("A5"));
		string pdf = WaitForPrint(since, "GAME NAME : DOUBLE CHANCE", "Ticket ID: " + ticket, "Total Point : 30", "A5", "23").Pdf;
		Assert.Equal(ticket.ToString(), Barcode(pdf));

		Do("click printCheckBox");
		Assert.False(UIManager.Instance.Print);
		Bet("B1", "10");
		since = DateTime.Now;
		int second = SaveBet();
		Assert.Equal(start - 40, Balance());
		Engine.RunFor(3);
		Assert.Null(PrintedSince(since, "Ticket ID: " + second));

		Restart();
		Login();
		Assert.False(UIManager.Instance.Print);
		Assert.False(UIManager.Instance.printT.isOn);
	}

	[Fact]
	public void TicketsAreCancelledInTheirRoundThenClaimedByIdScanOrAllAndReprinted()
	{
		EnterFreshRound();
		int start = Balance();
		for (int i = 0; i < 10; i++)
		{
			Bet("A" + i, "10");
		}
		var tickets = new List<int> { SaveBet() };
		for (int i = 0; i < 3; i++)
		{
			Do("click rebetBtn");
			tickets.Add(SaveBet());
		}
		Assert.Equal(start - 400, Balance());

		// Cancel the last one while its round runs: refunded, and its cancel ticket printed.
		Do("click infoBtn");
		string row = "gameHistoryCont/Viewport/Content/";
		WaitUntil(() => GameObject.Find(row + tickets[3]) != null, 5, "the history");
		Do("click " + row + tickets[3]);
		DateTime since = DateTime.Now;
		Do("click cancelButtonGH");
		WaitUntil(() => Status == Constants.TICKET_CANCELED, 5, "the cancel");
		Assert.Equal(start - 300, Balance());
		WaitForPrint(since, "CANCEL TICKET", "GAME NAME : DOUBLE CHANCE", "TICKET ID: " + tickets[3], "Total Point : 100");

		// Once the round is over, a cancel of its tickets is refused without asking the server.
		string round = GameController.Instance.spinID;
		WaitUntil(() => GameController.Instance.spinID != round && Game.Result.text != string.Empty, 30, "the draw and the next round");
		int deletes = 0;
		SFSConnect.Instance.onExtensionResponse += (cmd, data) => deletes += cmd == "delete" ? 1 : 0;
		Do("click " + row + tickets[0]);
		Do("click cancelButtonGH");
		Assert.Equal(Constants.TICKET_CANCEL_FAILED, Status);
		Engine.RunFor(1);
		Assert.Equal(0, deletes);

		// The unclaimed list holds the three winners: 10 chips at 9 times, times the round's power spin.
		string prize = (90 * Math.Max(1, Game.powerSpinValue)).ToString();
		int won = int.Parse(prize);
		Do("click unclaimedBtn");
		string unclaimed = "unclaimedCont/Viewport/Content/";
		WaitUntil(() => GameObject.Find(unclaimed + tickets[2]) != null, 5, "the unclaimed tickets");
		Assert.All(tickets.Take(3), t => Assert.Equal(prize, TextAt(unclaimed + t + "/WonTxt")));
		Assert.Null(GameObject.Find(unclaimed + tickets[3]));

		// An id past 32 bits goes to the server, which knows no such ticket.
		Do("type ticketID 99999999999");
		Do("click claimBtn");
		WaitUntil(() => Status == Constants.INVALID_CLAIM, 5, "the unknown ticket's claim");

		// By id typed in the claim popup.
		int balance = Balance();
		since = DateTime.Now;
		Do("type ticketID " + tickets[0]);
		Do("click claimBtn");
		WaitUntil(() => Balance() == balance + won, 5, "the typed claim");
		Assert.Equal(Constants.TICKET_CLAIMED, Status);
		WaitForPrint(since, "CLAIM TICKET", "TICKET ID: " + tickets[0], "CLAIM POINTS : " + prize);

		// Claimed once only.
		Do("type ticketID " + tickets[0]);
		Do("click claimBtn");
		WaitUntil(() => Status == Constants.INVALID_CLAIM, 5, "the refused claim");
		Assert.Equal(balance + won, Balance());

		// By id scanned into the claim popup.
		since = DateTime.Now;
		Do("scan " + tickets[1]);
		Do("click claimBtn");
		WaitUntil(() => Balance() == balance + 2 * won, 5, "the scanned claim");
		WaitForPrint(since, "CLAIM TICKET", "TICKET ID: " + tickets[1], "CLAIM POINTS : " + prize);

		// All of today's.
		Do("click historyBtn");
		WaitUntil(() => Find<Button>("allClaimButtonGH").interactable, 5, "a pending ticket");
		since = DateTime.Now;
		Do("click allClaimButtonGH");
		WaitUntil(() => Balance() == balance + 3 * won, 5, "the claim of all");
		Assert.Equal(Constants.ALL_TICKETS_CLAIMED, Status);
		WaitForPrint(since, "CLAIM TICKET", "TICKET ID: " + tickets[2], "CLAIM POINTS : " + prize);
		WaitUntil(() => TextAt(row + tickets[2] + "/ClaimTxt") == "DONE", 5, "the history's refresh");

		// Reprint from the history.
		Do("click " + row + tickets[0]);
		since = DateTime.Now;
		Do("click printBtn");
		string pdf = WaitForPrint(since, "*DUPLICATE COPY*", "Ticket ID: " + tickets[0], "Total Point : 100").Pdf;
		Assert.Equal(tickets[0].ToString(), Barcode(pdf));
	}

	[Fact]
	public void InfoPanelShowsRulesPaySlipHistoryByDateWithDetailsResultsUnclaimedAndReport()
	{
		EnterFreshRound();
		Bet("A3", "7");
		Bet("B7", "8");
		int first = SaveBet();
		Bet("37", "40");
		int second = SaveBet();
		Bet("A3", "7");
		Bet("B7", "8");
		Bet("37", "40");

		Do("click infoBtn");
		string row = "gameHistoryCont/Viewport/Content/";
		WaitUntil(() => GameObject.Find(row + first) != null && GameObject.Find(row + second) != null, 5, "the history");

		// The details of the older ticket are its own.
		Do("click " + row + first);
		Do("click detailsButtonGH");
		string details = "betDetailsConstant/Viewport/Content/";
		Assert.Equal("7", TextAt(details + "A3D/chips"));
		Assert.Equal("8", TextAt(details + "B7D/chips"));
		Assert.Null(GameObject.Find(details + "37D"));
		Do("click closeDetails");

		// History by calendar dates: yesterday holds none of today's tickets.
		DateTime yesterday = DateTime.Today.AddDays(-1);
		PickDate("gameHistory0", yesterday);
		PickDate("gameHistory1", yesterday);
		Do("click historyViewBtn");
		WaitUntil(() => GameObject.Find(row + first) == null && Find<Button>("historyViewBtn").interactable, 5, "yesterday's history");
		PickDate("gameHistory0", DateTime.Today);
		PickDate("gameHistory1", DateTime.Today);
		Do("click historyViewBtn");
		WaitUntil(() => GameObject.Find(row + first) != null, 5, "today's history");
		Assert.Equal(DateTime.Today.Day + "/" + DateTime.Today.Month + "/" + DateTime.Today.Year, TextAt("gameHistory0/DateBtn/_currentDate"));

		// The pay slip of the board: andar and bahar at 9 times, double at 90.
		Do("click paySlipBtn");
		Assert.Equal(new[] { "A3 7 63", "B7 8 72" }, Slips("singlePaySlipCont"));
		Assert.Equal(new[] { "37 40 3600" }, Slips("doublePaySlipCont"));

		Do("click rulesBtn");
		InfoPanelAB panel = Game.infoPanel.GetComponent<InfoPanelAB>();
		Assert.True(panel.rulesTab.activeSelf);
		Assert.False(panel.payCheckTab.activeSelf);

		// Results: the latest first, as the game's own history shows it.
		Do("click resultBtn");
		WaitUntil(() => !panel.resultLoadingPanel.activeSelf, 5, "the results");
		Transform results = panel.resultCont.transform.GetChild(0).GetChild(0);
		string last = TextAt("his0/number");
		Assert.Equal(last, results.childCount > 0 ? results.GetChild(0).Find("Result").GetComponent<Text>().text : string.Empty);

		Do("click unclaimedBtn");
		WaitUntil(() => !panel.unclaimedLoadingPanel.activeSelf, 5, "the unclaimed tickets");
		Assert.True(panel.unclaimTab.activeSelf);
		Assert.Null(GameObject.Find("unclaimedCont/Viewport/Content/" + first));

		Do("click reportBtn");
		WaitUntil(() => Find<Button>("reportViewBtn").interactable, 5, "the report");
		Assert.Equal("demo", TextAt("reportPanel/userName"));
		Assert.True(double.Parse(TextAt("reportPanel/bet")) >= 55);

		Do("click closeBtn");
		Assert.False(Game.infoPanel.activeSelf);
	}

	[Fact]
	public void InfoPanelPagesTheHistoryAndTheUnclaimedTickets()
	{
		EnterFreshRound("carol", "carol123");
		Do("click printCheckBox");
		for (int i = 0; i < 10; i++)
		{
			Bet("A" + i, "1");
		}
		int first = SaveBet();
		// 200 more winning tickets, each the repeated bet, pressed within the round (a click takes a frame); their answers come after.
		Button rebet = Find<Button>("rebetBtn"), bet = Find<Button>("betBtn");
		for (int i = 0; i < 200; i++)
		{
			rebet.onClick.Invoke();
			bet.onClick.Invoke();
		}
		WaitUntil(() => Status == Constants.TICKET_SAVED + (first + 200), 10, "the last ticket");
		string round = GameController.Instance.spinID;
		WaitUntil(() => GameController.Instance.spinID != round, 30, "the draw");

		Do("click infoBtn");
		InfoPanelAB panel = Game.infoPanel.GetComponent<InfoPanelAB>();
		Transform history = panel.gameHistoryCont.transform.GetChild(0).GetChild(0);
		WaitUntil(() => history.Find((first + 200).ToString()) != null, 5, "the history's first page");
		Assert.Equal("1", panel.hisPageControl.pageNumberTxt.text);
		Assert.True(panel.hisPageControl.increaseBtn.interactable);
		Assert.False(panel.hisPageControl.decreaseBtn.interactable);
		Do("click hisPageControl/increaseBtn");
		WaitUntil(() => history.Find((first + 100).ToString()) != null, 5, "the history's second page");
		Assert.Equal("2", panel.hisPageControl.pageNumberTxt.text);
		Assert.Null(history.Find((first + 101).ToString()));
		Assert.True(panel.hisPageControl.increaseBtn.interactable);

		// The unclaimed tab pages and claims by its own dates, not the history's.
		PickDate("gameHistory0", DateTime.Today.AddDays(-1));
		PickDate("gameHistory1", DateTime.Today.AddDays(-1));
		Do("click unclaimedBtn");
		Transform unclaimed = panel.unclaimedCont.transform.GetChild(0).GetChild(0);
		WaitUntil(() => unclaimed.Find((first + 200).ToString()) != null, 5, "the unclaimed first page");
		Assert.Equal(100, unclaimed.childCount);
		Assert.True(panel.unclaimPageControl.increaseBtn.interactable);
		Assert.True(panel.allClaimButton_UC_GH.interactable);
		Do("click unclaimPageControl/increaseBtn");
		WaitUntil(() => unclaimed.Find((first + 100).ToString()) != null, 5, "the unclaimed second page");
		Assert.Equal("2", panel.unclaimPageControl.pageNumberTxt.text);
		Assert.False(panel.unclaimPageControl.blocker.activeSelf);
		Assert.True(panel.historyTab.activeSelf == false && panel.unclaimTab.activeSelf);
		int balance = Balance();
		Do("click allClaimButton_UC_GH");
		WaitUntil(() => Balance() > balance, 5, "the claim of the unclaimed tickets");
	}

	/// <summary>Opens the calendar and clicks the day's cell, going back a month when the day is in the one before.</summary>
	void PickDate(string calendar, DateTime day)
	{
		Do("click " + calendar + "/DateBtn");
		if (day.Month != DateTime.Today.Month)
		{
			Do("click " + calendar + "/_calendarPanel/MonthPrev");
		}
		CalendarController controller = Find<CalendarController>(calendar);
		GameObject cell = controller._dateItems.First(d => d.activeSelf && d.GetComponentInChildren<Text>().text == day.Day.ToString());
		Do("click " + calendar + "/_calendarPanel/Grid/" + cell.name);
	}

	static string[] Slips(string container)
	{
		var slips = new List<string>();
		foreach (Transform slot in Find<Transform>(container).GetChild(0).GetChild(0))
		{
			slips.Add(slot.Find("NumberTxt").GetComponent<Text>().text + " " + slot.Find("BetTxt").GetComponent<Text>().text + " " + slot.Find("PrizeTxt").GetComponent<Text>().text);
		}
		return slips.ToArray();
	}
}
