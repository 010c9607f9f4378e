using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lucky card (SC1; GameSC, 16 cards "00"-"33", rank then suit) and 52 smart cards (FC1; GameFC,
/// suit digit then rank 0-12).</summary>
public class CardGamesTests : ClientTest
{
	public CardGamesTests(ServerFixture server) : base(server) { }

	string room;

	void Enter(string room, string user, string password)
	{
		this.room = room;
		EnterRoomRecordingAnswers(room, user, password);
	}

	bool SC { get { return room == "SC1"; } }
	string G { get { return SC ? "GameSC" : "GameFC"; } }
	string Mark { get { return room.Substring(0, 2); } }
	static SC1.GameSC Sc { get { return UIManager.Instance.game.GetComponent<SC1.GameSC>(); } }
	static FC1.GameFC Fc { get { return UIManager.Instance.game.GetComponent<FC1.GameFC>(); } }
	static GameCentre Game { get { return UIManager.Instance.game.GetComponent<GameCentre>(); } }
	string Msg() { return (SC ? Sc.instructionPanel : Fc.instructionPanel).msgTxt.text; }
	SC1.WheelController_SC Wheel { get { return SC ? Sc.wheelController : (SC1.WheelController_SC)Fc.wheelController; } }
	GameObject Blocker { get { return SC ? Sc.buttonBlocker : Fc.buttonBlocker; } }
	int InPlay() { return int.Parse(TextAt(G + "/inplayTxt")); }
	int Timer() { return int.Parse(TextAt(G + "/timerTxt")); }
	int On(string seat) { int chips; return Game.seatBetDict.TryGetValue(seat, out chips) ? chips : 0; }
	bool Interactable(string button) { return Find<Button>(G + "/" + button).interactable; }

	List<string> Seats
	{
		get
		{
			var seats = new List<string>();
			for (int a = 0; a < 4; a++)
				for (int b = 0; b < (SC ? 4 : 13); b++)
					seats.Add(a + "" + b);
			return seats;
		}
	}

	/// <summary>Waits until betting is open with at least the given seconds left (else for the next round).</summary>
	void WaitForBetting(int seconds = 8)
	{
		WaitUntil(() => !Blocker.activeSelf && Timer() >= seconds, 25, "betting with " + seconds + " s left");
	}

	void Type(string seat, int chips)
	{
		Do("click " + seat);
		Do("type " + G + "/cards/" + seat + "/inputField " + chips);
	}

	/// <summary>Ten chips on every card, so the round surely wins: SC by its four rows, FC card by card.</summary>
	void BetEveryCard()
	{
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click chip10");
		foreach (string obj in SC ? new[] { "row0", "row1", "row2", "row3" } : Seats.ToArray())
		{
			Do("click " + obj);
		}
		Assert.Equal(10 * Seats.Count, Game.inplay);
	}

	long SendBet()
	{
		long id = DoAndWaitAnswer("click betBtn", "bet_saved", 25).GetLong("ticket_id");
		Assert.NotEqual(0, id);
		return id;
	}

	[Theory]
	[InlineData("SC1")]
	[InlineData("FC1")]
	public void RoundCountsDownSpinsToTheWinningCardPaysAndPrintsTheAutoClaimThenResets(string game)
	{
		// A longer round than the fixture's, to reach the last-chance call at 15 s.
		Server.Stop();
		Server.Start("--round 20");
		try
		{
			Restart();
			Enter(game, "carol", "carol123");
			ISFSObject init = WaitAnswer("init");
			Assert.Equal(init.GetInt("balance").ToString(), TextAt(G + "/balanceTxt"));
			Assert.Equal(init.GetInt("balance").ToString(), TextAt("balChipTxt"));
			Assert.Equal(init.GetInt("spin_no") + Mark, TextAt(G + "/roomIDTxt"));
			Assert.Equal(init.GetText("next_spin"), TextAt(G + "/drawTime"));
			Assert.Equal(Marked(init.GetLong("game_id"), Mark), GameController.Instance.spinID);
			Assert.InRange(Timer(), 16, 20);
			Assert.Equal(Constants.PLACE_YOUR_CHIPS, Msg());

			Do("click autoClaimCheckBox");
			Assert.True(WaitAnswer("auto_claim").GetBool("auto_claim"));
			WaitUntil(() => Msg() == Constants.LAST_CHANCE, 10, "last chance");
			Assert.Equal(15, Timer());

			BetEveryCard();
			int before = Balance() + Game.inplay;
			long ticket = SendBet();
			WaitUntil(() => Msg() == Constants.NO_MORE_PLAY, 15, "no more play");
			Assert.Equal(4, Timer());
			Assert.True(Blocker.activeSelf);
			Assert.False(Interactable("clearBtn") || Interactable("doubleBtn") || Interactable("repeatBtn") || Interactable("infoBtn"));

			// The result waits for the clock, then the wheel turns to the card; the win shows when it stops.
			ISFSObject lucky = WaitAnswer("lucky");
			string card = lucky.GetText("tc");
			int win = lucky.GetInt("win");
			Assert.Equal(10 * (SC ? 15 : 50) * lucky.GetInt("psv"), win);
			WaitUntil(() => Msg() == Constants.YOU_WIN, 8, "the result");
			Assert.Equal("00", TextAt(G + "/timerTxt"));
			int slot = int.Parse(card.Substring(0, 1)) * (Seats.Count / 4) + int.Parse(card.Substring(1));
			Quaternion at = Wheel.wheel.localRotation, expected = Quaternion.Euler(0f, 0f, slot * 360f / Seats.Count);
			Assert.InRange(Math.Abs(at.z * expected.z + at.w * expected.w), 0.9999, 1.0001);
			if (SC)
			{
				Assert.Same(Sc.winSprite, Find<Image>(G + "/cards/" + card + "/card").sprite);
				Assert.True(Wheel.highlight.frame.activeSelf);
			}
			else
			{
				Assert.Same(Fc.betButtonBg, Find<Image>(G + "/cards/" + card).sprite);
			}
			Assert.True(Wheel.highlight.HighLightBG.activeSelf);
			Assert.Equal(win.ToString(), TextAt(G + "/winDialog/winTxt"));
			Assert.Equal(win.ToString(), TextAt(G + "/winTxt"));
			Assert.Equal(before - 10 * Seats.Count + win, Balance());
			Assert.Equal(lucky.GetInt("balance"), Balance());
			Assert.StartsWith(card + (lucky.GetInt("psv") > 1 ? " " + lucky.GetInt("psv") + "X" : "") + "  " + lucky.GetSFSArray("lucky_nos").GetSFSObject(0).GetText("time"),
				TextAt(G + "/scoreCard/historyTxt"));
			// Auto claim on: the round's claimed ticket prints.
			WaitForPrint("CLAIM TICKET", "TICKET ID: " + ticket, "CLAIM POINTS : " + win);

			ISFSObject reset = WaitAnswer("reset");
			WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS, 5, "the next round");
			Assert.Equal(reset.GetInt("spin_no") + Mark, TextAt(G + "/roomIDTxt"));
			Assert.Equal(reset.GetText("next_spin"), TextAt(G + "/drawTime"));
			Assert.Equal(Marked(reset.GetLong("game_id"), Mark), GameController.Instance.spinID);
			Assert.False(Blocker.activeSelf);
			Assert.True(Interactable("repeatBtn"));
			int timer = Timer();
			WaitUntil(() => Timer() == timer - 1, 3, "the clock to run");
		}
		finally
		{
			Server.Stop();
			Server.Start();
		}
	}

	[Theory]
	[InlineData("SC1")]
	[InlineData("FC1")]
	public void BetsByChipTypedAmountUndoRandomDoubleAndClear(string game)
	{
		Enter(game, "demo", "demo");
		WaitForBetting();
		string a = Seats[0], b = Seats[Seats.Count - 1];
		int start = Balance();

		Do("click chip50");
		Assert.Equal(50, Game.curChip);
		// Typed amount (the keyboard input the scene starts with).
		Type(a, 120);
		Assert.Equal(120, On(a));
		Assert.Equal(120, InPlay());
		Assert.Equal(start - 120, Balance());

		// Clicks place the chosen chip; a right-click takes back the seat's last bet, a typed one too.
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click " + a);
		Do("click " + b);
		Do("click " + b);
		Assert.Equal(170, On(a));
		Assert.Equal(100, On(b));
		Do("rclick " + b);
		Do("rclick " + a);
		Assert.Equal(50, On(b));
		Assert.Equal(120, On(a));
		Do("rclick " + a);
		Assert.Equal(0, On(a));
		Assert.Equal(50, InPlay());
		Assert.Equal(start - 50, Balance());

		// Random: that many cards at the chip, replacing the bets on the table.
		Do("click " + (SC ? "random4" : "random5"));
		Assert.Equal(SC ? 4 : 5, Game.seatBetDict.Count(s => s.Value == 50));
		Assert.Equal(SC ? 200 : 250, InPlay());
		Do("click doubleBtn");
		Assert.True(Game.seatBetDict.Values.All(v => v == 100));
		Assert.Equal(SC ? 400 : 500, InPlay());
		Assert.Equal(start - InPlay(), Balance());
		Do("click clearBtn");
		Assert.Equal(0, InPlay());
		Assert.Equal(start, Balance());
		Assert.Empty(Game.seatBetDict);
		Assert.False(Interactable("clearBtn"));

		// A typed amount over the balance loses its last digits until it fits.
		UIManager.Instance.inputType = InputType.Keyboard;
		Type(a, 99999);
		string kept = Find<InputField>(G + "/cards/" + a + "/inputField").text;
		Assert.True(kept.Length < 5 && "99999".StartsWith(kept) && int.Parse(kept) <= start, kept);
		Assert.Equal(int.Parse(kept), On(a));
		Assert.Equal(Constants.NOT_ENOUGH_POINTS, Msg());
		// A lower amount replaces the stake, though the balance left is below it.
		Type(a, int.Parse(kept) - 1);
		Assert.Equal(int.Parse(kept) - 1, On(a));
		// Clear empties the open field too, so the next digit typed starts a new amount.
		Do("click clearBtn");
		Assert.Equal(start, Balance());
		Assert.Equal(string.Empty, Find<InputField>(G + "/cards/" + a + "/inputField").text);
	}

	[Fact]
	public void RowsAndColumnsBetOnTheirFourCardsUndoAndAreRefusedBeyondTheBalance()
	{
		Enter("SC1", "demo", "demo");
		WaitForBetting();
		int start = Balance();
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click chip50");
		Do("click row1");
		Do("click col1");
		foreach (string seat in new[] { "01", "21", "31", "10", "12", "13" })
			Assert.Equal(50, On(seat));
		Assert.Equal(100, On("11"));
		Assert.Equal("250", TextAt(G + "/groups/row1/chipV(Clone)/value"));
		Assert.Equal("250", TextAt(G + "/groups/col1/chipV(Clone)/value"));
		Assert.Equal("50", TextAt(G + "/groups/row0/chipV(Clone)/value"));
		Assert.Equal(400, InPlay());
		Do("rclick row1");
		Assert.Equal(50, On("11"));
		Assert.Equal(0, On("01") + On("21") + On("31"));
		Assert.Equal(200, InPlay());
		Assert.Equal(start - 200, Balance());
		Do("click clearBtn");
		// A random bet of more than half the balance is placed whole, with no alert.
		int n = new[] { 10, 8, 6, 4 }.First(k => k * 1000 <= start);
		Do("click chip1000");
		Do("click random" + n);
		Assert.False(UIManager.Instance.alertDialog.activeSelf);
		Assert.Equal(start - n * 1000, Balance());
		Do("click clearBtn");

		// Leave 3500 free: a row of 1000s costs 4000 (four cards), so it is refused and nothing moves.
		UIManager.Instance.inputType = InputType.Keyboard;
		int rest = start - 3500;
		foreach (string seat in new[] { "00", "01", "02" })
		{
			if (rest <= 0) break;
			Type(seat, Math.Min(rest, 10000));
			rest -= Math.Min(rest, 10000);
		}
		Assert.Equal(3500, Balance());
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click chip1000");
		Do("click row3");
		Assert.Equal(Constants.NOT_ENOUGH_POINTS_ADMIN, UIManager.Instance.alertDialog.GetComponent<AlertDialog>().text.text);
		Assert.True(UIManager.Instance.alertDialog.activeSelf);
		Assert.Equal(0, On("03") + On("13") + On("23") + On("33"));
		Assert.Equal(3500, Balance());

		// Chips never sent with Bet go back to the balance when the next round starts.
		int resets = AnswerCount("reset");
		WaitAnswer("reset", resets + 1);
		WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS, 5, "the next round");
		Assert.Equal(start, Balance());
		Assert.Equal(0, InPlay());
		Assert.Empty(Game.seatBetDict);
	}

	[Theory]
	[InlineData("SC1")]
	[InlineData("FC1")]
	public void BetSendsTheTicketPrintsItWithItsCardsAndBarcodeAndRepeatPlacesItAgain(string game)
	{
		Enter(game, "demo", "demo");
		WaitForBetting();
		string a = Seats[0], b = Seats[Seats.Count - 1];
		int start = Balance();
		Type(a, 120);
		Type(b, 30);
		// The stake goes with the ticket: none of it comes back while the ticket is saved.
		Do("click betBtn");
		Assert.Equal(start - 150, Balance());
		ISFSObject saved = WaitAnswer("bet_saved", 1, 25);
		long id = saved.GetLong("ticket_id");
		Assert.Equal(Constants.TICKET_SAVED + id, Msg());
		Assert.Equal(start - 150, Balance());
		Assert.Equal(0, InPlay());
		Assert.Empty(Game.seatBetDict);
		Assert.True(Interactable("repeatBtn"));

		string gameId = Marked(saved.GetSFSObject("bet_data").GetInt("game_id"), Mark);
		string print = WaitForPrint("GAME NAME : " + (SC ? "LUCKY CARD" : "52 SMART CARDS"), "Ticket ID: " + id, "Game ID : " + gameId,
			"Total Point : 150", "Item point Item point", (SC ? "AH" : "HA") + " 120", (SC ? "KC" : "CK") + " 30", Marked(id, Mark) + " **Ticket not for sale**").Text;
		Assert.Contains(" image ", print);

		Do("click repeatBtn");
		Assert.Equal(120, On(a));
		Assert.Equal(30, On(b));
		Assert.Equal(150, InPlay());
		Assert.False(Interactable("repeatBtn"));
		Do("click clearBtn");
		Assert.Equal(start - 150, Balance());
	}

	static InfoPanel Info { get { return UIManager.Instance.infoPanel.GetComponent<InfoPanel>(); } }

	[Fact]
	public void InfoPanelOfFcListsHistoryResultsAndUnclaimedByDateAndPage()
	{
		Enter("FC1", "demo", "demo");
		string panel = G + "/infoPanel/", history = panel + "historyTab/gameHistoryCont/Viewport/Content/";
		WaitForBetting();
		int draws = AnswerCount("lucky"), resets = AnswerCount("reset");
		BetEveryCard();
		long ticket = SendBet();
		string round = GameController.Instance.spinID;
		ISFSObject lucky = WaitAnswer("lucky", draws + 1);
		WaitAnswer("reset", resets + 1);
		WaitUntil(() => Interactable("infoBtn"), 5, "the info button");
		Do("click infoBtn");

		// History: the drawn ticket with the FC-marked round id, its win pending.
		WaitUntil(() => GameObject.Find(history + ticket) != null, 10, "the ticket in the history");
		int win = 10 * 50 * lucky.GetInt("psv");
		Assert.Equal(round, TextAt(history + ticket + "/GameIdTxt"));
		Assert.Equal("520", TextAt(history + ticket + "/BetTxt"));
		Assert.Equal(win.ToString(), TextAt(history + ticket + "/WonTxt"));
		Assert.Equal("PENDING", TextAt(history + ticket + "/ClaimTxt"));
		// A day of last month holds no ticket; paging reads those dates too.
		foreach (string calendar in new[] { "gameHistory0", "gameHistory1" })
		{
			Do("click " + panel + "historyTab/" + calendar + "/DateBtn");
			Do("click " + panel + "historyTab/" + calendar + "/_calendarPanel/MonthPrev");
			Do("click " + panel + "historyTab/" + calendar + "/_calendarPanel/Grid/Item15");
		}
		Do("click " + panel + "historyTab/historyViewBtn");
		WaitUntil(() => GameObject.Find(history + ticket) == null && Info.historyViewBtn.interactable, 10, "no ticket last month");
		Info.hisPageControl.increaseBtn.onClick.Invoke();
		WaitUntil(() => Info.historyViewBtn.interactable, 10, "the history page");
		Assert.Null(GameObject.Find(history + ticket));

		// Results: the draw's card, suit then rank, and its bonus; the page turns on FC1's results.
		Do("click " + panel + "ResultBtn");
		string card = lucky.GetText("tc");
		string name = "HSDC"[card[0] - '0'] + new[] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" }[int.Parse(card.Substring(1))];
		string results = panel + "ResultTab/resultCont/Viewport/Content/0R/Result/";
		WaitUntil(() => GameObject.Find(results + "Image") != null && Info.resultViewBtn.interactable, 10, "the results");
		Assert.Equal(name, Find<Image>(results + "Image").sprite.name);
		Assert.Equal("-" + (lucky.GetInt("psv") > 1 ? lucky.GetInt("psv").ToString() : "") + "K", TextAt(results + "Text"));
		Info.resPageControl.increaseBtn.onClick.Invoke();
		WaitUntil(() => Info.resultViewBtn.interactable && GameObject.Find(results + "Image") != null, 10, "the results page");
		Assert.Equal(name, Find<Image>(results + "Image").sprite.name);

		// Unclaimed lists the ticket.
		Do("click " + panel + "unclaimedBtn");
		WaitUntil(() => GameObject.Find(panel + "unclaimTab/unclaimedCont/Viewport/Content/" + ticket) != null, 10, "the unclaimed ticket");
	}

	/// <summary>Clicks the ticket's row once the history list shows it with that claim state.</summary>
	void PickTicket(long id, string claim)
	{
		string row = "gameHistoryCont/Viewport/Content/" + id;
		WaitUntil(() => GameObject.Find(row) != null && TextAt(row + "/ClaimTxt") == claim, 10, "ticket " + id + " listed as '" + claim + "'");
		Do("click " + row);
	}

	[Theory]
	[InlineData("SC1")]
	[InlineData("FC1")]
	public void TicketsCancelInTheRoundReprintClaimByIdAndClaimAll(string game)
	{
		Enter(game, "alice", "alice123");
		Assert.False(WaitAnswer("init").GetBool("auto_claim"));
		WaitForBetting(10);
		int draws = AnswerCount("lucky"), resets = AnswerCount("reset");
		int start = Balance();
		BetEveryCard();
		long first = SendBet();
		BetEveryCard();
		long second = SendBet();
		BetEveryCard();
		long third = SendBet();
		UIManager.Instance.inputType = InputType.Keyboard;
		Type(Seats[1], 70);
		long cancelled = SendBet();
		int stake = 10 * Seats.Count;
		Assert.Equal(start - 3 * stake - 70, Balance());

		// Cancel, in the running round, from the history: refunded and printed.
		Do("click infoBtn");
		PickTicket(cancelled, "");
		Do("click cancelButtonGH");
		WaitAnswer("delete");
		Assert.Equal(Constants.TICKET_CANCELED, Msg());
		Assert.Equal(start - 3 * stake, Balance());
		WaitForPrint("CANCEL TICKET", "TICKET ID: " + cancelled, "Total Point : 70");
		Do("click infoPanel/closeBtn");

		// After the draw, in the next round: claim one from the history, one by its id, the last with claim all.
		ISFSObject lucky = WaitAnswer("lucky", draws + 1);
		int win = 10 * (SC ? 15 : 50) * lucky.GetInt("psv");
		Assert.Equal(start - 3 * stake, Balance());
		WaitAnswer("reset", resets + 1);
		WaitUntil(() => Interactable("infoBtn"), 5, "the info button");
		Do("click infoBtn");
		PickTicket(first, "PENDING");
		Do("click historyTab/reprintBtn");
		WaitForPrint("Ticket ID: " + first, "*DUPLICATE COPY*", "Total Point : " + stake);
		Do("click claimButtonGH");
		WaitAnswer("claim_ticket");
		Assert.Equal(Constants.TICKET_CLAIMED, Msg());
		Assert.Equal(start - 3 * stake + win, Balance());
		WaitForPrint("CLAIM TICKET", "TICKET ID: " + first, "CLAIM POINTS : " + win);

		Do("type ticketID " + second);
		Do("click claimBtn");
		WaitAnswer("claim_ticket", 2);
		Assert.Equal(Constants.TICKET_CLAIMED, Msg());
		Assert.Equal(start - 3 * stake + 2 * win, Balance());
		Do("click claimBtn");
		WaitAnswer("claim_ticket", 3);
		Assert.Equal(Constants.INVALID_CLAIM, Msg());
		Assert.Equal(start - 3 * stake + 2 * win, Balance());

		PickTicket(third, "PENDING");
		Do("click allClaimGH");
		WaitAnswer("claim_today_tickets");
		Assert.Equal(Constants.ALL_TICKETS_CLAIMED, Msg());
		Assert.Equal(start - 3 * stake + 3 * win, Balance());
		WaitForPrint("CLAIM TICKET", "TICKET ID: " + third, "CLAIM POINTS : " + win);
	}
}
