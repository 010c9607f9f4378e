/*
 * Builds the object tree an InfoPanel component expects under a given parent, fills its fields and
 * wires its buttons and toggles to the panel's own handlers. Tabs for rules, pay check, history,
 * unclaimed tickets, results and a report sit under one root. Lists, date pickers and pagers come
 * from BuildList, BuildCalendar and BuildPager, which SceneAB's info panel also uses. Whether any
 * ancestor holds GameLC12 decides the shape of the bet-detail row. Row templates wait under an
 * inactive holder, and the result card sprites are made by name at the end.
 */
using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The InfoPanel that TC, STW, JJ, LC12, SC, FC and HR hold: what it looks up by name or index,
	/// and its button wiring. The game's own code opens it from its info button.</summary>
	public static InfoPanel BuildInfoPanel(GameObject parent)
	{
		// The panel's root object; every tab, button and template below hangs from it.
		GameObject root = Make("infoPanel", parent);
		InfoPanel panel = root.AddComponent<InfoPanel>();
		// The walk starts at parent itself, so passing the GameLC12 object counts, and climbs to
		// the scene root. Because of the |=, one matching ancestor is enough and the flag never
		// turns back to false.
		bool lc12 = false;
		for (Transform t = parent.transform; t != null; t = t.parent)
		{
			lc12 |= t.GetComponent<GameLC12>() != null;
		}

		// The helper makes a named Toggle under the given object and adds the handler to its
		// onValueChanged, which receives the toggle's new state.
		System.Func<string, GameObject, UnityEngine.Events.UnityAction<bool>, Toggle> toggle = (name, under, changed) =>
		{
			Toggle t = Make(name, under).AddComponent<Toggle>();
			t.onValueChanged.AddListener(changed);
			return t;
		};

		// Tabs.
		panel.rulesBtn = MakeButton("rulesBtn", root, panel.OnRulesPressed);
		panel.payBtn = MakeButton("payBtn", root, panel.OnPayCheckPressed);
		// Both the history and unclaimed tab buttons pass false to their handlers; no call made
		// here passes true.
		panel.historyBtn = MakeButton("historyBtn", root, () => panel.OnHistoryPressed(false));
		panel.unclaimedBtn = MakeButton("unclaimedBtn", root, () => panel.OnUnclaimedPressed(false));
		panel.ResultBtn = MakeButton("ResultBtn", root, panel.OnResultPressed);
		panel.reportBtn = MakeButton("reportBtn", root, panel.OnReportPressed);
		// The close button goes into no field; it is only wired to OnCloseInfoDialog.
		MakeButton("closeBtn", root, panel.OnCloseInfoDialog);
		panel.playTotalT = MakeText("playTotalT", root);
		panel.wonTotalT = MakeText("wonTotalT", root);
		panel.endPTotalT = MakeText("endPTotalT", root);
		panel.commTotalTxt = MakeText("commTotalTxt", root);

		panel.rulesTab = Make("rulesTab", root);

		panel.payCheckTab = Make("payCheckTab", root);
		// All three pay lists use the Viewport/Content layout from BuildList, so the panel finds
		// where rows go in the same way in each.
		panel.singlePaySlipCont = BuildList("singlePaySlipCont", panel.payCheckTab);
		panel.doublePaySlipCont = BuildList("doublePaySlipCont", panel.payCheckTab);
		panel.triplePaySlipCont = BuildList("triplePaySlipCont", panel.payCheckTab);

		// History: dates, list, pager, ticket buttons, print toggles, bet details.
		GameObject history = panel.historyTab = Make("historyTab", root);
		panel.gameHistory0 = BuildCalendar("gameHistory0", history);
		panel.gameHistory1 = BuildCalendar("gameHistory1", history);
		// The same handler serves the result tab's view button with false, so the flag tells the
		// history caller from the result caller.
		panel.historyViewBtn = MakeButton("historyViewBtn", history, () => panel.viewResultPressed(true));
		panel.gameHistoryCont = BuildList("gameHistoryCont", history);
		panel.hisPageControl = BuildPager("hisPageControl", history);
		panel.gameHistoryLoadingPanel = Make("gameHistoryLoadingPanel", history);
		// The history tab and the unclaimed tab wire the same ClaimTicket, DeleteTicket and
		// AllClaimTicket handlers, so both act through one InfoPanel.
		panel.claimButtonGH = MakeButton("claimButtonGH", history, panel.ClaimTicket);
		panel.cancelButtonGH = MakeButton("cancelButtonGH", history, panel.DeleteTicket);
		panel.allClaimGH = MakeButton("allClaimGH", history, panel.AllClaimTicket);
		panel.detailsBtn = MakeButton("detailsBtn", history, panel.DetailsPressed);
		MakeButton("reprintBtn", history, panel.PrintTicket);
		// These handlers drop the toggle's new value and are called with no argument.
		panel.claimPrintT = toggle("claimPrintT", history, on => panel.ClaimPrint());
		panel.cancelPrintT = toggle("cancelPrintT", history, on => panel.CancelPrint());
		panel.allHistory = toggle("allHistory", history, on => panel.AllHistory());
		panel.betDetailsTab = Make("betDetailsTab", history);
		panel.betDetailsConstant = BuildList("betDetailsConstant", panel.betDetailsTab);
		// This button has the same name as the panel's own closeBtn, so any lookup by name must
		// start at the right parent. It only hides the details tab.
		MakeButton("closeBtn", panel.betDetailsTab, () => panel.betDetailsTab.SetActive(false));
		panel.betDetailsTab.SetActive(false);

		// Unclaimed: the same, with its own dates and pager; its print toggles set the history ones.
		GameObject unclaim = panel.unclaimTab = Make("unclaimTab", root);
		panel.unclaimed0 = BuildCalendar("unclaimed0", unclaim);
		panel.unclaimed1 = BuildCalendar("unclaimed1", unclaim);
		panel.unclaimedViewButton = MakeButton("unclaimedViewButton", unclaim, panel.ViewUnclaimTicketPressed);
		panel.unclaimedCont = BuildList("unclaimedCont", unclaim);
		panel.unclaimPageControl = BuildPager("unclaimPageControl", unclaim);
		panel.unclaimedLoadingPanel = Make("unclaimedLoadingPanel", unclaim);
		panel.claimButton_UC_GH = MakeButton("claimButton_UC_GH", unclaim, panel.ClaimTicket);
		panel.cancelButton_UC_GH = MakeButton("cancelButton_UC_GH", unclaim, panel.DeleteTicket);
		panel.allClaimButton_UC_GH = MakeButton("allClaimButton_UC_GH", unclaim, panel.AllClaimTicket);
		panel.detailsButton_UC_GH = MakeButton("detailsButton_UC_GH", unclaim, panel.DetailsPressedUC);
		MakeButton("reprintBtn", unclaim, panel.PrintTicket);
		// The unclaimed print toggles copy their value into the history ones. Setting isOn to a
		// new value fires that toggle's onValueChanged, so ClaimPrint or CancelPrint still runs on
		// a single path.
		panel.unclaimClaimPrintT = toggle("unclaimClaimPrintT", unclaim, on => panel.claimPrintT.isOn = on);
		panel.unclaimCancelPrintT = toggle("unclaimCancelPrintT", unclaim, on => panel.cancelPrintT.isOn = on);
		// Unlike allHistory, this toggle gets no listener.
		panel.unclaimAllHistory = Make("unclaimAllHistory", unclaim).AddComponent<Toggle>();
		panel.betDetailsTabUC = Make("betDetailsTabUC", unclaim);
		panel.betDetailsConstantUC = BuildList("betDetailsConstantUC", panel.betDetailsTabUC);
		MakeButton("closeBtn", panel.betDetailsTabUC, () => panel.betDetailsTabUC.SetActive(false));
		panel.betDetailsTabUC.SetActive(false);

		GameObject result = panel.ResultTab = Make("ResultTab", root);
		panel.resultCalendar = BuildCalendar("resultCalendar", result);
		panel.resultViewBtn = MakeButton("resultViewBtn", result, () => panel.viewResultPressed(false));
		panel.resultCont = BuildList("resultCont", result);
		panel.resPageControl = BuildPager("resPageControl", result);
		panel.resultLoadingPanel = Make("resultLoadingPanel", result);

		panel.reportPanel = Make("reportPanel", root);
		// The report component's text fields are filled here; InfoPanel reaches the component
		// through reportPanel.
		Report report = panel.reportPanel.AddComponent<Report>();
		report.userName = MakeText("userName", panel.reportPanel);
		report.bet = MakeText("bet", panel.reportPanel);
		report.win = MakeText("win", panel.reportPanel);
		report.claim = MakeText("claim", panel.reportPanel);
		report.unclaim = MakeText("unclaim", panel.reportPanel);
		report.commi = MakeText("commi", panel.reportPanel);
		report.ntp = MakeText("ntp", panel.reportPanel);

		// As the scene holds it: the rules tab shown, no ticket picked yet.
		foreach (GameObject tab in new[] { panel.payCheckTab, history, unclaim, result, panel.reportPanel })
		{
			tab.SetActive(false);
		}
		// The six per-ticket buttons start disabled. The all-claim and reprint buttons stay
		// enabled.
		foreach (Button b in new[] { panel.claimButtonGH, panel.cancelButtonGH, panel.detailsBtn, panel.claimButton_UC_GH, panel.cancelButton_UC_GH, panel.detailsButton_UC_GH })
		{
			b.interactable = false;
		}

		// Prefabs: kept under an inactive holder, as assets outside the scene.
		GameObject prefabs = Make("prefabs", root);
		prefabs.SetActive(false);
		panel.paySlipSlotPrefab = Make("paySlipSlot", prefabs);
		foreach (string name in new[] { "NumberTxt", "BetTxt", "PrizeTxt" })
		{
			MakeText(name, panel.paySlipSlotPrefab);
		}
		panel.gameHistoryPrefab = Make("gameHistoryItem", prefabs);
		GameHistoryItem row = panel.gameHistoryPrefab.AddComponent<GameHistoryItem>();
		panel.gameHistoryPrefab.AddComponent<Image>();
		panel.gameHistoryPrefab.AddComponent<Button>().onClick.AddListener(row.selectButton);
		foreach (string name in new[] { "TicketID", "GameIdTxt", "BetTxt", "WonTxt", "EndPTxt", "CommTxt", "ClaimTxt", "ResultTxt", "DrawTimeTxt", "TicketTimeTxt" })
		{
			MakeText(name, panel.gameHistoryPrefab);
		}
		// This must come after the loop, because Find looks up the ResultTxt child the loop made.
		// ResultTxt then holds an Image as child 0 and a Text as child 1.
		Make("Image", panel.gameHistoryPrefab.transform.Find("ResultTxt").gameObject).AddComponent<Image>();
		MakeText("Text", panel.gameHistoryPrefab.transform.Find("ResultTxt").gameObject);
		panel.resultPrefab = Make("resultItem", prefabs);
		MakeText("Time", panel.resultPrefab);
		// The result row has the same shape: a Result text holding an Image, then a Text.
		Text resultTxt = MakeText("Result", panel.resultPrefab);
		Make("Image", resultTxt.gameObject).AddComponent<Image>();
		MakeText("Text", resultTxt.gameObject);
		// A bet line: seat (LC12: the number's icon), chips, prize; under the seat, a card image for each seat of a group.
		panel.BetDetailsItem = Make("betDetailsItem", prefabs);
		GameObject seat = Make("Seat", panel.BetDetailsItem);
		// LC12 shows the seat as an Image; the other games show it as a Text.
		if (lc12)
		{
			seat.AddComponent<Image>();
		}
		else
		{
			seat.AddComponent<Text>();
		}
		// The seat always holds four card images, Card0 to Card3, whichever game it is.
		for (int i = 0; i < 4; i++)
		{
			Make("Card" + i, seat).AddComponent<Image>();
		}
		// For LC12 the row's children after Seat are Number, Chips and Prize; for the others they
		// are Chips and Prize.
		foreach (string name in lc12 ? new[] { "Number", "Chips", "Prize" } : new[] { "Chips", "Prize" })
		{
			MakeText(name, panel.BetDetailsItem);
		}

		// The card faces the result images are picked from by name: rank then suit (JJ, SC), suit then rank (FC).
		var cards = new System.Collections.Generic.List<Sprite>();
		var cardsFC = new System.Collections.Generic.List<Sprite>();
		foreach (string suit in new[] { "H", "S", "D", "C" })
		{
			foreach (string rank in new[] { "A", "J", "Q", "K" })
			{
				cards.Add(new Sprite { name = rank + suit });
			}
			foreach (string rank in new[] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" })
			{
				cardsFC.Add(new Sprite { name = suit + rank });
			}
		}
		panel.resultImages = cards.ToArray();
		panel.resultImagesFC = cardsFC.ToArray();
		return panel;
	}

	/// <summary>A list a panel fills: the container's child 0 holds the content (child 0) the rows go under.</summary>
	static GameObject BuildList(string name, GameObject under)
	{
		// The container's child 0 is Viewport, and Viewport's child 0 is Content.
		GameObject cont = Make(name, under);
		Make("Content", Make("Viewport", cont));
		return cont;
	}

	/// <summary>A date picker: child 0 is the month panel (closed by its Start), then the button showing the date.</summary>
	static CalendarController BuildCalendar(string name, GameObject under)
	{
		// _calendarPanel is made first, so it is child 0; DateBtn comes after it.
		GameObject obj = Make(name, under);
		CalendarController cal = obj.AddComponent<CalendarController>();
		cal._calendarPanel = Make("_calendarPanel", obj);
		cal._yearNumText = MakeText("_yearNumText", cal._calendarPanel);
		cal._monthNumText = MakeText("_monthNumText", cal._calendarPanel);
		MakeButton("YearPrev", cal._calendarPanel, cal.YearPrev);
		MakeButton("YearNext", cal._calendarPanel, cal.YearNext);
		MakeButton("MonthPrev", cal._calendarPanel, cal.MonthPrev);
		MakeButton("MonthNext", cal._calendarPanel, cal.MonthNext);
		GameObject grid = Make("Grid", cal._calendarPanel);
		cal._item = Make("Item1", grid);
		// The single date cell template points back to its calendar. Its click goes to
		// OnDateItemClick.
		CalendarDateItem item = cal._item.AddComponent<CalendarDateItem>();
		item._calendarInstance = cal;
		cal._item.AddComponent<Image>();
		cal._item.AddComponent<Button>().onClick.AddListener(item.OnDateItemClick);
		MakeText("Text", cal._item);
		Button dateBtn = Make("DateBtn", obj).AddComponent<Button>();
		dateBtn.gameObject.AddComponent<Image>();
		cal._currentDate = MakeText("_currentDate", dateBtn.gameObject);
		// The date button opens the picker with _currentDate as the text to update.
		dateBtn.onClick.AddListener(() => cal.ShowCalendar(cal._currentDate));
		return cal;
	}

	static PageControl BuildPager(string name, GameObject under)
	{
		// Child order is decreaseBtn, pageNumberTxt, increaseBtn, blocker. Unlike MakeButton, the
		// two buttons get no Image and no listener here.
		PageControl page = Make(name, under).AddComponent<PageControl>();
		page.decreaseBtn = Make("decreaseBtn", page.gameObject).AddComponent<Button>();
		page.pageNumberTxt = MakeText("pageNumberTxt", page.gameObject);
		page.increaseBtn = Make("increaseBtn", page.gameObject).AddComponent<Button>();
		page.blocker = Make("blocker", page.gameObject);
		return page;
	}
}
