/*
 * Drives the HR1 horse race through the client's own UI and checks what it shows against the
 * server answers recorded on entry (init, reset, lucky, bet_saved, auto_claim). The static helpers
 * read text from the GameTez scene, and the instance helpers click and type. The usual order is
 * Enter, then WaitForBetting, then Type for each seat, then SendBet, so that stakes land while the
 * round still accepts them. Several tests stake 10 on all ten horses, so one ticket always holds
 * the winner, and its win is 10 × 9 × psv, or 90 × psv.
 */
using System;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The horse race (room HR1, scene GameTez).</summary>
public class HorseRaceTests : ClientTest
{
	public HorseRaceTests(ServerFixture server) : base(server) { }

	/// <summary>
	/// Prefix for every scene path under the game object; the helpers build their paths from it.
	/// </summary>
	const string G = "GameTez/";

	/// <summary>
	/// Looked up again on every use, so it follows the game object UIManager holds after the lobby
	/// is left and HR1 is entered again.
	/// </summary>
	static GameTez Game { get { return UIManager.Instance.game.GetComponent<GameTez>(); } }

	static string Msg() { return TextAt(G + "statusMsgTxt"); }

	/// <summary>
	/// int.Parse throws on empty or non-numeric text, so the field must show a number whenever this
	/// is called.
	/// </summary>
	static int InPlay() { return int.Parse(TextAt(G + "inplayTxt")); }

	static string Result(int i) { return TextAt(G + "scoreCard/historyTxt").Split('\n')[i].Split(' ')[0]; }

	/// <summary>
	/// Returns an empty string for a seat without a stake, which is how later asserts check that a
	/// seat is cleared.
	/// </summary>
	static string Seat(int seat) { return TextAt(G + "bettingSection/" + seat + "/valueTxt"); }

	void Enter(string user = "demo", string password = "demo")
	{
		// Recording is what fills Answers, so the init reply can be read back afterwards.
		EnterRoomRecordingAnswers("HR1", user, password);
	}

	/// <summary>Waits for betting open with at least the given seconds left.</summary>
	static void WaitForBetting(int seconds = 8)
	{
		// Both conditions must hold together: the board says PLACE_YOUR_CHIPS and at least the
		// given seconds remain, so the typed bets go in before no more play. The wait gives up
		// after 25 seconds.
		WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS && Game.gameTime >= seconds, 25, "betting with " + seconds + " s left");
	}

	void Type(int seat, int chips)
	{
		// A seat is named by its number alone; it is clicked first so that its input field is the
		// one typed into.
		Do("click " + seat);
		Do("type " + G + "bettingSection/" + seat + "/inputField " + chips);
	}

	long SendBet()
	{
		// Sends the board and waits for the bet_saved reply; its ticket_id must be non-zero for a
		// saved ticket.
		long id = DoAndWaitAnswer("click " + G + "betBtn", "bet_saved").GetLong("ticket_id");
		Assert.NotEqual(0, id);
		return id;
	}

	[Fact]
	public void EnteringHR1FromTheLobbyStartsTheHorseRace()
	{
		Enter();
		// The first recorded init answer, from the entry just made.
		ISFSObject init = Answers.First(a => a.Key == "init").Value;
		Assert.Equal(UIManager.GameType.TEZ1, UIManager.Instance.gameType);
		Assert.Equal("HORSE RACE TIMER", TextAt("GameNameTxt"));
		Assert.Same(UIManager.Instance.game, GameObject.Find("GameTezCanvas/GameTez"));
		Assert.Equal(init.GetInt("balance").ToString(), TextAt("balChipTxt"));
		Assert.Equal(init.GetInt("spin_no") + "TZ", TextAt(G + "roomIDTxt"));
		// The spin ID matches the game_id put through Marked with "TZ", the same form the printed
		// ticket and history rows use.
		Assert.Equal(Marked(init.GetLong("game_id"), "TZ"), GameController.Instance.spinID);
		// Each seat knows its horse by its name; the horses carry the list's entries in order.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i.ToString()), Game.betButton.Select(b => b.seat));
		// Compares the horse list with each track horse's data, in order.
		Assert.Equal(Game.horselist, Game.trackSection.horses.Select(h => h.horseData));
		// The game's sounds play once the round is on.
		Assert.False(Game.GetComponent<AudioManager_TZ>().musicAudioSource.mute);
		int sec = init.GetInt("sec");
		// The threshold is strict: sec = 6 expects PLACE_YOUR_CHIPS and sec = 5 expects
		// NO_MORE_PLAY.
		Assert.Equal(sec > 5 ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY, Msg());
	}

	[Fact]
	public void RoundRunsTheRaceToTheWinnerShowsTheWinAndTheNextRoundStarts()
	{
		Enter();
		// Entering in the pause after a race shows the previous race panel with its winner.
		ISFSObject before = WaitAnswer("lucky");
		Do("click closeGameBtn");
		WaitUntil(() => UIManager.Instance.lobby.activeSelf, 5, "the lobby");
		Do("click HR1");
		// The second init answer, which belongs to the re-entry; sec 0 then confirms that the
		// pause has been reached.
		ISFSObject init = WaitAnswer("init", 2);
		Assert.Equal(0, init.GetInt("sec"));
		string last = before.GetText("tc");
		Assert.Equal(last + " Horse " + last, TextAt(G + "prevSpinPanel/msgTxt"));
		Assert.Equal(last, Result(0));
		Assert.Equal(Constants.NO_MORE_PLAY, Msg());

		// The next round opens the board; a bet on every horse wins for sure, claimed at once.
		ISFSObject reset = WaitAnswer("reset");
		// Nine seconds covers ten typed seats and the bet before betting closes.
		WaitForBetting(9);
		// The finally block switches auto claim back off, so the account is not left claiming
		// automatically for other tests.
		Do("click autoClaimCheckBox");
		try
		{
			Assert.True(WaitAnswer("auto_claim").GetBool("auto_claim"));
			RaceToTheWinner(reset);
		}
		finally
		{
			Do("click autoClaimCheckBox");
			Assert.False(WaitAnswer("auto_claim", 2).GetBool("auto_claim"));
		}
	}

	void RaceToTheWinner(ISFSObject reset)
	{
		string last = Result(0);
		Assert.False(Game.prevSpinPanel.gameObject.activeSelf);
		Assert.Equal(Marked(reset.GetLong("game_id"), "TZ"), GameController.Instance.spinID);
		for (int i = 0; i < 10; i++)
		{
			Type(i, 10);
		}
		// The displayed balance already has the unsent stakes taken off, so adding InPlay gives
		// the balance before betting. Ten seats at 10 put 100 in play.
		int balance = Balance() + InPlay();
		SendBet();
		Assert.Equal(balance - 100, Balance());
		// An unsent stake is taken off at once, so the balance drops by a further 30, to balance -
		// 130.
		Type(2, 30);
		Assert.Equal(balance - 130, Balance());

		// No more play: a bet never sent goes back, the board gives way to the track, then the race
		// runs to the drawn horse.
		WaitUntil(() => Msg() == Constants.NO_MORE_PLAY, 12, "no more play");
		// When play closes, the unsent 30 comes back, leaving only the 100 that was sent.
		Assert.Equal(balance - 100, Balance());
		Assert.Equal(0, InPlay());
		Assert.True(Game.trackSection.gameObject.activeSelf);
		Assert.False(Game.bettingSection.activeSelf);
		ISFSObject lucky = WaitAnswer("lucky", 2);
		string horse = lucky.GetText("tc");
		// The drawn horse's text is used as an index into the track's horses.
		Horse winner = Game.trackSection.horses[int.Parse(horse)];
		WaitUntil(() => Game.winDialog.gameObject.activeSelf, 5, "the win dialog");
		Assert.Equal(Constants.YOU_WIN, Msg());
		Assert.Equal(Game.trackSection.finishX, winner.transform.localPosition.x);
		Assert.All(Game.trackSection.horses.Where(h => h != winner), h => Assert.True(h.transform.localPosition.x < Game.trackSection.finishX));
		Assert.Equal(horse + " Horse " + horse, TextAt(G + "winDialog/horseTxt"));
		// Only the 10 on the winning horse pays, at 9 to 1 times psv; with psv 2 the dialog shows
		// 180.
		Assert.Equal((10 * 9 * lucky.GetInt("psv")).ToString(), TextAt(G + "winDialog/winTxt"));
		Assert.Equal(lucky.GetInt("win").ToString(), TextAt(G + "winTxt"));
		// The new balance is the starting balance minus the 100 staked plus the win reported in
		// the same answer.
		Assert.Equal(balance - 100 + lucky.GetInt("win"), lucky.GetInt("balance"));
		Assert.Equal(lucky.GetInt("balance"), Balance());
		Assert.Equal(horse, Result(0));
		Assert.Equal(last, Result(1));

		// Reset: betting opens again on a fresh clock, the last bets offered by Repeat.
		ISFSObject next = WaitAnswer("reset", 2, 6);
		WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS, 3, "place your chips");
		// One second of slack allows the timer to have ticked once before it is read.
		Assert.InRange(int.Parse(TextAt(G + "timerTxt/timerTxt")), ServerFixture.RoundSeconds - 1, ServerFixture.RoundSeconds);
		Assert.Equal(next.GetInt("spin_no") + "TZ", TextAt(G + "roomIDTxt"));
		Assert.True(Game.bettingSection.activeSelf);
		Assert.False(Game.trackSection.gameObject.activeSelf);
		Assert.True(Find<Button>(G + "repeatBtn").interactable);
		Assert.Equal(balance - 100 + lucky.GetInt("win"), Balance());
		// The dialog must close by itself within six seconds of reset.
		WaitUntil(() => !Game.winDialog.gameObject.activeSelf, 6, "the win dialog to close");
	}

	[Fact]
	public void BetIsSavedAndItsTicketPrintedWithTheGameNameMarkerAndBarcode()
	{
		Enter();
		WaitForBetting(7);
		Type(3, 50);
		Type(8, 20);
		// The two stakes are 50 + 20 = 70, which is the total later checked on the ticket and
		// against the balance.
		int balance = Balance() + InPlay();
		long ticket = SendBet();
		ISFSObject saved = Answers.Last(a => a.Key == "bet_saved").Value;
		ISFSArray seats = saved.GetSFSObject("bet_data").GetSFSArray("seats");
		// The saved seats are sorted before comparing, so the test does not depend on the order
		// the server lists them in.
		Assert.Equal(new[] { "3:50", "8:20" }, Enumerable.Range(0, seats.Count).Select(i => seats.GetSFSObject(i).GetText("seat") + ":" + seats.GetSFSObject(i).GetFloat("chips")).OrderBy(x => x));
		Assert.Equal(Constants.TICKET_SAVED + ticket, Msg());
		Assert.Equal(balance - 70, Balance());
		Assert.Equal(0, InPlay());
		Assert.Equal("", Seat(3));

		string id = ticket.ToString();
		// Waits for a printed ticket containing every given string, then checks that its barcode
		// reads back the plain ticket ID.
		string pdf = WaitForPrint("GAME NAME : HORSE RACE", "Ticket ID: " + id, "Game ID : " + Marked(saved.GetSFSObject("bet_data").GetInt("game_id"), "TZ"),
			"Total Point : 70", Marked(ticket, "TZ")).Pdf;
		Assert.Equal(id, Barcode(pdf));
	}

	[Fact]
	public void BetsByChipAndSeatTypedAmountUndoDoubleRepeatAndClear()
	{
		Enter("carol", "carol123");
		// In mouse mode a seat click places the selected chip; keyboard mode is switched on later
		// for typed amounts.
		UIManager.Instance.inputType = InputType.Mouse;
		WaitForBetting(9);
		int start = Balance();

		// Chip then seat: each click adds the chip; a right-click takes the last chip off.
		Do("click chip50");
		// Two chip50 clicks make seat 2 hold 100, and with seat 7's 100 that puts 200 in play.
		Do("click 2");
		Do("click 2");
		Do("click chip100");
		Do("click 7");
		Assert.Equal("100", Seat(2));
		Assert.Equal("100", Seat(7));
		Assert.Equal(200, InPlay());
		Do("rclick 2");
		Assert.Equal("50", Seat(2));
		Assert.Equal(start - 150, Balance());

		// Double doubles every seat; a seat past the limit keeps its stake and says so.
		Do("click " + G + "doubleBtn");
		Assert.Equal("100", Seat(2));
		Assert.Equal("200", Seat(7));
		Assert.Equal(300, InPlay());
		Do("click chip500");
		// Nineteen chips of 500 on seat 7's 200 give 200 + 9500 = 9700. The twentieth chip, to
		// 10200, is refused.
		for (int i = 0; i < 19; i++)
		{
			Do("click 7");
		}
		Assert.Equal("9700", Seat(7));
		Do("click 7");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, Msg());
		Assert.Equal("9700", Seat(7));
		// Doubling seat 7 would pass the limit, so it keeps 9700 while seat 2 still goes from 100
		// to 200; that leaves 9900 in play.
		Do("click " + G + "doubleBtn");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, Msg());
		Assert.Equal("200", Seat(2));
		Assert.Equal("9700", Seat(7));
		Assert.Equal(9900, InPlay());
		Assert.Equal(start - 9900, Balance());

		// A typed amount sets the seat; undo, Double and Repeat with the field still open count once.
		UIManager.Instance.inputType = InputType.Keyboard;
		// A typed amount replaces the seat's stake rather than adding to it: 9700 becomes 5000.
		Type(7, 5000);
		Assert.Equal("5000", Seat(7));
		Do("click " + G + "clearBtn");
		Assert.Equal(0, InPlay());
		Assert.Equal(start, Balance());
		// Each typed value replaces the one before, and each right-click steps back one: 280, then
		// 250, then 100, then empty.
		Type(5, 100);
		Type(5, 250);
		Type(5, 280);
		Assert.Equal(280, InPlay());
		Do("rclick 5");
		Assert.Equal("250", Seat(5));
		Do("rclick 5");
		Assert.Equal("100", Seat(5));
		Assert.Equal(100, InPlay());
		Do("rclick 5");
		Assert.Equal("", Seat(5));
		Assert.Equal(0, InPlay());
		Assert.Equal(start, Balance());
		// Double works on a typed stake too: 40 becomes 80.
		Type(5, 40);
		Do("click " + G + "doubleBtn");
		Assert.Equal("80", Seat(5));
		Assert.Equal(80, InPlay());
		Assert.Equal(start - 80, Balance());
		Do("click 1");
		Do("type " + G + "bettingSection/1/inputField 20");

		// Bet clears the board; Repeat puts the same bets back, Clear takes them off again.
		SendBet();
		// The ticket's 80 + 20 = 100 stays deducted.
		Assert.Equal(start - 100, Balance());
		Assert.True(Find<Button>(G + "repeatBtn").interactable);
		Do("click 1");
		Do("click " + G + "repeatBtn");
		Assert.Equal("80", Seat(5));
		Assert.Equal("20", Seat(1));
		Assert.Equal(100, InPlay());
		// Repeat stakes the same 100 again, and Clear hands back only that unsent 100.
		Assert.Equal(start - 200, Balance());
		Do("click " + G + "clearBtn");
		Assert.Equal("", Seat(5));
		Assert.Equal(0, InPlay());
		Assert.Equal(start - 100, Balance());
	}

	[Fact]
	public void BetBeyondTheBalanceIsRefusedWithTheTopUpMessage()
	{
		Enter("bob", "bob123");
		UIManager.Instance.inputType = InputType.Mouse;
		WaitForBetting(4 + 2);
		Do("click chip10");
		Do("click 4");
		// Expects the bob account's balance to be below the value of chip10, so the first chip is
		// refused and nothing is staked.
		Assert.Equal(Constants.NOT_ENOUGH_POINTS, Msg());
		Assert.Equal(Constants.NOT_ENOUGH_POINTS_ADMIN, TextAt("alertDialog/text"));
		Assert.Equal("", Seat(4));
		Assert.Equal(0, InPlay());
		Assert.False(Find<Button>(G + "betBtn").interactable);
	}

	[Fact]
	public void TicketsAreCancelledInTheirRoundReprintedAndClaimedByIdAndAll()
	{
		// The log is captured for the whole test, because the cancel and claim tickets are printed
		// to it.
		using (ProgramLog log = new ProgramLog())
		{
			Enter();
			const string panel = G + "infoPanel/", history = panel + "historyTab/", rows = history + "gameHistoryCont/Viewport/Content/";
			WaitForBetting(9);

			// A ticket cancelled while its round runs; two tickets on every horse win for sure.
			int balance = Balance();
			// The three tickets cost 5 + 100 + 100 = 205; the cancel later returns the 5.
			Type(7, 5);
			long cancel = SendBet();
			for (int i = 0; i < 10; i++) Type(i, 10);
			long byId = SendBet();
			// Repeat puts back the ten stakes of 10 from the previous ticket, for a second winning
			// ticket.
			Do("click " + G + "repeatBtn");
			long byAll = SendBet();
			Assert.Equal(balance - 205, Balance());

			Do("click " + G + "infoBtn");
			Do("click " + panel + "historyBtn");
			WaitUntil(() => GameObject.Find(rows + cancel) != null, 5, "the history");
			Do("click " + rows + cancel);
			Do("click " + history + "cancelButtonGH");
			WaitUntil(() => Msg() == Constants.TICKET_CANCELED, 5, "the cancel");
			Assert.Equal(balance - 200, Balance());
			WaitUntil(() => log.ToString().Contains("CANCEL TICKET\nGAME NAME : HORSE RACE"), 5, "the cancel ticket");
			Assert.Contains("TICKET ID: " + cancel + "\n", log.ToString());
			// Only the cancelled ticket is printed at this point; byAll has not been claimed yet.
			Assert.DoesNotContain("TICKET ID: " + byAll + "\n", log.ToString());

			// The race: both tickets win; the winnings wait for a claim, refused while the round is the current one.
			Do("click " + panel + "closeBtn");
			// Waits for one more lucky answer than has been recorded so far, which is the draw of
			// the round these tickets are in.
			ISFSObject lucky = WaitAnswer("lucky", AnswerCount("lucky") + 1);
			// Each ticket's win is its 10 on the winner times 9 times psv, as in the win dialog.
			int win = 90 * lucky.GetInt("psv");
			Do("type claimPopup/ticketID " + byId);
			Do("click claimPopup/claimBtn");
			Assert.Equal(Constants.INVALID_CLAIM, Msg());


			// The next round: the winning tickets are listed, reprinted and claimed.
			WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS, 8, "the next round");
			Do("click " + G + "infoBtn");
			Do("click " + panel + "historyBtn");
			WaitUntil(() => GameObject.Find(rows + byId) != null && GameObject.Find(rows + byAll) != null && GameObject.Find(rows + cancel) == null, 5, "the winning tickets without the cancelled one");
			Do("click " + rows + byId);
			Do("click " + history + "reprintBtn");
			Assert.Contains("*DUPLICATE COPY*", log.ToString());
			Do("click " + panel + "closeBtn");
			Do("type claimPopup/ticketID " + byId);
			Do("click claimPopup/claimBtn");
			WaitUntil(() => Msg() == Constants.TICKET_CLAIMED, 5, "the claim");
			Assert.Equal(balance - 200 + win, Balance());
			WaitUntil(() => log.ToString().Contains("TICKET ID: " + byId + "\nDRAW TIME"), 5, "the claim ticket");
			// Claiming the same ID a second time is refused, and the balance stays where it was.
			Do("click claimPopup/claimBtn");
			WaitUntil(() => Msg() == Constants.INVALID_CLAIM, 5, "the refused claim");
			Assert.Equal(balance - 200 + win, Balance());

			Do("click " + G + "infoBtn");
			Do("click " + panel + "historyBtn");
			WaitUntil(() => GameObject.Find(rows + byAll) != null, 5, "the unclaimed ticket");
			// Claim all takes every winning ticket of the day, this one among them.
			Do("click " + rows + byAll);
			Do("click " + history + "allClaimGH");
			WaitUntil(() => Msg() == Constants.ALL_TICKETS_CLAIMED, 5, "claim all");
			Assert.Equal(WaitAnswer("claim_today_tickets").GetLong("balance"), Balance());
			// The check is >= because claim all also pays any other winning tickets of the day
			// held by this account.
			Assert.True(Balance() >= balance - 200 + 2 * win);
			WaitUntil(() => log.ToString().Contains("TICKET ID: " + byAll + "\nDRAW TIME"), 5, "the claim-all ticket");
		}
	}

	[Fact]
	public void InfoPanelShowsHR1HistoryResultsUnclaimedAndReport()
	{
		Enter();
		const string panel = G + "infoPanel/";
		WaitForBetting(8);
		Do("click " + G + "infoBtn");
		Do("click " + panel + "reportBtn");
		WaitUntil(() => TextAt(panel + "reportPanel/bet") != "", 5, "the report");
		// The total bet before this test's ticket is kept, so the report can later be checked to
		// have grown by 100.
		double played = double.Parse(TextAt(panel + "reportPanel/bet"));
		Do("click " + panel + "closeBtn");

		// A ticket on every horse: it wins, and waits unclaimed.
		for (int i = 0; i < 10; i++) Type(i, 10);
		long ticket = SendBet();
		int game = Answers.Last(a => a.Key == "bet_saved").Value.GetSFSObject("bet_data").GetInt("game_id");
		ISFSObject lucky = WaitAnswer("lucky", AnswerCount("lucky") + 1);
		string horse = lucky.GetText("tc");
		int psv = lucky.GetInt("psv");
		WaitUntil(() => Msg() == Constants.PLACE_YOUR_CHIPS, 8, "the next round");

		Do("click " + G + "infoBtn");
		Do("click " + panel + "historyBtn");
		string row = panel + "historyTab/gameHistoryCont/Viewport/Content/" + ticket + "/";
		WaitUntil(() => GameObject.Find(row + "TicketID") != null, 5, "the history");
		Assert.Equal(Marked(game, "TZ"), TextAt(row + "GameIdTxt"));
		Assert.Equal("100", TextAt(row + "BetTxt"));
		Assert.Equal((90 * psv).ToString(), TextAt(row + "WonTxt"));
		Assert.Equal("PENDING", TextAt(row + "ClaimTxt"));

		Do("click " + panel + "ResultBtn");
		string result = panel + "ResultTab/resultCont/Viewport/Content/0R/";
		WaitUntil(() => GameObject.Find(result + "Result") != null, 5, "the results");
		// The result reads horse, a dash, psv unless it is 1, then K. Horse 4 with psv 1 gives
		// "4-K", and with psv 3 gives "4-3K".
		Assert.Equal(horse + "-" + (psv == 1 ? "" : psv.ToString()) + "K", TextAt(result + "Result"));
		Assert.Equal(lucky.GetSFSArray("lucky_nos").GetSFSObject(0).GetText("time"), TextAt(result + "Time"));

		Do("click " + panel + "unclaimedBtn");
		string unclaimed = panel + "unclaimTab/unclaimedCont/Viewport/Content/" + ticket + "/";
		WaitUntil(() => GameObject.Find(unclaimed + "WonTxt") != null, 5, "the unclaimed tickets");
		Assert.Equal((90 * psv).ToString(), TextAt(unclaimed + "WonTxt"));

		Do("click " + panel + "reportBtn");
		// The report is compared in "F" format with the earlier total until it changes; the new
		// total must then be exactly 100 more.
		WaitUntil(() => TextAt(panel + "reportPanel/bet") != played.ToString("F"), 5, "the new report");
		Assert.Equal((played + 100).ToString("F"), TextAt(panel + "reportPanel/bet"));
		Assert.Equal("demo", TextAt(panel + "reportPanel/userName"));
	}
}
