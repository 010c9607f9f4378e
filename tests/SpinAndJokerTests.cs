using System;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Spin to win (STW1; GameSpinPrint, scene GameS2WPrint) and jeeto joker (JJ1; GameJoker, scene GameJJ).</summary>
public class SpinAndJokerTests : ClientTest
{
	public SpinAndJokerTests(ServerFixture server) : base(server) { }

	/// <summary>Waits for a round with at least that many seconds left on the game's clock.</summary>
	static void WaitForBetting(string game, int seconds)
	{
		WaitUntil(() => int.Parse(TextAt(game + "/txtTimer")) >= seconds, 25, "a round with " + seconds + " s to bet");
	}

	[Fact]
	public void SpinToWinRandomBetPrintsTicketTurnsWheelShowsWinThenClaimsById()
	{
		const string g = "GameS2WPrint";
		using (ProgramLog log = new ProgramLog())
		{
			EnterRoomRecordingAnswers("STW1");
			Assert.Equal("SPIN2WIN", TextAt("GameNameTxt"));
			GameSpinPrint game = UIManager.Instance.game.GetComponent<GameSpinPrint>();
			GameObject inner = game.wheel.centerWheel.transform.GetChild(0).gameObject;

			// The chosen chip on ten random numbers: every number of the wheel.
			WaitForBetting(g, 8);
			int before = Balance();
			Do("click chip50");
			Do("click random10");
			Assert.Equal(10, game.seatBetDict.Count);
			Assert.All(game.seatBetDict.Values, chips => Assert.Equal(50, chips));
			Assert.Equal("500", TextAt(g + "/txtInPlay"));
			Assert.Equal(before - 500, Balance());

			log.Take();
			string id = DoAndWaitAnswer("click betBtn", "bet_saved").GetLong("ticket_id").ToString();
			Assert.Equal(Constants.TICKET_SAVED + id, TextAt(g + "/txtMsg"));
			Assert.Equal("0", TextAt(g + "/txtInPlay"));
			Assert.Empty(game.seatBetDict);
			Assert.Equal(before - 500, Balance());
			string ticket = log.Take();
			Assert.Contains("GAME NAME : SPIN 2 WIN", ticket);
			Assert.Contains("Ticket ID: " + id, ticket);
			Assert.Contains("Total Point : 500", ticket);
			for (int n = 0; n < 10; n++)
			{
				Assert.Matches(@"(?<!\d)" + n + @" +50 ", ticket);
			}
			Assert.Contains(Marked(long.Parse(id), "SW") + "\n", ticket);

			// No more play, the wheel turns, then the number, the win and its dialog.
			int draws = AnswerCount("lucky"), resets = AnswerCount("reset");
			WaitUntil(() => TextAt(g + "/txtMsg") == Constants.NO_MORE_PLAY, 15, "no more play");
			ISFSObject lucky = WaitAnswer("lucky", draws + 1, 10);
			int win = 450 * lucky.GetInt("psv");
			Assert.Equal(win, lucky.GetInt("win"));
			WaitUntil(() => inner.activeSelf && inner.GetComponent<Animator>().enabled, 3, "the wheel to turn");
			WaitUntil(() => game.winDialog.gameObject.activeSelf, 8, "the win dialog");
			Assert.False(inner.activeSelf);
			Assert.Equal(lucky.GetText("tc"), TextAt(g + "/Result"));
			Assert.Equal(win.ToString(), game.winDialog.winSingleTxt.text);
			Assert.Equal(win.ToString(), TextAt(g + "/winTxt"));
			Assert.True(game.highlight.HighLightBG.activeSelf);

			// The next round: its id, and betting open once the result has shown.
			ISFSObject reset = WaitAnswer("reset", resets + 1, 10);
			Assert.Equal(Marked(reset.GetInt("spin_no"), "SW"), TextAt(g + "/txtRoomID"));
			Do("click random4");
			Assert.Equal(4, game.seatBetDict.Count);
			Do("click clearBtn");
			Assert.Empty(game.seatBetDict);

			// The winning ticket claimed by its id, once only.
			int beforeClaim = Balance();
			Do("type ticketID " + id);
			DoAndWaitAnswer("click claimBtn", "claim_ticket");
			Assert.Equal(Constants.TICKET_CLAIMED, TextAt(g + "/txtMsg"));
			Assert.Equal(beforeClaim + win, Balance());
			Assert.Equal(0, DoAndWaitAnswer("click claimBtn", "claim_ticket").GetLong("ticket_id"));
			Assert.Equal(Constants.INVALID_CLAIM, TextAt(g + "/txtMsg"));
			Assert.Equal(beforeClaim + win, Balance());
		}
	}

	[Fact]
	public void BetsOverBalanceOrLimitAreRefusedAndUnsentBetsReturnAtNoMorePlay()
	{
		// Spin to win with no balance: a random bet places nothing.
		EnterRoom("STW1", "bob", "bob123");
		WaitForBetting("GameS2WPrint", 7);
		Do("click random6");
		GameSpinPrint stw = UIManager.Instance.game.GetComponent<GameSpinPrint>();
		Assert.Empty(stw.seatBetDict);
		Assert.Equal(Constants.NOT_ENOUGH_POINTS, TextAt("GameS2WPrint/txtMsg"));
		Assert.False(stw.betBtn.interactable);

		// Jeeto joker: a seat's total stays within the limit (10000).
		Restart();
		const string g = "GameJJ";
		EnterRoom("JJ1", "carol", "carol123");
		GameJoker game = UIManager.Instance.game.GetComponent<GameJoker>();
		WaitForBetting(g, 8);
		int before = Balance();
		UIManager.Instance.inputType = InputType.Keyboard;
		Do("click 12");
		// Typed at once, a refused amount loses its last digit until it fits.
		Do("type 12/input/amount 20000");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, TextAt(g + "/txtMsg"));
		Assert.Equal("2000", Find<InputField>("12/input/amount").text);
		Assert.Equal(2000, game.seatBetDict["12"]);
		Do("type 12/input/amount 10000");
		Assert.Equal(10000, game.seatBetDict["12"]);
		UIManager.Instance.inputType = InputType.Mouse;
		Do("click chip10");
		Do("click R2");
		Assert.Equal(Constants.MAX_LIMIT_REACHED, TextAt(g + "/txtMsg"));
		Assert.Equal(new[] { "12" }, game.seatBetDict.Keys);
		Assert.Equal("", TextAt(g + "/groups/R2/BalanceChip"));
		Assert.Equal(before - 10000, Balance());

		// Bets not sent by five seconds before the draw go back to the balance.
		WaitUntil(() => TextAt(g + "/txtMsg") == Constants.NO_MORE_PLAY, 10, "no more play");
		Assert.Empty(game.seatBetDict);
		Assert.Equal("0", TextAt(g + "/txtInPlay"));
		Assert.Equal(before, Balance());
		Assert.Equal("", TextAt(g + "/cards/12/chip/value"));
	}

	/// <summary>Waits for the info panel's history list to have loaded with the ticket's row.</summary>
	static void WaitForHistoryRow(GameJoker game, string ticket)
	{
		InfoPanel panel = game.infoPanel.GetComponent<InfoPanel>();
		WaitUntil(() => !panel.gameHistoryLoadingPanel.activeSelf && GameObject.Find(ticket) != null, 5, "history row " + ticket);
	}

	static string Card(string seat) { return "JQK"[seat[0] - '0'] + "" + "HSDC"[seat[1] - '0']; }

	[Fact]
	public void JokerBetsOnSeatsGroupsAndTypedAmountsPrintsCardTicketCancelsReprintsAndClaimsAll()
	{
		const string g = "GameJJ";
		using (ProgramLog log = new ProgramLog())
		{
			EnterRoomRecordingAnswers("JJ1", "alice", "alice123");
			Assert.Equal("JEETO JOKER", TextAt("GameNameTxt"));
			GameJoker game = UIManager.Instance.game.GetComponent<GameJoker>();
			Func<string, string> chip = seat => TextAt(g + "/cards/" + seat + "/chip/value");
			UIManager.Instance.inputType = InputType.Mouse;

			WaitForBetting(g, 10);
			int before = Balance();
			// A seat takes the chosen chip on each click; a right click takes the last one back.
			Do("click chip20");
			Do("click 00");
			Do("click 00");
			Assert.Equal("40", chip("00"));
			Do("rclick 00");
			Assert.Equal("20", chip("00"));
			// A row is a suit: R1 bets on JS, QS and KS; a right click on one of them undoes its part.
			Do("click R1");
			Assert.Equal(new[] { "00", "01", "11", "21" }, game.seatBetDict.Keys.OrderBy(k => k));
			Assert.Equal("60", TextAt(g + "/groups/R1/BalanceChip"));
			Do("rclick 11");
			Assert.False(game.seatBetDict.ContainsKey("11"));
			Assert.Equal("Play", chip("11"));
			Assert.Equal("40", TextAt(g + "/groups/R1/BalanceChip"));
			Do("click doubleBtn");
			Assert.Equal(new[] { 40, 40, 40 }, new[] { "00", "01", "21" }.Select(s => game.seatBetDict[s]));
			Assert.Equal("120", TextAt(g + "/txtInPlay"));
			Assert.Equal(before - 120, Balance());
			Do("click clearBtn");
			Assert.Empty(game.seatBetDict);
			Assert.Equal("0", TextAt(g + "/txtInPlay"));
			Assert.Equal(before, Balance());
			Assert.Equal("", TextAt(g + "/groups/R1/BalanceChip"));
			// After a group's part is undone, a seat's right click undoes its own newest bet.
			foreach (string step in new[] { "click R1", "click R1", "rclick 11", "click 11", "rclick 11" }) Do(step);
			Assert.Equal("100", TextAt(g + "/groups/R1/BalanceChip"));
			Do("click clearBtn");

			// A typed amount sets the seat; then every suit's row adds ten to each card.
			UIManager.Instance.inputType = InputType.Keyboard;
			Do("click 03");
			Do("type 03/input/amount 70");
			Assert.Equal(70, game.seatBetDict["03"]);
			UIManager.Instance.inputType = InputType.Mouse;
			Do("click chip10");
			foreach (string row in new[] { "R0", "R1", "R2", "R3" })
			{
				Do("click " + row);
			}
			Assert.Equal(12, game.seatBetDict.Count);
			Assert.Equal(80, game.seatBetDict["03"]);
			Assert.Equal("190", TextAt(g + "/txtInPlay"));

			// Bet: the ticket in the card layout with its marked id; then Repeat puts the same bets back for a second ticket.
			log.Take();
			string kept = DoAndWaitAnswer("click betBtn", "bet_saved").GetLong("ticket_id").ToString();
			Assert.Equal("Your bet has been Accepted", TextAt(g + "/txtMsg"));
			Assert.Equal(before - 190, Balance());
			string ticket = log.Take();
			Assert.Contains("GAME NAME : JEETO JOKER", ticket);
			Assert.Contains("Total Point : 190", ticket);
			Assert.Matches(@"JC +80 ", ticket);
			foreach (string seat in GameController.Instance.section4Slots.Where(s => s != "03"))
			{
				Assert.Matches(Card(seat) + " +10 ", ticket);
			}
			Assert.Contains(Marked(long.Parse(kept), "JJ") + "\n", ticket);
			Assert.True(game.repeatBtn.gameObject.activeSelf && game.repeatBtn.interactable);
			Do("click repeatBtn");
			Assert.Equal(80, game.seatBetDict["03"]);
			Assert.Equal("190", TextAt(g + "/txtInPlay"));
			string cancelled = DoAndWaitAnswer("click betBtn", "bet_saved").GetLong("ticket_id").ToString();
			Assert.Equal(before - 380, Balance());

			// From the history: the second ticket cancelled (refunded, cancel slip printed), the first reprinted.
			Do("click infoBtn");
			WaitForHistoryRow(game, cancelled);
			log.Take();
			Do("click " + cancelled);
			DoAndWaitAnswer("click cancelButtonGH", "delete");
			Assert.Equal(Constants.TICKET_CANCELED, TextAt(g + "/txtMsg"));
			Assert.Equal(before - 190, Balance());
			Assert.Contains("CANCEL TICKET", log.Take());
			WaitForHistoryRow(game, kept);
			Do("click " + kept);
			Do("click historyTab/reprintBtn");
			ticket = log.Take();
			Assert.Contains("Ticket ID: " + kept, ticket);
			Assert.Contains("*DUPLICATE COPY*", ticket);
			Assert.Matches(@"JC +80 ", ticket);

			// The draw: the card shows in Result and on its seat.
			ISFSObject lucky = WaitAnswer("lucky", AnswerCount("lucky") + 1, 15);
			string card = lucky.GetText("tc");
			int win = (card == "03" ? 80 : 10) * 11 * lucky.GetInt("psv");
			Assert.Equal(win, lucky.GetInt("win"));
			WaitUntil(() => TextAt(g + "/Result") == Card(card)
				&& GameObject.Find(card).transform.GetChild(1).GetComponent<Image>().sprite == game.winSprite, 8, "the card");

			// The next round takes bets once the card has shown; claim all pays the winning ticket.
			WaitForBetting(g, 8);
			Do("click 00");
			Assert.True(game.seatBetDict.ContainsKey("00"));
			Do("click clearBtn");
			Do("click infoBtn");
			WaitForHistoryRow(game, kept);
			int beforeClaim = Balance();
			DoAndWaitAnswer("click allClaimGH", "claim_today_tickets");
			Assert.Equal(Constants.ALL_TICKETS_CLAIMED, TextAt(g + "/txtMsg"));
			Assert.Equal(beforeClaim + win, Balance());
		}
	}
}
