using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Triple chance (TC1, TCC; controller Game) and the twelve-number game (LC12_1; GameLC12).</summary>
public class TimerGamesTests : ClientTest
{
	public TimerGamesTests(ServerFixture server) : base(server) { }

	static string Game(string room) { return room == "LC12_1" ? "GameLC12_1" : "Game90"; }

	static string Msg(string room) { return TextAt(Game(room) + "/txtMsg"); }

	[Theory]
	[InlineData("TC1", "TRIPLE CHANCE TIMER")]
	[InlineData("LC12_1", "DHAS KA DHAM")]
	public void RoundCountsDownShowsTheResultAndHistoryThenResets(string room, string gameName)
	{
		EnterRoomRecordingAnswers(room);
		string g = Game(room);
		Assert.Equal(gameName, TextAt("GameNameTxt"));

		// The countdown runs to "No More Play", then the result shows once the clock reaches zero.
		WaitUntil(() => Msg(room) == "Place your chips", 20, "place your chips");
		int draws = AnswerCount("lucky");
		WaitUntil(() => Msg(room) == "No More Play", 20, "no more play");
		string timer = TextAt(g + "/txtTimer");
		WaitUntil(() => TextAt(g + "/txtTimer") != timer, 3, "the clock to tick");
		ISFSObject lucky = WaitAnswer("lucky", draws + 1);
		string number = lucky.GetText("tc");
		string time = lucky.GetSFSArray("lucky_nos").GetSFSObject(0).GetText("time");
		WaitUntil(() => Msg(room) == "Good luck next time", 5, "the result");
		Assert.Equal("00", TextAt(g + "/txtTimer"));
		if (room == "LC12_1")
		{
			GameLC12 lc = UIManager.Instance.game.GetComponent<GameLC12>();
			Sprite icon = lc.numberIcons[int.Parse(number) - 1];
			Assert.Same(icon, lc.resultImg.sprite);
			Assert.True(lc.resultImg.enabled);
			Assert.Same(icon, lc.historyImg[0].sprite);
			Assert.True(lc.historyImg[0].enabled);
		}
		else
		{
			Assert.Equal(3, number.Length);
			Assert.Equal(number, TextAt(g + "/Result"));
			Assert.Equal(number, TextAt(g + "/history/historyTxt0"));
		}
		Assert.Equal(time, TextAt(g + "/history/spinTime0"));

		// The next round: a fresh clock, the new round's id marked with the game's code.
		ISFSObject reset = WaitAnswer("reset", AnswerCount("reset") + 1);
		WaitUntil(() => Msg(room) == "Place your chips", 3, "place your chips");
		Assert.InRange(int.Parse(TextAt(g + "/txtTimer")), ServerFixture.RoundSeconds - 1, ServerFixture.RoundSeconds);
		string marker = room == "LC12_1" ? "LC" : "TC";
		Assert.Equal(Marked(reset.GetLong("game_id"), marker), GameController.Instance.spinID);
		Assert.Equal(reset.GetText("next_spin"), TextAt(g + "/nextSpin"));
		Assert.True(Find<Button>(g + "/infoBtn").interactable);
	}

	/// <summary>Places a ticket for the user as the server would hold one: the rooms have no bet board.</summary>
	long Bet(IEnumerable<string> seats, int chips)
	{
		int saved = AnswerCount("bet_saved");
		SFSArray bets = new SFSArray();
		foreach (string seat in seats)
		{
			SFSObject bet = new SFSObject();
			bet.PutText("seat", seat);
			bet.PutInt("bet", chips);
			bets.AddSFSObject(bet);
		}
		SFSObject param = new SFSObject();
		param.PutSFSArray("bets", bets);
		param.PutUtfString("cmd", "bet");
		SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", param);
		long id = WaitAnswer("bet_saved", saved + 1, 5).GetLong("ticket_id");
		Assert.NotEqual(0, id);
		return id;
	}

	[Fact]
	public void TicketsAreCancelledReprintedAndClaimedByIdAndAll()
	{
		const string room = "TCC";
		const int count = 10, prize = 9;
		using (ProgramLog log = new ProgramLog())
		{
			EnterRoomRecordingAnswers(room);
			string g = Game(room), panel = g + "/infoPanel/", history = panel + "historyTab/";
			string rows = history + "gameHistoryCont/Viewport/Content/";
			WaitUntil(() => Msg(room) == "Place your chips" && UIManager.Instance.gameTimeR >= 10, 25, "a fresh round");
			Assert.Equal("TRIPLE CHANCE CLASSIC TIMER", TextAt("GameNameTxt"));

			// A ticket cancelled while its round runs: the history lists it, the cancel refunds and prints it.
			int balance = Balance();
			long cancel = Bet(new[] { "7" }, 5);
			WaitUntil(() => Msg(room) == "YOUR BET HAS BEEN ACCEPTED WITH ID: " + cancel, 3, "the ticket saved");
			Assert.Equal(balance - 5, Balance());
			Assert.Contains("Ticket ID: " + cancel, log.ToString());
			Do("click " + g + "/infoBtn");
			// Triple chance opens on the pay slip of the chips in play: none are, all bets being tickets.
			Assert.True(GameObject.Find(panel + "payCheckTab") != null);
			Assert.Null(GameObject.Find(panel + "historyTab"));
			Assert.Equal(0, GameObject.Find(panel + "payCheckTab/singlePaySlipCont/Viewport/Content").transform.childCount);
			Do("click " + panel + "historyBtn");
			WaitUntil(() => GameObject.Find(rows + cancel) != null, 5, "the history");
			Do("click " + rows + cancel);
			Do("click " + history + "cancelButtonGH");
			WaitUntil(() => Msg(room) == "TICKET CANCELED", 5, "the cancel");
			Assert.Equal(balance, Balance());
			Assert.Contains("CANCEL TICKET", log.ToString());

			// Two tickets on every number win for sure.
			IEnumerable<string> all = Enumerable.Range(0, count).Select(n => n.ToString());
			long byId = Bet(all, 1), byAll = Bet(all, 1);
			Assert.Equal(balance - 2 * count, Balance());

			// The draw: both tickets win; the winnings wait for a claim.
			ISFSObject lucky = WaitAnswer("lucky", AnswerCount("lucky") + 1);
			int win = prize * lucky.GetInt("psv");
			WaitUntil(() => Msg(room) == "YOU WIN", 5, "the win");
			Assert.Equal((2 * win).ToString(), TextAt(g + "/winTxt"));
			Assert.Equal(balance - 2 * count, Balance());
			// A ticket of the round just drawn is claimed only once the next round has begun.
			Do("type claimPopup/ticketID " + byId);
			Do("click claimPopup/claimBtn");
			Assert.Equal("INVALID CLAIM", Msg(room));

			Do("click " + g + "/infoBtn");
			Do("click " + panel + "historyBtn");
			WaitUntil(() => GameObject.Find(rows + byId) != null && GameObject.Find(rows + byAll) != null, 5, "the winning tickets");
			Assert.Null(GameObject.Find(rows + cancel));
			Do("click " + rows + byId);
			Do("click " + history + "reprintBtn");
			Assert.Contains("*DUPLICATE COPY*", log.ToString());

			WaitUntil(() => Msg(room) == "Place your chips", 8, "the next round");
			Do("type claimPopup/ticketID " + byId);
			Do("click claimPopup/claimBtn");
			WaitUntil(() => Msg(room) == "TICKET CLAIM SUCCESSFULL", 5, "the claim");
			Assert.Equal(balance - 2 * count + win, Balance());
			Assert.Contains("CLAIM TICKET", log.ToString());
			Assert.Contains("TICKET ID: " + byId + "\nDRAW TIME", log.ToString());
			Do("click claimPopup/claimBtn");
			WaitUntil(() => Msg(room) == "INVALID CLAIM", 5, "the refused claim");
			Assert.Equal(balance - 2 * count + win, Balance());

			// Claim all from the unclaimed tab, which lists the pending ticket left.
			string unclaimed = panel + "unclaimTab/unclaimedCont/Viewport/Content/";
			Do("click " + panel + "unclaimedBtn");
			WaitUntil(() => GameObject.Find(unclaimed + byAll) != null, 5, "the unclaimed ticket");
			Assert.Null(GameObject.Find(unclaimed + byId));
			Do("click " + panel + "unclaimTab/allClaimButton_UC_GH");
			WaitUntil(() => Msg(room) == "ALL TICKETS CLAIMED", 5, "claim all");
			Assert.Equal(balance - 2 * count + 2 * win, Balance());
			WaitUntil(() => log.ToString().Contains("TICKET ID: " + byAll + "\nDRAW TIME"), 5, "the claim-all ticket");
		}
	}
}
