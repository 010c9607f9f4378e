/*
 * Fills the GameAB object that RegisterGame makes with everything GameAB reads by field, name or
 * child index. That covers seat and info-box templates, bet containers, twenty row and column
 * group buttons, chips, play and random-bet buttons, the wheel, the result highlight, a ten-row
 * history and an InfoPanelAB. Templates wait under an inactive holder. SeatPrefabAB,
 * InfoBoxPrefabAB and PlayButtonAB give repeated parts a fixed child order. The info panel reuses
 * BuildList, BuildCalendar and BuildPager and fills its report texts through reflection.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameAB scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildAB(GameAB game)
	{
		// Everything below is parented under the GameAB object itself.
		GameObject root = game.gameObject;
		// Prefabs wait under an inactive holder: they are cloned, never run themselves.
		GameObject prefabs = Make("prefabs", root);
		prefabs.SetActive(false);

		// Seats: GameAB clones these into the containers and names the clones A0-A9, B0-B9 and 00-99.
		game.andarBetSlotPrefab = SeatPrefabAB("andarBetSlot", prefabs);
		game.baharBetSlotPrefab = SeatPrefabAB("baharBetSlot", prefabs);
		game.doubleBetSlotPrefabR = SeatPrefabAB("doubleBetSlotR", prefabs);
		game.doubleBetSlotPrefabG = SeatPrefabAB("doubleBetSlotG", prefabs);
		// Seat info boxes carry Number, PlayFor and Win texts; the total boxes carry only WinTxt.
		game.betSlotInfoPrefab = InfoBoxPrefabAB("betSlotInfo", prefabs, "NumberTxt", "PlayForTxt", "WinTxt");
		game.betSlotInfoRPrefab = InfoBoxPrefabAB("betSlotInfoR", prefabs, "NumberTxt", "PlayForTxt", "WinTxt");
		game.totalPlayInfoPrefab = InfoBoxPrefabAB("totalPlayInfo", prefabs, "WinTxt");
		game.totalPlayInfoRPrefab = InfoBoxPrefabAB("totalPlayInfoR", prefabs, "WinTxt");
		// The win dialog is made under the prefab holder, so it also waits inactive as a template.
		GameObject winDialog = Make("winDialog", prefabs);
		WinDialog win = winDialog.AddComponent<WinDialog>();
		win.totalTxt = MakeText("totalTxt", winDialog);
		win.andarTxt = MakeText("andarTxt", winDialog);
		win.baharTxt = MakeText("baharTxt", winDialog);
		win.doubleTxt = MakeText("doubleTxt", winDialog);
		game.winDialogPrefab = winDialog;

		// A sprite for each random-bet button, lit and unlit.
		game.randSpritesEnabled = new Sprite[8];
		game.randSpritesDisabled = new Sprite[8];

		game.andarBetContainer = Make("andarBetContainer", root);
		game.baharBetContainer = Make("baharBetContainer", root);
		game.doubleBetContainer = Make("doubleBetContainer", root);

		// Row groups R0-R9 ("R3": seats 30-39) and column groups C0-C9 ("C3": 03, 13 ... 93).
		GameObject groups = Make("groups", root);
		// i from 0 to 9 gives rows R0–R9 and i from 10 to 19 gives columns C0–C9. For example, i =
		// 13 gives "C3" with row false. Every group gets section 2, a label showing its own name,
		// and a "hover" child.
		for (int i = 0; i < 20; i++)
		{
			bool row = i < 10;
			GameObject obj = Make((row ? "R" : "C") + (i % 10), groups);
			GroupBtnAB group = obj.AddComponent<GroupBtnAB>();
			group.row = row;
			group.section = 2;
			Button button = obj.AddComponent<Button>();
			obj.AddComponent<Image>();
			button.onClick.AddListener(group.btnClick);
			MakeText("label", obj).text = obj.name;
			Make("hover", obj);
		}
		// GroupBtnAB's undo looks up the triple board's tab switch, which this game shows with no tabs.
		Make("RightPanel", root).AddComponent<tripleNumberPanelSwitch>();

		// Chips: siblings under one parent, the first selected at start.
		int[] chipValues = { 2, 5, 10, 20, 50, 100, 500 };
		GameObject chips = Make("chips", root);
		game.selectedChip = new GameObject[chipValues.Length];
		for (int i = 0; i < chipValues.Length; i++)
		{
			game.selectedChip[i] = Make("chip" + chipValues[i], chips);
			game.selectedChip[i].AddComponent<BetChipAB>().chips = chipValues[i];
		}

		// Play buttons (GameAB.Init wires their clicks); each hover animation sits on child 0.
		game.clearBtn = PlayButtonAB("clearBtn", root, ButtonType.CLEAR);
		game.rebetBtn = PlayButtonAB("rebetBtn", root, ButtonType.REPEAT);
		game.doubleUpBtn = PlayButtonAB("doubleUpBtn", root, ButtonType.DOUBLE);
		game.tripleUpBtn = PlayButtonAB("tripleUpBtn", root, ButtonType.TRIPLE);
		game.infoBtn = PlayButtonAB("infoBtn", root, ButtonType.INFO);
		game.betBtn = PlayButtonAB("betBtn", root, ButtonType.BET);

		// Random bets on 5, 10, 15, 20, 25, 50 and 75 double seats.
		GameObject random = Make("randomBets", root);
		// Buttons random5 to random75 follow seatCounts in order, with no listeners added here.
		game.secLeftRandom = new Button[7];
		int[] seatCounts = { 5, 10, 15, 20, 25, 50, 75 };
		for (int i = 0; i < 7; i++)
		{
			game.secLeftRandom[i] = Make("random" + seatCounts[i], random).AddComponent<Button>();
			game.secLeftRandom[i].gameObject.AddComponent<Image>();
		}

		// Two insufficient-balance boxes, each with a msg text, both starting hidden.
		game.insuffBalanceBox = Make("insuffBalanceBox", root);
		MakeText("msg", game.insuffBalanceBox);
		game.insuffBalanceBox.SetActive(false);
		game.insuffBalanceBoxR = Make("insuffBalanceBoxR", root);
		MakeText("msg", game.insuffBalanceBoxR);
		game.insuffBalanceBoxR.SetActive(false);

		// The wheel: two digit wheels found by name, the centre wheel and its effects.
		game.wheel = Make("wheel", root);
		// The two digit wheels are created before WheelAB is added, so both already exist when the
		// wheel component appears.
		Make("midWheel", game.wheel).AddComponent<SpinWheelnew>();
		Make("innerWheel", game.wheel).AddComponent<SpinWheelnew>();
		WheelAB wheel = game.wheel.AddComponent<WheelAB>();
		wheel.centerWheel = Make("centerWheel", game.wheel);
		wheel.centerWheel.AddComponent<Animator>();
		wheel.centerWheel.AddComponent<InnerAB>();
		// Five empty sprite slots; only the size is set.
		wheel.powerValSprite = new Sprite[5];
		// The coin effect template goes under the prefab holder, not under the wheel, so it starts
		// inactive.
		GameObject coins = Make("coinPS", prefabs);
		coins.AddComponent<ParticleSystem>();
		wheel.coinPSPrefab = coins;
		wheel.winConfed = Make("winConfed", game.wheel);
		Make("confetti", wheel.winConfed).AddComponent<ParticleSystem>();

		// The result highlight: each ring shows its digit on child 0.
		game.highlight = Make("highlight", root);
		// Each ring holds one Text, "digit", as its child 0; the frame carries the animator.
		HighlightAB highlight = game.highlight.AddComponent<HighlightAB>();
		highlight.outerHighlight = Make("outerHighlight", game.highlight);
		MakeText("digit", highlight.outerHighlight);
		highlight.midHighlight = Make("midHighlight", game.highlight);
		MakeText("digit", highlight.midHighlight);
		highlight.innerHighlight = Make("innerHighlight", game.highlight);
		MakeText("digit", highlight.innerHighlight);
		highlight.frame = Make("frame", game.highlight);
		highlight.frame.AddComponent<Animator>();

		// The last ten results: first digit, second digit, both, bonus; and their draw times.
		GameObject history = Make("history", root);
		// Rows his0 to his9 hold first, second, number and bonus texts at children 0–3 and the
		// time at child 4. gamePlayHis keeps each row's transform, and spinTime keeps that row's
		// time text.
		game.gamePlayHis = new Transform[10];
		game.spinTime = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject row = Make("his" + i, history);
			foreach (string part in new[] { "first", "second", "number", "bonus" })
			{
				MakeText(part, row);
			}
			game.gamePlayHis[i] = row.transform;
			game.spinTime[i] = MakeText("time", row);
		}

		game.windialog2X = Make("windialog2X", root);
		// Four empty sprite slots for the 2X dialog.
		game.windialog2X.AddComponent<Windialog2X>().powerSpinImages = new Sprite[4];

		// The info panel is built last, under the game root, and only its GameObject is stored.
		game.infoPanel = BuildInfoPanelAB(root).gameObject;
	}

	static GameObject SeatPrefabAB(string name, GameObject parent)
	{
		// The seat itself carries the Image, Animator and BetButtonAB components.
		GameObject seat = Make(name, parent);
		seat.AddComponent<Image>();
		seat.AddComponent<Animator>();
		seat.AddComponent<BetButtonAB>();
		// Child 0: the selected frame (its child: the won mark); 1: the number; 2: the chips; 3: the typed amount.
		GameObject frame = Make("frame", seat);
		frame.AddComponent<Image>();
		frame.AddComponent<Animator>();
		Make("won", frame).AddComponent<Image>();
		MakeText("number", seat).gameObject.AddComponent<Outline>();
		MakeText("chips", seat);
		Make("amount", seat).AddComponent<InputField>();
		return seat;
	}

	static GameObject InfoBoxPrefabAB(string name, GameObject parent, params string[] texts)
	{
		// Texts are made in argument order, so the order of names sets the child order. With no
		// names, the box is empty.
		GameObject box = Make(name, parent);
		foreach (string text in texts)
		{
			MakeText(text, box);
		}
		return box;
	}

	static Button PlayButtonAB(string name, GameObject parent, ButtonType type)
	{
		// A fresh GameButtonAB gets its type here, and the "anim" child holds the hover animator.
		Button button = Make(name, parent).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.gameObject.AddComponent<GameButtonAB>().buttonType = type;
		Make("anim", button.gameObject).AddComponent<Animator>();
		return button;
	}

	/// <summary>InfoPanelAB: its tabs, calendars, lists (each under child 0 / child 0), pagers and buttons.</summary>
	static InfoPanelAB BuildInfoPanelAB(GameObject parent)
	{
		GameObject obj = Make("infoPanel", parent);
		InfoPanelAB panel = obj.AddComponent<InfoPanelAB>();
		// The panel keeps its own inactive prefab holder inside itself.
		GameObject prefabs = Make("prefabs", obj);
		prefabs.SetActive(false);

		panel.paySlipSlotPrefab = InfoBoxPrefabAB("paySlipSlot", prefabs, "NumberTxt", "BetTxt", "PrizeTxt");
		panel.resultPrefab = InfoBoxPrefabAB("result", prefabs, "Time", "Result");
		// Here BetTxt comes before GameIdTxt, the reverse of InfoPanel's row; lookups by name see
		// no difference, but lookups by child index do.
		panel.gameHistoryPrefab = InfoBoxPrefabAB("gameHistoryItem", prefabs, "TicketID", "BetTxt", "GameIdTxt", "WonTxt", "EndPTxt",
			"CommTxt", "ClaimTxt", "ResultTxt", "DrawTimeTxt", "TicketTimeTxt");
		GameHistoryItem item = panel.gameHistoryPrefab.AddComponent<GameHistoryItem>();
		panel.gameHistoryPrefab.AddComponent<Image>();
		panel.gameHistoryPrefab.AddComponent<Button>().onClick.AddListener(item.selectButton);
		// The bet-detail row uses lower-case names: seat, chips, prize.
		panel.BetDetailsItem = InfoBoxPrefabAB("betDetailsItem", prefabs, "seat", "chips", "prize");

		// The tab buttons.
		panel.rulesBtn = TabButtonAB("rulesBtn", obj, panel.OnRulesPressed);
		panel.paySlipBtn = TabButtonAB("paySlipBtn", obj, panel.OnPayCheckPressed);
		panel.historyBtn = TabButtonAB("historyBtn", obj, () => panel.OnHistoryPressed(false));
		panel.unclaimedBtn = TabButtonAB("unclaimedBtn", obj, () => panel.OnUnclaimedPressed(false));
		panel.resultBtn = TabButtonAB("resultBtn", obj, panel.OnResultPressed);
		panel.reportBtn = TabButtonAB("reportBtn", obj, panel.OnReportPressed);
		MakeButton("closeBtn", obj, panel.OnCloseInfoDialog);
		panel.playTotalT = MakeText("playTotalT", obj);
		panel.wonTotalT = MakeText("wonTotalT", obj);
		panel.endPTotalT = MakeText("endPTotalT", obj);

		panel.rulesTab = Make("rulesTab", obj);

		panel.payCheckTab = Make("payCheckTab", obj);
		panel.singlePaySlipCont = BuildList("singlePaySlipCont", panel.payCheckTab);
		panel.doublePaySlipCont = BuildList("doublePaySlipCont", panel.payCheckTab);
		panel.triplePaySlipCont = BuildList("triplePaySlipCont", panel.payCheckTab);

		// History: dates, the list, its pager, and the ticket buttons.
		GameObject tab = panel.historyTab = Make("historyTab", obj);
		panel.gameHistory0 = BuildCalendar("gameHistory0", tab);
		panel.gameHistory1 = BuildCalendar("gameHistory1", tab);
		panel.historyViewBtn = MakeButton("historyViewBtn", tab, () => panel.viewResultPressed(true));
		panel.gameHistoryCont = BuildList("gameHistoryCont", tab);
		panel.gameHistoryloadingPanel = Make("gameHistoryloadingPanel", tab);
		panel.hisPageControl = BuildPager("hisPageControl", tab);
		panel.claimButtonGH = MakeButton("claimButtonGH", tab, panel.ClaimTicket);
		panel.cancelButtonGH = MakeButton("cancelButtonGH", tab, panel.DeleteTicket);
		panel.allClaimButtonGH = MakeButton("allClaimButtonGH", tab, panel.AllClaimTicket);
		panel.detailsButtonGH = MakeButton("detailsButtonGH", tab, panel.DetailsPressed);
		// detailsBtn and detailsButtonGH hold the same button.
		panel.detailsBtn = panel.detailsButtonGH;
		MakeButton("printBtn", tab, panel.PrintTicket);
		// The three toggles drop their new value and call their handlers with no argument.
		panel.claimPrintT = Make("claimPrintT", tab).AddComponent<Toggle>();
		panel.claimPrintT.onValueChanged.AddListener(on => panel.ClaimPrint());
		panel.cancelPrintT = Make("cancelPrintT", tab).AddComponent<Toggle>();
		panel.cancelPrintT.onValueChanged.AddListener(on => panel.CancelPrint());
		panel.allHistory = Make("allHistory", tab).AddComponent<Toggle>();
		panel.allHistory.onValueChanged.AddListener(on => panel.AllHistory());
		panel.betDetailsTab = Make("betDetailsTab", tab);
		panel.betDetailsConstant = BuildList("betDetailsConstant", panel.betDetailsTab);
		MakeButton("closeDetails", panel.betDetailsTab, () => panel.betDetailsTab.SetActive(false));

		tab = panel.unclaimTab = Make("unclaimTab", obj);
		panel.unclaimed0 = BuildCalendar("unclaimed0", tab);
		panel.unclaimed1 = BuildCalendar("unclaimed1", tab);
		panel.unclaimedViewButton = MakeButton("unclaimedViewButton", tab, panel.ViewUnclaimTicketPressed);
		panel.unclaimedCont = BuildList("unclaimedCont", tab);
		panel.unclaimedLoadingPanel = Make("unclaimedLoadingPanel", tab);
		panel.unclaimPageControl = BuildPager("unclaimPageControl", tab);
		panel.claimButton_UC_GH = MakeButton("claimButton_UC_GH", tab, panel.ClaimTicket);
		panel.cancelButton_UC_GH = MakeButton("cancelButton_UC_GH", tab, panel.DeleteTicket);
		panel.allClaimButton_UC_GH = MakeButton("allClaimButton_UC_GH", tab, panel.AllClaimTicket);
		panel.detailsButton_UC_GH = MakeButton("detailsButton_UC_GH", tab, panel.DetailsPressedUC);
		panel.betDetailsTabUC = Make("betDetailsTabUC", tab);
		panel.betDetailsConstantUC = BuildList("betDetailsConstantUC", panel.betDetailsTabUC);
		MakeButton("closeDetailsUC", panel.betDetailsTabUC, () => panel.betDetailsTabUC.SetActive(false));

		tab = panel.resultTab = Make("resultTab", obj);
		panel.resultCalendar = BuildCalendar("resultCalendar", tab);
		panel.resultViewBtn = MakeButton("resultViewBtn", tab, () => panel.viewResultPressed(false));
		panel.resultCont = BuildList("resultCont", tab);
		panel.resultLoadingPanel = Make("resultLoadingPanel", tab);
		panel.resPageControl = BuildPager("resPageControl", tab);

		tab = panel.reportPanel = Make("reportPanel", obj);
		// Only the report tab gets its own pair of calendars and view and print buttons.
		panel.reportCalender0 = BuildCalendar("reportCalender0", tab);
		panel.reportCalender1 = BuildCalendar("reportCalender1", tab);
		panel.reportViewBtn = MakeButton("reportViewBtn", tab, panel.OnViewReportPresed);
		panel.reportPrintBtn = MakeButton("reportPrintBtn", tab, panel.PrintReport);
		// Each name must match a public field on InfoPanelAB that can hold a Text. GetField
		// returns null for a missing name, and SetValue on that null throws while the scene is
		// being built.
		foreach (string name in new[] { "reportTimeTxt", "date", "userName", "bet", "win", "endPoint", "commi", "claim", "unclaim", "ntp", "ntpPer" })
		{
			typeof(InfoPanelAB).GetField(name).SetValue(panel, MakeText(name, tab));
		}
		return panel;
	}

	static Button TabButtonAB(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
	{
		// Built on MakeButton, so the tab also gets an Image and its click listener.
		Button button = MakeButton(name, parent, onClick);
		button.gameObject.AddComponent<Animator>();
		button.gameObject.AddComponent<InfoPanelBtnAB>();
		return button;
	}
}
