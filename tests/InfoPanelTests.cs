using System;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The info panel that TC, STW, JJ, LC12, SC, FC and HR share, run through SC1 (the game's own info button).</summary>
public class InfoPanelTests : ClientTest
{
	// The game whose scene the test runs: SC1 (GameSC) unless a test switches to STW1 (GameS2WPrint) or TC1 (Game90).
	string game = "GameSC", status = "instructionPanel/msgTxt", timer = "timerTxt";
	string Panel { get { return game + "/infoPanel/"; } }
	string History { get { return Panel + "historyTab/"; } }
	string Unclaimed { get { return Panel + "unclaimTab/"; } }
	const string Rows = "Cont/Viewport/Content";

	public InfoPanelTests(ServerFixture server) : base(server) { }

	InfoPanel Info { get { return UIManager.Instance.infoPanel.GetComponent<InfoPanel>(); } }

	string Status { get { return TextAt(game + "/" + status); } }

	static Transform RowsOf(string list) { return GameObject.Find(list + Rows).transform; }

	static Transform RowNamed(string list, string name)
	{
		GameObject row = GameObject.Find(list + Rows);
		return row == null ? null : row.transform.Find(name);
	}

	/// <summary>Enters the room and waits until betting is open with time enough for a bet and a look.</summary>
	void Enter(string room)
	{
		EnterRoom(room);
		WaitUntil(() => Find<Button>(game + "/infoBtn").interactable && int.TryParse(TextAt(game + "/" + timer), out int s) && s >= 7, 25, "betting open");
	}

	void EnterSC() { Enter("SC1"); }

	/// <summary>Enters the room of a game whose scene names its status and timer txtMsg and txtTimer.</summary>
	void EnterTimerGame(string scene, string room)
	{
		game = scene;
		status = "txtMsg";
		timer = "txtTimer";
		Enter(room);
	}

	string Saved()
	{
		WaitUntil(() => Status.StartsWith(Constants.TICKET_SAVED), 10, "ticket saved");
		return Status.Substring(Constants.TICKET_SAVED.Length);
	}

	void WaitForNextRound(string round)
	{
		WaitUntil(() => GameController.Instance.spinID != round && Find<Button>(game + "/infoBtn").interactable, 30, "next round");
	}

	/// <summary>Bets every row (all sixteen seats, so the ticket wins) and returns the ticket id.</summary>
	string BetAllRows()
	{
		foreach (string row in new[] { "row0", "row1", "row2", "row3" })
		{
			Do("click GameSC/groups/" + row);
		}
		Do("click GameSC/betBtn");
		return Saved();
	}

	void OpenInfo()
	{
		Do("click " + game + "/infoBtn");
		WaitUntil(() => !Info.gameHistoryLoadingPanel.activeSelf && Info.historyViewBtn.interactable, 10, "history loaded");
	}

	/// <summary>Runs the action with the program's log (Debug.Log) captured.</summary>
	static string Logged(Action action)
	{
		using (ProgramLog log = new ProgramLog())
		{
			action();
			return log.ToString();
		}
	}

	[Fact]
	public void HistoryShowsTheRunningTicketThenItsWinToClaimWhileRefusingToCancelIt()
	{
		EnterSC();
		string ticket = BetAllRows();
		string round = GameController.Instance.spinID;
		OpenInfo();

		// The running round's ticket: no result yet; it may be cancelled, not claimed.
		Transform row = RowNamed(History + "gameHistory", ticket);
		Assert.NotNull(row);
		Assert.Equal("160", row.Find("BetTxt").GetComponent<Text>().text);
		Assert.Equal(round, row.Find("GameIdTxt").GetComponent<Text>().text);
		Assert.Equal(string.Empty, row.Find("ClaimTxt").GetComponent<Text>().text);
		Do("click " + History + "gameHistoryCont/Viewport/Content/" + ticket);
		Assert.True(Info.cancelButtonGH.interactable);
		Assert.False(Info.claimButtonGH.interactable);
		Assert.True(Info.detailsBtn.interactable);

		// After the draw the ticket is a pending win; the unclaimed tab lists it with claim-all on.
		WaitForNextRound(round);
		OpenInfo();
		row = RowNamed(History + "gameHistory", ticket);
		Assert.Equal("PENDING", row.Find("ClaimTxt").GetComponent<Text>().text);
		int win = int.Parse(row.Find("WonTxt").GetComponent<Text>().text);
		Assert.True(win > 0);
		Assert.True(Info.allClaimGH.interactable);

		Do("click " + Panel + "unclaimedBtn");
		WaitUntil(() => !Info.unclaimedLoadingPanel.activeSelf && Info.unclaimedViewButton.interactable, 10, "unclaimed loaded");
		Assert.NotNull(RowNamed(Unclaimed + "unclaimed", ticket));
		Assert.True(Info.allClaimButton_UC_GH.interactable);

		// Turning the page reads the unclaimed dates (here a day of last month: no ticket) into the unclaimed list.
		foreach (string calendar in new[] { "unclaimed0", "unclaimed1" })
		{
			Do("click " + Unclaimed + calendar + "/DateBtn");
			Do("click " + Unclaimed + calendar + "/_calendarPanel/MonthPrev");
			Do("click " + Unclaimed + calendar + "/_calendarPanel/Grid/Item15");
		}
		Info.unclaimPageControl.increaseBtn.onClick.Invoke();
		WaitUntil(() => !Info.unclaimPageControl.blocker.activeSelf && Info.unclaimedViewButton.interactable, 10, "unclaimed page");
		WaitUntil(() => RowNamed(Unclaimed + "unclaimed", ticket) == null, 5, "no row for last month");

		Do("click " + Panel + "unclaimedBtn");
		WaitUntil(() => RowNamed(Unclaimed + "unclaimed", ticket) != null && Info.unclaimedViewButton.interactable, 10, "unclaimed again");
		// The tab's fresh open puts both forms of the calendar's date back at today.
		Assert.Equal(DateTime.Today.Day + "/" + DateTime.Today.Month + "/" + DateTime.Today.Year, Info.unclaimed0.dateM);
		Do("click " + Unclaimed + "unclaimedCont/Viewport/Content/" + ticket);
		Assert.True(Info.claimButton_UC_GH.interactable);
		Assert.False(Info.cancelButton_UC_GH.interactable);

		// A cancel of a drawn ticket is refused on the spot: nothing goes to the server.
		int before = Balance();
		string log = Logged(() =>
		{
			Info.cancelButton_UC_GH.onClick.Invoke();
			Assert.Equal(Constants.TICKET_CANCEL_FAILED, Status);
			Do("click " + Unclaimed + "claimButton_UC_GH");
			WaitUntil(() => Status == Constants.TICKET_CLAIMED, 10, "claim");
		});
		Assert.DoesNotContain("cmd - delete", log);
		Assert.Equal(before + win, Balance());
	}

	[Fact]
	public void ResultsListTheDayDrawsOnOnePage()
	{
		EnterSC();
		OpenInfo();
		Do("click " + Panel + "ResultBtn");
		WaitUntil(() =>
		{
			if (!Info.gameObject.activeSelf && Find<Button>("GameSC/infoBtn").interactable)
			{
				Do("click GameSC/infoBtn");
				Do("click " + Panel + "ResultBtn");
			}
			if (!Info.gameObject.activeSelf || !Info.resultViewBtn.interactable) return false;
			if (RowsOf(Panel + "ResultTab/result").childCount >= 2) return true;
			Do("click " + Panel + "ResultTab/resultViewBtn");
			return false;
		}, 40, "two results");
		Transform first = RowsOf(Panel + "ResultTab/result").GetChild(0);
		Assert.NotEqual(string.Empty, first.Find("Time").GetComponent<Text>().text);
		Sprite card = first.Find("Result").GetChild(0).GetComponent<Image>().sprite;
		Assert.NotNull(card);
		Assert.Matches("^[AJQK][HSDC]$", card.name);
		Assert.Matches("^-[0-9]*K$", first.Find("Result").GetChild(1).GetComponent<Text>().text);
		// One page of results: the pager offers nothing to turn to; turning it anyway reloads this game's page.
		Assert.False(Info.resPageControl.increaseBtn.interactable);
		Assert.False(Info.resPageControl.decreaseBtn.interactable);
		int count = RowsOf(Panel + "ResultTab/result").childCount;
		Info.resPageControl.increaseBtn.onClick.Invoke();
		WaitUntil(() => !Info.resPageControl.blocker.activeSelf && Info.resultViewBtn.interactable, 10, "result page");
		WaitUntil(() => RowsOf(Panel + "ResultTab/result").childCount >= count, 5, "the same results");
	}

	[Fact]
	public void Stw1HistoryViewAndClaimAllFromTheUnclaimedTab()
	{
		EnterTimerGame("GameS2WPrint", "STW1");
		Do("click " + game + "/random10");
		Do("click " + game + "/betBtn");
		string ticket = Saved();
		string round = GameController.Instance.spinID;
		OpenInfo();
		Do("click " + History + "historyViewBtn");
		WaitUntil(() => Info.historyViewBtn.interactable, 10, "history view");
		Assert.NotNull(RowNamed(History + "gameHistory", ticket));

		// Ten numbers of ten: the ticket wins; the unclaimed tab lists every pending win of the day and claims them all.
		WaitForNextRound(round);
		OpenInfo();
		Do("click " + Panel + "unclaimedBtn");
		WaitUntil(() => !Info.unclaimedLoadingPanel.activeSelf && Info.unclaimedViewButton.interactable, 10, "unclaimed loaded");
		Transform row = RowNamed(Unclaimed + "unclaimed", ticket);
		Assert.Equal("PENDING", row.Find("ClaimTxt").GetComponent<Text>().text);
		Assert.True(Info.allClaimButton_UC_GH.interactable);
		int wins = RowsOf(Unclaimed + "unclaimed").Cast<Transform>().Sum(r => int.Parse(r.Find("WonTxt").GetComponent<Text>().text));
		int before = Balance();
		Do("click " + Unclaimed + "allClaimButton_UC_GH");
		WaitUntil(() => Status == Constants.ALL_TICKETS_CLAIMED, 10, "claim all");
		Assert.Equal(before + wins, Balance());
	}

	[Fact]
	public void Tc1HistoryOfOverAHundredTicketsTurnsToItsSecondPageWhoseDetailsFitTheirDoubleAndTriple()
	{
		EnterTimerGame("Game90", "TC1");
		UIManager.Instance.Print = false;
		RecordAnswers();
		// 101 tickets of a double and a triple: one more than a page of a hundred holds.
		SFSArray bets = new SFSArray();
		foreach (string seat in new[] { "12", "345" })
		{
			SFSObject b = new SFSObject();
			b.PutText("seat", seat);
			b.PutInt("bet", 1);
			bets.AddSFSObject(b);
		}
		SFSObject bet = new SFSObject();
		bet.PutSFSArray("bets", bets);
		bet.PutUtfString("cmd", "bet");
		for (int i = 0; i < 101; i++)
		{
			SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
		}
		string first = WaitAnswer("bet_saved").GetLong("ticket_id").ToString();
		Assert.NotEqual(0, WaitAnswer("bet_saved", 101).GetLong("ticket_id"));

		Do("click " + game + "/infoBtn");
		Do("click " + Panel + "historyBtn");
		Do("click " + History + "allHistory");
		Do("click " + History + "historyViewBtn");
		WaitUntil(() => !Info.gameHistoryLoadingPanel.activeSelf && Info.historyViewBtn.interactable, 10, "history loaded");
		Assert.Equal(100, RowsOf(History + "gameHistory").childCount);
		Assert.True(Info.hisPageControl.increaseBtn.interactable);
		Info.hisPageControl.increaseBtn.onClick.Invoke();
		WaitUntil(() => RowNamed(History + "gameHistory", first) != null && Info.historyViewBtn.interactable, 10, "the second page");

		Do("click " + History + "gameHistoryCont/Viewport/Content/" + first);
		Do("click " + History + "detailsBtn");
		RectTransform content = Find<RectTransform>(History + "betDetailsTab/betDetailsConstant/Viewport/Content");
		RectTransform triple = (RectTransform)content.Find("345D");
		Assert.NotNull(content.Find("12D"));
		Assert.InRange(-triple.localPosition.y + triple.sizeDelta.y, 1, content.sizeDelta.y);
	}
}
