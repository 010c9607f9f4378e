/*
 * Runs a tabbed information panel for several betting games, with tabs for rules, a pay check of
 * the current bets, ticket history, unclaimed tickets, draw results and a report view. The
 * history, unclaimed and result tabs each build a query URL from the game type, the calendar
 * dates, a midnight time stamp and a page offset, and start a WWW request. A coroutine waits for
 * the reply, parses it with LitJson into GameHistory or ResultHistory objects, and rebuilds the
 * rows under the matching scroll container. History and unclaimed loads both overwrite the same
 * gameHistory list on Aptitude.GameController, and the claim, cancel, print and details actions
 * search that list for the selected ticket, so they act on whichever tab loaded last. The paging
 * state (currentOffset, currentpageNumber, totalPages) is shared by all three lists, and each tab
 * opener resets it to offset 0 and page 1; claim and delete go to the server as Sfs2X extension
 * requests rather than over HTTP.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;

/// <summary>
/// MonoBehaviour on the panel root. Init leaves it inactive, and the tab openers switch it back on
/// with gameObject.SetActive. Hiding it again runs OnDisable, which resets the history calendars.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    #region Member variables

    #region GameObjects

    /// <summary>
    /// Tab roots switched by TabsActivate. Every caller in this class passes exactly one true flag,
    /// so only one of rules, pay check, history, result, report and unclaimed is visible at a time.
    /// </summary>
    public GameObject rulesTab;

    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject unclaimTab;
    public GameObject ResultTab;
    /// <summary>
    /// Detail overlays. DetailsPressed and DetailsPressedUC open them and fill them with the
    /// selected ticket's bets. OnInfoPressed hides the history one each time the panel opens.
    /// </summary>
    public GameObject betDetailsTab;
    public GameObject betDetailsTabUC;
    /// <summary>
    /// May be left unassigned: TabsActivate skips it when it is null. OnReportPressed expects a
    /// Report component on it.
    /// </summary>
    public GameObject reportPanel;

    /// <summary>
    /// Date pickers whose date strings go straight into the query URLs. The first of each pair is
    /// the from date and the second the to date; the result tab uses one calendar for both.
    /// AllClaimTicket parses the history pair with long.Parse, so those strings must be numeric
    /// when claim-all is used.
    /// </summary>
    [Header("Calenders")]
    public CalendarController resultCalendar;
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;

    [Space]
    public CalendarController unclaimed0;
    public CalendarController unclaimed1;

    /// <summary>
    /// Each view button is disabled while its request is in flight. The matching loading coroutine
    /// enables it again once the rows are built.
    /// </summary>
    [Space]
    public Button resultViewBtn;
    public Button historyViewBtn;
    public Button unclaimedViewButton;

    /// <summary>
    /// gameHistoryPrefab serves both the history rows and the unclaimed rows. The Populate methods
    /// find its children by name (TicketID, BetTxt, WonTxt, EndPTxt, ClaimTxt, ResultTxt, CommTxt,
    /// DrawTimeTxt, GameIdTxt, TicketTimeTxt), so renaming a child breaks the row fill with a null
    /// reference.
    /// </summary>
    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;

    /// <summary>
    /// Each container is expected to hold its scrollable content at child 0 of child 0. The Clear
    /// methods empty that transform, and the Populate methods resize its RectTransform and parent
    /// new rows to it.
    /// </summary>
    [Space]
    [Header("Contants")]
    public GameObject singlePaySlipCont;

    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject resultCont;
    public GameObject gameHistoryCont;
    public GameObject unclaimedCont;
    public GameObject betDetailsConstant;
    public GameObject betDetailsConstantUC;

    /// <summary>
    /// Tab buttons. Each opener swaps their Image sprites between tabPressedSprite and
    /// tabNormalSprite to mark the active tab.
    /// </summary>
    [Space]
    [Header("Buttons")]
    public Button rulesBtn;

    public Button historyBtn;
    public Button unclaimedBtn;
    public Button payBtn;
    public Button reportBtn;
    public Button ResultBtn;

    /// <summary>
    /// Ticket action buttons on the history tab. GHClicked enables them for the selected ticket's
    /// state, and PopulateGameHistory turns allClaimGH on only when it draws at least one PENDING
    /// row.
    /// </summary>
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;

    public Button cancelButtonGH;
    public Button allClaimGH;
    public Button detailsBtn;

    /// <summary>
    /// The same four actions for the unclaimed tab. GHClicked drives them whenever historyTab is
    /// inactive, and PopulateUnclaimTickets sets claim-all and details after each load.
    /// </summary>
    [Space]
    [Header("Game History Buttons")]
    public Button claimButton_UC_GH;

    public Button cancelButton_UC_GH;
    public Button allClaimButton_UC_GH;
    public Button detailsButton_UC_GH;

    /// <summary>
    /// Overlays switched on when a fetch starts and off at the end of the matching Populate method.
    /// A failure before that point leaves them showing.
    /// </summary>
    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;

    public GameObject gameHistoryLoadingPanel;
    public GameObject unclaimedLoadingPanel;

    [Space]
    public Sprite tabPressedSprite;

    public Sprite tabNormalSprite;
    /// <summary>
    /// Ticket id held as text and set by GHClicked. GHClicked, ClaimTicket, PrintTicket and
    /// DeleteTicket compare it through int.Parse, and the details views compare it against
    /// ticketId.ToString(). It must be a plain integer string, or the int.Parse calls throw
    /// FormatException.
    /// </summary>
    public string selectedTicket;

    #endregion GameObjects

    /// <summary>
    /// Rows parsed by loadResult. It is cleared once each result reply arrives and rendered by
    /// PrepareResultHistory.
    /// </summary>
    private List<ResultHistory> resulthistory = new List<ResultHistory>();
    /// <summary>
    /// Raw reply text of the last history or result load. loadUnclaimedData uses a local of the
    /// same name, so this field does not change on unclaimed loads.
    /// </summary>
    private string data;
    /// <summary>
    /// Print toggles on the history tab. OnHistoryPressed sets them from UIManager's claimPrint and
    /// cancelPrint flags, and ClaimPrint and CancelPrint copy them back.
    /// </summary>
    public Toggle claimPrintT;
    public Toggle cancelPrintT;
    public Toggle allHistory;

    [Space]
    public Toggle unclaimClaimPrintT;

    public Toggle unclaimCancelPrintT;
    public Toggle unclaimAllHistory;

    /// <summary>
    /// Set by the AllHistory toggle. When true, PopulateGameHistory shows every loaded ticket
    /// rather than only current-spin tickets and unclaimed wins. The change takes effect on the
    /// next rebuild of the history list.
    /// </summary>
    [Space]
    public bool showAllHistory;

    /// <summary>
    /// Pages of 100 entries, computed by each loader from the reply's totalCount and rounded up:
    /// 250 entries gives 3 pages, 100 gives 1, and 0 gives 0.
    /// </summary>
    public int totalPages;
    /// <summary>
    /// Page shown, counting from 1. History, unclaimed and result lists all share it, so every tab
    /// opener and view handler resets it to 1 together with currentOffset.
    /// </summary>
    public int currentpageNumber;
    public int totalCurrentEntry;
    /// <summary>
    /// Offset sent as the offset query parameter. It moves in steps of 100 together with the page
    /// number, so page 3 pairs with offset 200.
    /// </summary>
    public int currentOffset;

    /// <summary>
    /// Previous/next controls for the three lists. Start wires their buttons to the Change...Page
    /// methods, and EnableBlocker covers them while a page fetch runs. The loaders set the buttons'
    /// interactable state and the page label.
    /// </summary>
    [Space]
    public PageControl hisPageControl;

    public PageControl resPageControl;
    public PageControl unclaimPageControl;
    public int[] tempI;
    /// <summary>
    /// Ticket id carried into the PRINTER_DELETE request. As a field, it keeps its value from one
    /// DeleteTicket call to the next.
    /// </summary>
    private long deleteTicketId;
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    public Text commTotalTxt;
    /// <summary>
    /// Totals rebuilt from zero on every render by PopulateGameHistory and PopulateUnclaimTickets,
    /// then written to the Text fields above. commTotal is a double because each ticket's comm may
    /// be fractional.
    /// </summary>
    private int playTotal;
    private int wonTotal;
    private int endPTotal;
    private double commTotal;
    /// <summary>
    /// Card sprites searched by name in JJResultProcess, which builds names as rank then suit, such
    /// as QD.
    /// </summary>
    public Sprite[] resultImages;

    /// <summary>
    /// Card sprites for FC1, searched by ResultProcess52C, which builds names as suit then rank,
    /// such as CQ or H10.
    /// </summary>
    [Space]
    public Sprite[] resultImagesFC;

    #endregion Member variables

    #region Private methods

    // Use this for initialization
    private void Start()
    {
        // Hides the result loader and wires each page control; on AddListeners, true is the next
        // button and false the previous one. RemoveListeners runs first, so the handlers added
        // here replace whatever the controls already held. The blockers start off so the controls
        // can be used at once.
        resultLoadingPanel.SetActive(false);

        hisPageControl.EnableBlocker(false);
        hisPageControl.RemoveListeners();
        hisPageControl.AddListeners(() => ChangeReportPage(true), true);
        hisPageControl.AddListeners(() => ChangeReportPage(false), false);

        resPageControl.EnableBlocker(false);
        resPageControl.RemoveListeners();
        resPageControl.AddListeners(() => ChangeResultPage(true), true);
        resPageControl.AddListeners(() => ChangeResultPage(false), false);

        unclaimPageControl.EnableBlocker(false);
        unclaimPageControl.RemoveListeners();
        unclaimPageControl.AddListeners(() => ChangeUnclaimedPage(true), true);
        unclaimPageControl.AddListeners(() => ChangeUnclaimedPage(false), false);
    }

    internal void EnablePanel(bool v)
    {
        gameObject.SetActive(v);
    }

    /// <summary>
    /// Moves the history list by one page and fetches that page again with the history calendars'
    /// dates. Example: page 2 of 3 at offset 100 becomes page 3 at offset 200 when increase is
    /// true. If the page cannot move, the same offset is still requested again.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        // Stays disabled until loadData finishes building rows, so the view button cannot start a
        // second history request meanwhile.
        historyViewBtn.interactable = false;
        // The time parameter is midnight of today's local date in milliseconds since 1970-01-01.
        // The "####" format writes it as a bare whole number with no grouping or decimals; a day
        // 19000 days after 1970 gives 1641600000000.
        DateTime date1 = new DateTime(1970, 1, 1);
        var epoch = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = epoch - date1;
        // The calendar strings are used as they are; unlike OnHistoryPressed, there is no fallback
        // when a date is empty.
        string fromDate = gameHistory0.date;
        string toDate = gameHistory1.date;
        Debug.Log(fromDate + " " + toDate);
        if (increase)
        {
            // Next moves only while the page is above 0 and below totalPages, so page 3 of 3 stays
            // at 3 and keeps offset 200.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;

                currentpageNumber++;
            }
        }
        else if (currentpageNumber > 0 && currentpageNumber <= totalPages)
        {
            // Previous is accepted anywhere in 1..totalPages. loadData disables the previous
            // button on page 1, which keeps the page from being stepped down to 0 through the UI.
            Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
            currentOffset -= 100;

            currentpageNumber--;
        }

        string time = timeSpan.TotalMilliseconds.ToString("####");

        string url2 = string.Empty;
        // The game type picks the server game code: TC1, TCC, STW1, JJ1, LC12_1, SC1, FC1 or HR1.
        // A game type not listed leaves url2 empty.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                // The query carries the username from the game controller, the game code, both
                // dates, the midnight time stamp and the offset. The values are concatenated
                // exactly as held.
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(url2);
        // WWW starts the request when it is constructed; the coroutine only polls it for
        // completion.
        WWW url = new WWW(url2);
        // loadData takes over from here. It waits for the reply, replaces the controller's
        // gameHistory, recomputes totalPages, sets the page buttons, rebuilds the rows and lifts
        // the blocker set on the next line.
        StartCoroutine(loadData(url));
        hisPageControl.EnableBlocker(true);
    }

    /// <summary>
    /// Pages the draw result list with the same offset rules as ChangeReportPage. The from and to
    /// dates are both the single resultCalendar's date string, so each request covers the one date
    /// the calendar holds.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        resultViewBtn.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        var epoch = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = epoch - date1;
        string fromDate = resultCalendar.date;
        string toDate = resultCalendar.date;
        Debug.Log(fromDate + " " + toDate);
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;

                currentpageNumber++;
            }
        }
        else if (currentpageNumber > 0 && currentpageNumber <= totalPages)
        {
            Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
            currentOffset -= 100;

            currentpageNumber--;
        }

        // Same midnight time stamp as in ChangeReportPage, so repeated requests on the same day
        // send the same time value.
        string time = timeSpan.TotalMilliseconds.ToString("####");

        string url2 = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(url2);
        WWW url = new WWW(url2);
        // loadResult refills resulthistory, sets the result page buttons and label, and enables
        // resultViewBtn again once the rows are drawn.
        StartCoroutine(loadResult(url));
        resPageControl.EnableBlocker(true);
    }

    /// <summary>
    /// Pages the unclaimed list with the same offset rules, using the two unclaimed calendars. The
    /// reply goes to loadUnclaimedData, which rebuilds the rows through PrepareUnclaimTickets.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        unclaimedViewButton.interactable = false;
        DateTime date1 = new DateTime(1970, 1, 1);
        var epoch = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = epoch - date1;
        string fromDate = unclaimed0.date;
        string toDate = unclaimed1.date;
        Debug.Log(fromDate + " " + toDate);
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;

                currentpageNumber++;
            }
        }
        else if (currentpageNumber > 0 && currentpageNumber <= totalPages)
        {
            Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
            currentOffset -= 100;

            currentpageNumber--;
        }

        string time = timeSpan.TotalMilliseconds.ToString("####");

        string url2 = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(url2);
        WWW url = new WWW(url2);
        // The blocker set next stays up until loadUnclaimedData finishes and lifts it.
        StartCoroutine(loadUnclaimedData(url));
        unclaimPageControl.EnableBlocker(true);
    }

    #region Init function

    /// <summary>
    /// Public setup. When UIManager disables the info panel totals, it hides the play, won and end
    /// total texts; the commission total text keeps its state. It then leaves the panel inactive
    /// until a tab opener shows it.
    /// </summary>
    public void Init()
    {
        if (UIManager.Instance.DisableInfoPanelTotals)
        {
            playTotalT.gameObject.SetActive(false);
            wonTotalT.gameObject.SetActive(false);
            endPTotalT.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    #endregion Init function

    #region Public Methods

    /// <summary>
    /// Row click handler: it stores the ticket and enables the action buttons that fit its state.
    /// It works on the history-tab buttons while historyTab is active and on the unclaimed-tab
    /// buttons otherwise. Example: ticket 57 with an empty luckyNo and winChips 0 ends with claim
    /// off and cancel on.
    /// </summary>
    internal void GHClicked(string ticket)
    {
        selectedTicket = ticket;
        // Details is enabled before the ticket is checked, so it turns on even for an empty
        // string. DetailsPressed then opens an empty overlay when no ticket matches.
        detailsBtn.interactable = true;
        if (!string.IsNullOrEmpty(ticket))
        {
            Aptitude.GameController gC = Aptitude.GameController.Instance;
            if (historyTab.activeSelf)
            {
                foreach (GameHistory gh in gC.gameHistory)
                {
                    // int.Parse runs once for each loaded ticket and throws FormatException if the
                    // ticket string is not numeric. Every matching ticket is applied in turn, so
                    // if ids repeat, the last match decides the buttons.
                    if (gh.ticketId == int.Parse(ticket))
                    {
                        // An empty luckyNo means no result has been drawn yet, and only then is
                        // cancel offered. A drawn ticket starts with both buttons off.
                        if (gh.luckyNo == string.Empty)
                        {
                            claimButtonGH.interactable = false;
                            cancelButtonGH.interactable = true;
                        }
                        else
                        {
                            claimButtonGH.interactable = false;
                            cancelButtonGH.interactable = false;
                        }
                        // This check runs after the luckyNo one and overrides it, so a drawn,
                        // unclaimed, uncancelled win ends with claim and claim-all on and cancel
                        // off. A claimed win ends with both off, and any other state keeps what
                        // the luckyNo check chose.
                        if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
                        {
                            allClaimGH.interactable = true;
                            claimButtonGH.interactable = true;
                            cancelButtonGH.interactable = false;
                        }
                        else if (gh.winChips > 0 && gh.claimed == true && gh.cancelled == false)
                        {
                            claimButtonGH.interactable = false;
                            cancelButtonGH.interactable = false;
                        }
                    }
                }
            }
            else
            {
                // Same rules applied to the unclaimed tab's buttons. Both tabs read the same
                // shared gameHistory list.
                foreach (GameHistory gh in gC.gameHistory)
                {
                    if (gh.ticketId == int.Parse(ticket))
                    {
                        if (gh.luckyNo == string.Empty)
                        {
                            claimButton_UC_GH.interactable = false;
                            cancelButton_UC_GH.interactable = true;
                        }
                        else
                        {
                            claimButton_UC_GH.interactable = false;
                            cancelButton_UC_GH.interactable = false;
                        }
                        if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
                        {
                            allClaimButton_UC_GH.interactable = true;
                            claimButton_UC_GH.interactable = true;
                            cancelButton_UC_GH.interactable = false;
                        }
                        else if (gh.winChips > 0 && gh.claimed == true && gh.cancelled == false)
                        {
                            claimButton_UC_GH.interactable = false;
                            cancelButton_UC_GH.interactable = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the rules tab and marks its button as pressed. reportBtn is enabled again here, as in
    /// the other tab openers.
    /// </summary>
    public void OnRulesPressed()
    {
        reportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = tabPressedSprite;
        reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
        payBtn.GetComponent<Image>().sprite = tabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(true, false, false, false, false, false);
    }

    /// <summary>
    /// Toggle handler that copies the toggle into UIManager's claimPrint flag. OnCloseInfoDialog
    /// saves that flag to PlayerPrefs when the panel closes.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }

    /// <summary>
    /// Same for cancelPrint; the value is saved to PlayerPrefs on close.
    /// </summary>
    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }

    /// <summary>
    /// Records the flag only; the history list shows the change on its next rebuild.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }

    /// <summary>
    /// Switches to the pay check tab without rebuilding it. The slips shown are those
    /// PreparePayslip built the last time OnInfoPressed ran for TC1 or TC2.
    /// </summary>
    public void OnPayCheckPressed()
    {
        payBtn.GetComponent<Image>().sprite = tabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
        reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false);
    }

    /// <summary>
    /// Lets the Report component on reportPanel run its own open logic first, then marks the report
    /// tab as pressed and shows only the report panel.
    /// </summary>
    public void OnReportPressed()
    {
        reportPanel.GetComponent<Report>().OnReportPressed();
        if (payBtn)
        {
            payBtn.GetComponent<Image>().sprite = tabNormalSprite;
        }
        rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
        reportBtn.GetComponent<Image>().sprite = tabPressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
        TabsActivate(false, false, false, false, true, false);
    }

    #endregion Public Methods

    #region Data Loading Coroutines

    /// <summary>
    /// Returns the reply text once the request has finished, and the literal "not loaded"
    /// otherwise. The loaders call it only after waiting for isDone, so they always get the reply
    /// text.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        return "not loaded";
    }

    /// <summary>
    /// Coroutine behind every history load. It polls isDone once per frame, parses the reply with
    /// LitJson, and rebuilds Aptitude.GameController's gameHistory from the data array. The
    /// explicit casts on each entry must match the JSON value types, or LitJson throws. That
    /// exception ends the coroutine before the blocker, loading panel and view button are restored.
    /// </summary>
    private IEnumerator loadData(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }
        data = jsonData(url);
        JsonData readerData = JsonMapper.ToObject(data);
        // The shared list is cleared before parsing. From here on, the ticket actions and the
        // details views see only this page's tickets.
        Aptitude.GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData jsonData2 = readerData["data"];
        // Counts pages of 100 by repeated subtraction and rounds the remainder up: 250 goes to 150
        // (1 page), then 50 (2 pages), and the remaining 50 adds a third.
        int totalEntrys = (int)readerData["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys = totalEntrys - 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < jsonData2.Count; i++)
        {
            int ticketId = (int)jsonData2[i]["ticketId"];
            int playedChips = (int)jsonData2[i]["playedChips"];
            int winChips = (int)jsonData2[i]["winChips"];
            bool claimed = (bool)jsonData2[i]["claimed"];
            int gameId = (int)jsonData2[i]["gameId"];
            // stokezPoints may arrive as a JSON int or as a double, and casting to the wrong one
            // throws in LitJson. The type is therefore checked first, and both forms are stored as
            // a double.
            double comm = jsonData2[i]["stokezPoints"].IsInt ? (int)jsonData2[i]["stokezPoints"] : (double)jsonData2[i]["stokezPoints"];

            string luckyNo = (string)jsonData2[i]["luckyNo"];
            int bonusSpinVal = (int)jsonData2[i]["bonusSpinVal"];
            string spinTime = (string)jsonData2[i]["spinTime"];
            string ticketTime = (string)jsonData2[i]["ticketTime"];
            bool cancelled = (bool)jsonData2[i]["cancelled"];
            List<Bets> BetS = new List<Bets>();
            List<Bets> BetD = new List<Bets>();
            List<Bets> BetT = new List<Bets>();
            // The numeric game id is shown with a two-letter code inserted at its midpoint. For
            // TC1 and TC2, 123456 splits at 3 into 123 and 456 and becomes 123TC456. An odd length
            // such as 12345 splits at 2 and becomes 12TC345.
            string gameID = gameId.ToString();
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                case UIManager.GameType.TC2:
                    int c = gameID.Length / 2;
                    string gameIDB = gameID.Substring(0, c);
                    string gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "TC" + gameIDE;
                    break;

                case UIManager.GameType.GameS2W_P:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "SW" + gameIDE;
                    break;

                case UIManager.GameType.GameJJ:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "JJ" + gameIDE;
                    break;

                case UIManager.GameType.LC12_1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "LC" + gameIDE;
                    break;

                case UIManager.GameType.SC1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "SC" + gameIDE;
                    break;

                case UIManager.GameType.FC1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "FC" + gameIDE;
                    break;

                case UIManager.GameType.TEZ1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "TZ" + gameIDE;
                    break;
            }

            // Bets are grouped by seat length: one character as single, two as double, three as
            // triple. A seat of any other length is read but not stored.
            for (int j = 0; j < jsonData2[i]["bets"].Count; j++)
            {
                {
                    string seatNo = (string)jsonData2[i]["bets"][j]["seatNo"];
                    int chips = (int)jsonData2[i]["bets"][j]["chips"];
                    int prize = (int)jsonData2[i]["bets"][j]["prize"];
                    Bets b = new Bets(seatNo, chips, prize);
                    if (seatNo.Length == 1)
                    {
                        BetS.Add(b);
                    }
                    else if (seatNo.Length == 2)
                    {
                        BetD.Add(b);
                    }
                    else if (seatNo.Length == 3)
                    {
                        BetT.Add(b);
                    }
                }
            }
            // Each group is ordered by the numeric value of its seat, so 9 comes before 10 in the
            // details view.
            BetS = sort(BetS);
            BetD = sort(BetD);
            BetT = sort(BetT);

            List<GroupBets> GB = new List<GroupBets>();

            // Group bets keep the server's order. Their prize is read as an int and widened to a
            // double.
            for (int k = 0; k < jsonData2[i]["groupBets"].Count; k++)
            {
                {
                    string group = (string)jsonData2[i]["groupBets"][k]["group"];
                    string seatNo = (string)jsonData2[i]["groupBets"][k]["seatNo"];

                    int chips = (int)jsonData2[i]["groupBets"][k]["chips"];
                    double prize = (int)jsonData2[i]["groupBets"][k]["prize"];
                    GroupBets b = new GroupBets(group, seatNo, chips, prize);
                    GB.Add(b);
                }
            }

            GameHistory t = new GameHistory(gameID, playedChips, winChips, claimed, ticketId, BetS, BetD, BetT, luckyNo, bonusSpinVal, spinTime, ticketTime, cancelled, comm, GB);

            Aptitude.GameController.Instance.gameHistory.Add(t);
        }

        // Page buttons follow the loaded count and the page number. With more than one ticket:
        // page 1 of several enables only next, page 1 of 1 enables neither, the last page of
        // several enables only previous, and any middle page enables both. With zero or one ticket
        // both buttons are disabled.
        if (Aptitude.GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = false;
            }
            else
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            hisPageControl.decreaseBtn.interactable = false;
            hisPageControl.increaseBtn.interactable = false;
            hisPageControl.pageNumberTxt.text = "0";
        }

        // Written after the branch above, so the label always ends up showing currentpageNumber.
        hisPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        hisPageControl.EnableBlocker(false);
        // Rows are built before the view button comes back. PopulateGameHistory hides the loading
        // panel when it finishes.
        PrepareGameHistory();
        historyViewBtn.interactable = true;
    }

    /// <summary>
    /// Same parsing as loadData for the unclaimed endpoint, writing into the same shared
    /// gameHistory list. Here bet prizes are stored as double, and the reply ends with the
    /// unclaimed page control and PrepareUnclaimTickets.
    /// </summary>
    private IEnumerator loadUnclaimedData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
        {
            yield return null;
        }
        // A local string holds the reply, so the data field keeps the last history or result
        // reply.
        string data = jsonData(url);
        JsonData readerData = JsonMapper.ToObject(data);
        // Clearing the shared list here also replaces any history page loaded earlier, so ticket
        // actions now search only unclaimed results.
        Aptitude.GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData jsonData2 = readerData["data"];
        int totalEntrys = (int)readerData["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys = totalEntrys - 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < jsonData2.Count; i++)
        {
            int ticketId = (int)jsonData2[i]["ticketId"];
            int playedChips = (int)jsonData2[i]["playedChips"];
            int winChips = (int)jsonData2[i]["winChips"];
            bool claimed = (bool)jsonData2[i]["claimed"];
            int gameId = (int)jsonData2[i]["gameId"];
            double comm = jsonData2[i]["stokezPoints"].IsInt ? (int)jsonData2[i]["stokezPoints"] : (double)jsonData2[i]["stokezPoints"];
            string luckyNo = (string)jsonData2[i]["luckyNo"];
            int bonusSpinVal = (int)jsonData2[i]["bonusSpinVal"];
            string spinTime = (string)jsonData2[i]["spinTime"];
            string ticketTime = (string)jsonData2[i]["ticketTime"];
            bool cancelled = (bool)jsonData2[i]["cancelled"];
            List<Bets> BetS = new List<Bets>();
            List<Bets> BetD = new List<Bets>();
            List<Bets> BetT = new List<Bets>();
            string gameID = gameId.ToString();
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                case UIManager.GameType.TC2:
                    int c = gameID.Length / 2;
                    string gameIDB = gameID.Substring(0, c);
                    string gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "TC" + gameIDE;
                    break;

                case UIManager.GameType.GameS2W_P:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "SW" + gameIDE;
                    break;

                case UIManager.GameType.GameJJ:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "JJ" + gameIDE;
                    break;

                case UIManager.GameType.LC12_1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "LC" + gameIDE;
                    break;

                case UIManager.GameType.SC1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "SC" + gameIDE;
                    break;

                case UIManager.GameType.FC1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "FC" + gameIDE;
                    break;

                case UIManager.GameType.TEZ1:
                    c = gameID.Length / 2;
                    gameIDB = gameID.Substring(0, c);
                    gameIDE = gameID.Substring(c, gameID.Length - c);
                    gameID = gameIDB + "TZ" + gameIDE;
                    break;
            }

            for (int j = 0; j < jsonData2[i]["bets"].Count; j++)
            {
                {
                    string seatNo = (string)jsonData2[i]["bets"][j]["seatNo"];
                    int chips = (int)jsonData2[i]["bets"][j]["chips"];
                    // Here the bet prize is read from an int and held as a double before it
                    // reaches the Bets constructor.
                    double prize = (int)jsonData2[i]["bets"][j]["prize"];
                    Bets b = new Bets(seatNo, chips, prize);
                    if (seatNo.Length == 1)
                    {
                        BetS.Add(b);
                    }
                    else if (seatNo.Length == 2)
                    {
                        BetD.Add(b);
                    }
                    else if (seatNo.Length == 3)
                    {
                        BetT.Add(b);
                    }
                }
            }
            BetS = sort(BetS);
            BetD = sort(BetD);
            BetT = sort(BetT);

            List<GroupBets> GB = new List<GroupBets>();

            for (int k = 0; k < jsonData2[i]["groupBets"].Count; k++)
            {
                {
                    string group = (string)jsonData2[i]["groupBets"][k]["group"];
                    string seatNo = (string)jsonData2[i]["groupBets"][k]["seatNo"];

                    int chips = (int)jsonData2[i]["groupBets"][k]["chips"];
                    double prize = (int)jsonData2[i]["groupBets"][k]["prize"];
                    GroupBets b = new GroupBets(group, seatNo, chips, prize);
                    GB.Add(b);
                }
            }

            GameHistory t = new GameHistory(gameID, playedChips, winChips, claimed, ticketId, BetS, BetD, BetT, luckyNo, bonusSpinVal, spinTime, ticketTime, cancelled, comm, GB);

            Aptitude.GameController.Instance.gameHistory.Add(t);
        }

        // Same page button rules as in loadData, applied to the unclaimed page control.
        if (Aptitude.GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                unclaimPageControl.decreaseBtn.interactable = false;
                unclaimPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                unclaimPageControl.decreaseBtn.interactable = false;
                unclaimPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                unclaimPageControl.decreaseBtn.interactable = true;
                unclaimPageControl.increaseBtn.interactable = false;
            }
            else
            {
                unclaimPageControl.decreaseBtn.interactable = true;
                unclaimPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            unclaimPageControl.decreaseBtn.interactable = false;
            unclaimPageControl.increaseBtn.interactable = false;
            unclaimPageControl.pageNumberTxt.text = "0";
        }
        // Written after the branch, so the label always shows the current page number.
        unclaimPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        unclaimPageControl.EnableBlocker(false);
        unclaimedViewButton.interactable = true;
        PrepareUnclaimTickets();
    }

    #endregion Data Loading Coroutines

    /// <summary>
    /// Parses a seat for sorting. Text that is not a number, and null, both become 0 through
    /// TryParse and so sort ahead of any positive seat.
    /// </summary>
    private int parseStrin(string data)
    {
        int v;
        int.TryParse(data, out v);
        return v;
    }

    /// <summary>
    /// In-place bubble sort by numeric seat. Each pass moves the largest remaining seat to the end,
    /// and seats that compare equal keep their order. It returns the same list it was given; seats
    /// 10, 2, 7 become 2, 7, 10.
    /// </summary>
    public List<Bets> sort(List<Bets> bets)
    {
        for (int i = 1; i <= bets.Count; i++)
        {
            for (int j = 0; j < bets.Count - i; j++)
            {
                if (parseStrin(bets[j].seatNo) > parseStrin(bets[j + 1].seatNo))
                {
                    Bets k = bets[j];
                    bets[j] = bets[j + 1];
                    bets[j + 1] = k;
                }
            }
        }
        return bets;
    }

    /// <summary>
    /// The same bubble sort over an int array, ascending and in place. The array returned is the
    /// argument itself, so the caller's array is reordered.
    /// </summary>
    public int[] bubblesort(int[] values)
    {
        for (int i = 1; i <= values.Length; i++)
        {
            for (int j = 0; j < values.Length - i; j++)
            {
                if (values[j] > values[j + 1])
                {
                    int t = values[j];
                    values[j] = values[j + 1];
                    values[j + 1] = t;
                }
            }
        }
        return values;
    }

    #region Public Methods (Continued)

    /// <summary>
    /// Opens the unclaimed tab and loads page 1. With useDate false, the unclaimed calendars are
    /// reset and both ends of the range are today's midnight stamp. With useDate true, the
    /// calendars' dates are used, and an empty one falls back to that stamp. The print toggles are
    /// synced from UIManager before the request.
    /// </summary>
    public void OnUnclaimedPressed(bool useDate = false)
    {
        currentOffset = 0;
        currentpageNumber = 1;
        if (!useDate)
        {
            unclaimed0.Reset();
            unclaimed1.Reset();
        }
        reportBtn.interactable = true;
        unclaimedViewButton.interactable = false;
        DateTime date = new DateTime(1970, 1, 1);
        var toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan2 = toDate - date;
        // The toggles mirror UIManager's flags each time the tab opens, so a change made on the
        // history tab shows here too.
        if (UIManager.Instance.claimPrint)
        {
            unclaimClaimPrintT.isOn = true;
        }
        else
        {
            unclaimClaimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            unclaimCancelPrintT.isOn = true;
        }
        else
        {
            unclaimCancelPrintT.isOn = false;
        }
        // Default range: both ends are the same midnight value that is also sent as time, for
        // example 1641600000000 three times in one URL.
        string fromDate = timeSpan2.TotalMilliseconds.ToString("####");
        string toDateStamp = timeSpan2.TotalMilliseconds.ToString("####");
        if (useDate)
        {
            fromDate = unclaimed0.date;
            toDateStamp = unclaimed1.date;
        }
        // An empty calendar date falls back to the midnight stamp, so this request always carries
        // both dates.
        if (fromDate == string.Empty)
        {
            fromDate = timeSpan2.TotalMilliseconds.ToString("####");
        }
        if (toDateStamp == string.Empty)
        {
            toDateStamp = timeSpan2.TotalMilliseconds.ToString("####");
        }

        currentOffset = 0;
        currentpageNumber = 1;

        // Stays visible until PopulateUnclaimTickets finishes, or for good if parsing fails.
        unclaimedLoadingPanel.SetActive(true);

        string url2 = string.Empty;
        string time = timeSpan2.TotalMilliseconds.ToString("####");
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;
        }

        WWW url = new WWW(url2);
        // The panel is switched on before StartCoroutine because Unity will not start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(loadUnclaimedData(url));

        historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabPressedSprite;
        payBtn.GetComponent<Image>().sprite = tabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
        reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
        // Only the unclaimed tab root is made visible; the tab sprites above already mark its
        // button as pressed.
        TabsActivate(false, false, false, false, false, true);
    }

    /// <summary>
    /// View handler for the unclaimed date range. It restarts at page 1, hides child 0 of each
    /// unclaimed calendar, and sends the calendars' dates without the empty-date fallback that
    /// OnUnclaimedPressed applies. The loading panel stays up until PopulateUnclaimTickets runs.
    /// </summary>
    public void ViewUnclaimTicketPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;
        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);
        string fromDate = unclaimed0.date;
        string toDate = unclaimed1.date;
        string url2 = string.Empty;
        DateTime date = new DateTime(1970, 1, 1);
        var toDateStamp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan2 = toDateStamp - date;
        string time = timeSpan2.TotalMilliseconds.ToString("####");
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/unclaimedList.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        WWW url = new WWW(url2);
        StartCoroutine(loadUnclaimedData(url));
    }

    /// <summary>
    /// Opens the history tab and loads page 1 from the printerGameResult endpoint. It uses the same
    /// date defaults as OnUnclaimedPressed, applied to the history calendars. OnInfoPressed calls
    /// it with false for every listed game type except TC1 and TC2, so opening the panel shows
    /// today's tickets.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        currentpageNumber = 1;
        currentOffset = 0;
        if (!useDate)
        {
            gameHistory0.Reset();
            gameHistory1.Reset();
        }
        historyViewBtn.interactable = false;
        currentOffset = 0;
        currentpageNumber = 1;
        reportBtn.interactable = true;
        DateTime date = new DateTime(1970, 1, 1);
        var toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan2 = toDate - date;

        // Both ends default to today's midnight stamp; with useDate, the calendar dates replace
        // them below.
        string fromDate = timeSpan2.TotalMilliseconds.ToString("####");
        string toDateStamp = timeSpan2.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDate = gameHistory0.date;
            toDateStamp = gameHistory1.date;
        }
        if (fromDate == string.Empty)
        {
            fromDate = timeSpan2.TotalMilliseconds.ToString("####");
        }
        if (toDateStamp == string.Empty)
        {
            toDateStamp = timeSpan2.TotalMilliseconds.ToString("####");
        }

        // Syncs the history-tab print toggles with UIManager's flags before the list loads.
        if (UIManager.Instance.claimPrint)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }
        string time = timeSpan2.TotalMilliseconds.ToString("####");
        // Stays up until PopulateGameHistory finishes.
        gameHistoryLoadingPanel.SetActive(true);

        string url2 = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDateStamp + "&time=" + time + "&offset=" + currentOffset;
                break;
        }

        WWW url = new WWW(url2);
        Debug.Log(url2);
        StartCoroutine(loadData(url));

        historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
        reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
        payBtn.GetComponent<Image>().sprite = tabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false, false);
    }

    /// <summary>
    /// View handler for both date-range tabs, restarting at page 1. With history true, it reloads
    /// the history list from the two history calendars and hides child 0 of each. With history
    /// false, it reloads results using resultCalendar for both ends and hides that calendar's child
    /// 0. The history URLs for LC12_1, SC1, FC1 and TEZ1, and all result URLs here, carry no offset
    /// parameter.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        currentOffset = 0;
        currentpageNumber = 1;
        // Read before the branch. The result path replaces fromDate and sends it as both ends, so
        // toDate goes unused there.
        string fromDate = gameHistory0.date;
        string toDate = gameHistory1.date;
        string url2 = string.Empty;

        DateTime date1 = new DateTime(1970, 1, 1);
        var epoch = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = epoch - date1;
        string time = timeSpan.TotalMilliseconds.ToString("####");

        if (history)
        {
            historyViewBtn.interactable = false;
            gameHistoryLoadingPanel.SetActive(true);
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.TC2:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.GameS2W_P:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.GameJJ:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.LC12_1:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                    break;

                case UIManager.GameType.SC1:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                    break;

                case UIManager.GameType.FC1:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                    break;

                case UIManager.GameType.TEZ1:
                    url2 = "http://games.example/admin/api/printerGameResult.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                    break;
            }
            WWW url = new WWW(url2);
            StartCoroutine(loadData(url));
        }
        else
        {
            resultViewBtn.interactable = false;
            resultLoadingPanel.SetActive(true);
            // The result path reads the single resultCalendar and sends its date as both from and
            // to.
            fromDate = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.TC2:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.GameS2W_P:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.GameJJ:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.LC12_1:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.SC1:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.FC1:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;

                case UIManager.GameType.TEZ1:
                    url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + time;
                    break;
            }
            WWW url = new WWW(url2);
            StartCoroutine(loadResult(url));
        }
    }

    /// <summary>
    /// Result coroutine that parses each entry's draw time, lucky number and bonus value into
    /// resulthistory. Here bonusSpinVal is cast as a string, so this endpoint must send it as text.
    /// "1" becomes "K", and any other value v becomes v followed by K, so "2" gives "2K".
    /// </summary>
    private IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }
        // Cleared only after the reply arrives, so the old results stay in the list during the
        // wait.
        resulthistory.Clear();
        data = jsonData(url);
        JsonData readerData = JsonMapper.ToObject(data);

        totalCurrentEntry = 0;
        JsonData jsonData2 = readerData["data"];
        // Counts pages the same way as loadData: 250 entries give 3 pages.
        int totalEntrys = (int)readerData["totalCount"];
        totalPages = 0;

        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys = totalEntrys - 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < jsonData2.Count; i++)
        {
            string drawTime = (string)jsonData2[i]["spinTime"];
            string LN = (string)jsonData2[i]["luckyNo"];
            string PSV = (string)jsonData2[i]["bonusSpinVal"];
            string v;
            if (PSV == "1")
            {
                v = "K";
            }
            else
            {
                v = PSV + "K";
            }
            ResultHistory f = new ResultHistory(drawTime, LN, v);
            resulthistory.Add(f);
        }

        // Same page button rules as loadData, applied to the result page control.
        if (resulthistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                resPageControl.decreaseBtn.interactable = false;
                resPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                resPageControl.decreaseBtn.interactable = false;
                resPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                resPageControl.decreaseBtn.interactable = true;
                resPageControl.increaseBtn.interactable = false;
            }
            else
            {
                resPageControl.decreaseBtn.interactable = true;
                resPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            resPageControl.decreaseBtn.interactable = false;
            resPageControl.increaseBtn.interactable = false;
            resPageControl.pageNumberTxt.text = "0";
        }

        Debug.Log(totalPages + " Total pages");

        resPageControl.pageNumberTxt.text = currentpageNumber.ToString();

        resPageControl.EnableBlocker(false);
        // Rows are drawn before resultViewBtn comes back. PopulateResultHistory hides the result
        // loading panel.
        PrepareResultHistory();
        resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the result tab. It resets resultCalendar and the paging, then loads results for the
    /// calendar's date as both ends of the range. The tab root is switched before the request, and
    /// the tab sprites after it.
    /// </summary>
    public void OnResultPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;
        resultCalendar.Reset();
        resultViewBtn.interactable = false;
        reportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);
        TabsActivate(false, false, false, true, false, false);
        string url2 = string.Empty;

        DateTime date1 = new DateTime(1970, 1, 1);
        var epoch = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = epoch - date1;
        string time = timeSpan.TotalMilliseconds.ToString("####");
        string fromDate = resultCalendar.date;
        string toDate = resultCalendar.date;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TC2:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "TCC" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "STW1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameJJ:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "JJ1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.LC12_1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "LC12_1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                break;

            case UIManager.GameType.SC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "SC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                break;

            case UIManager.GameType.FC1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "FC1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                break;

            case UIManager.GameType.TEZ1:
                url2 = "http://games.example/admin/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=" + "HR1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + time;
                break;
        }

        WWW url = new WWW(url2);
        Debug.Log(url2);
        StartCoroutine(loadResult(url));

        reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
        payBtn.GetComponent<Image>().sprite = tabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = tabPressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
    }

    /// <summary>
    /// Sends a claim for the selected ticket as the PRINTER_CLAIM_TICKET extension request, with
    /// cmd claim_ticket and the id as a long. It does not check whether the ticket holds a pending
    /// win; GHClicked's button states are what limit when it can be pressed. Both tabs' claim
    /// buttons go off before sending, and a later row click through GHClicked sets them again.
    /// </summary>
    public void ClaimTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            Aptitude.GameController gC = Aptitude.GameController.Instance;
            foreach (GameHistory gh in gC.gameHistory)
            {
                if (gh.ticketId == int.Parse(selectedTicket))
                {
                    claimButtonGH.interactable = false;
                    claimButton_UC_GH.interactable = false;

                    // ticketId is an int, so converting its text to a long always succeeds.
                    string id = gh.ticketId.ToString();

                    Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
                    sfsObject.PutUtfString("cmd", "claim_ticket");
                    sfsObject.PutLong("ticket_id", Convert.ToInt64(id));
                    Aptitude.SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", sfsObject);
                }
            }
        }
    }

    /// <summary>
    /// Claim-all. It records each uncancelled, unclaimed win from the loaded list in
    /// gC.allClaimTickets, then asks the server to claim by date range with
    /// PRINTER_CLAIM_TODAY_TICKETS. The request carries only from_date and to_date from the history
    /// calendars, not the ids.
    /// </summary>
    public void AllClaimTicket()
    {
        Aptitude.GameController gC = Aptitude.GameController.Instance;
        // The list is rebuilt from scratch on each call, so it reflects only the page loaded last.
        gC.allClaimTickets.Clear();
        foreach (GameHistory gh in gC.gameHistory)
        {
            if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
            {
                gC.allClaimTickets.Add(gh.ticketId);
            }
        }
        Debug.Log(gC.allClaimTickets.Count + " all claim length");
        // long.Parse throws FormatException if either calendar date is empty or not numeric. That
        // stops the method after the id list is built but before the request is sent.
        long fromDate = long.Parse(gameHistory0.date);
        long toDate = long.Parse(gameHistory1.date);

        Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
        sfsObject.PutUtfString("cmd", "claim_today_tickets");
        sfsObject.PutLong("from_date", fromDate);
        sfsObject.PutLong("to_date", toDate);
        Aptitude.SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", sfsObject);
    }

    /// <summary>
    /// Reprints the selected ticket through UIManager's printjob, and only when UIManager's Print
    /// flag is set. Each loaded ticket with a matching id is sent as a REPRINT with a third
    /// argument of 0.
    /// </summary>
    public void PrintTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            if (UIManager.Instance.Print)
            {
                foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId == int.Parse(selectedTicket))
                    {
                        UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.REPRINT, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps current linearly onto 0..1 between min and max: 5 in 0..10 gives 0.5, and 15 gives 1.5
    /// because nothing clamps the result. When min equals max, float division by zero gives
    /// infinity, or NaN when current equals min as well.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (current - min) / (max - min);
    }

    /// <summary>
    /// Cancels the selected ticket. A ticket is accepted only if it belongs to the running spin,
    /// meaning its gameId equals the controller's spinID. Otherwise the TICKET_CANCEL_FAILED status
    /// is shown and nothing is sent. The id reaches the PRINTER_DELETE request through the
    /// deleteTicketId field.
    /// </summary>
    public void DeleteTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
            {
                Aptitude.GameController gC = Aptitude.GameController.Instance;
                int c = 0;
                foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId == int.Parse(selectedTicket))
                    {
                        Debug.Log(gh.gameId + " ids " + Aptitude.GameController.Instance.spinID);
                        // Tickets from a finished draw end the method early with the status
                        // message.
                        if (gh.gameId == Aptitude.GameController.Instance.spinID)
                        {
                            // ticketId is an int, so this parse always succeeds and overwrites
                            // deleteTicketId.
                            long.TryParse(gh.ticketId.ToString(), out deleteTicketId);
                        }
                        else
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                            return;
                        }
                    }
                    c++;
                }

                // The id sent is whatever deleteTicketId holds when the scan ends.
                sfsObject.PutLong("ticket_id", deleteTicketId);
                sfsObject.PutUtfString("cmd", "delete");
                Aptitude.SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", sfsObject);
            }
        }
    }

    /// <summary>
    /// Opens the panel for the current game. It enables the report button, turns the all-history
    /// toggle off and blocks the header buttons. TC1 and TC2 open the pay check tab, built from the
    /// bets on the table. Every other listed type opens the history tab and loads today's tickets
    /// through OnHistoryPressed(false). A game type not in the switch changes only the report
    /// button and the toggle.
    /// </summary>
    public void OnInfoPressed()
    {
        if (reportBtn)
        {
            reportBtn.interactable = true;
        }
        if (allHistory)
        {
            allHistory.isOn = false;
        }
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
            case UIManager.GameType.TC2:
                reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                payBtn.GetComponent<Image>().sprite = tabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                // Only the TC types also clear the game's info message text.
                UIManager.Instance.game.GetComponent<Game>().infoTextMsg.text = string.Empty;
                gameObject.SetActive(true);
                TabsActivate(false, true, false, false, false, false);
                betDetailsTab.SetActive(false);
                // The pay check is rebuilt on each open from UIManager's current seat bets.
                PreparePayslip();
                break;

            case UIManager.GameType.GameJJ:
                reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);
                break;

            case UIManager.GameType.GameS2W_P:
                reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);
                break;

            case UIManager.GameType.LC12_1:
                if (reportBtn)
                {
                    reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                }
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);
                break;

            case UIManager.GameType.SC1:
                reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);
                break;

            case UIManager.GameType.FC1:
            case UIManager.GameType.TEZ1:
                reportBtn.GetComponent<Image>().sprite = tabNormalSprite;
                rulesBtn.GetComponent<Image>().sprite = tabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = tabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = tabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = tabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);
                break;
        }
    }

    /// <summary>
    /// Closes the panel. Before that, it saves the two print flags to PlayerPrefs as 1 or 0 under
    /// their keys, so the choice outlives the session. It then lifts the header blocker set by
    /// OnInfoPressed. Hiding the GameObject runs OnDisable, which resets the history calendars.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        if (UIManager.Instance.claimPrint)
        {
            PlayerPrefs.SetInt("KJPGDcl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KJPGDcl", 0);
        }

        if (UIManager.Instance.cancelPrint)
        {
            PlayerPrefs.SetInt("KJPGDccl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KJPGDccl", 0);
        }

        gameObject.SetActive(false);
        UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(false);
    }

    /// <summary>
    /// Builds the pay check from UIManager.seatBetDict, which maps each seat to its bet. A seat's
    /// win is its bet times gC.betPriceMap at the seat's length: if that map gave 90 for length 2,
    /// a bet of 10 on seat 12 would show 900. Seats of length 1, 2 and 3 go to the single, double
    /// and triple rows, and other lengths are not shown.
    /// </summary>
    private void PreparePayslip()
    {
        // All three containers are emptied first, so a section with no bets ends up empty rather
        // than showing stale slips.
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<PayslipSlot> singleSlips = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> doubleSlips = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> tripleSlips = new LinkedList<PayslipSlot>();
        var gC = Aptitude.GameController.Instance;
        Dictionary<string, int> seatingDict = UIManager.Instance.seatBetDict;
        foreach (var seat in seatingDict.Keys)
        {
            var betAmt = seatingDict[seat];
            var priceMultiple = gC.betPriceMap[seat.Length];
            var slot = new PayslipSlot(seat, betAmt, betAmt * priceMultiple);

            switch (seat.Length)
            {
                case 1:
                    singleSlips.AddLast(slot);
                    break;

                case 2:
                    doubleSlips.AddLast(slot);
                    break;

                case 3:
                    tripleSlips.AddLast(slot);
                    break;
            }
        }

        // Sorted numerically with Convert.ToInt32, so 9 comes before 10. A seat that is not a
        // number throws FormatException here.
        List<PayslipSlot> orderdSingle = singleSlips.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> orderdDouble = doubleSlips.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> orderdTriple = tripleSlips.OrderBy(t => Convert.ToInt32(t.seat)).ToList();

        PopulatePaySlip(orderdSingle, 1);
        PopulatePaySlip(orderdDouble, 2);
        PopulatePaySlip(orderdTriple, 3);
    }

    /// <summary>
    /// Sets each tab root active or inactive to match its flag. reportPanel is skipped when it is
    /// unassigned.
    /// </summary>
    private void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report, bool unclaim)
    {
        unclaimTab.SetActive(unclaim);
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        ResultTab.SetActive(result);
        if (reportPanel)
        {
            reportPanel.SetActive(report);
        }
    }

    /// <summary>
    /// Destroys each row under the container's content (child 0 of child 0). Unity defers Destroy
    /// to the end of the frame, so the old rows still exist while new ones are added in the same
    /// frame. The Populate methods place rows by their own counter, not by child count, so the old
    /// rows do not shift the new ones.
    /// </summary>
    private void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Empties the result content, then draws resulthistory into it.
    /// </summary>
    private void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Same content clearing as ClearPayslip, for the result container.
    /// </summary>
    private void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform child in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Renders the shared controller list into the history container. PrepareUnclaimTickets renders
    /// the same list into the unclaimed container.
    /// </summary>
    private void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(Aptitude.GameController.Instance.gameHistory);
    }

    private void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(Aptitude.GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Also used to empty the two bet detail containers before they are refilled.
    /// </summary>
    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Shows the selected ticket's bets on the history detail overlay. It adds one BetDetailsItem
    /// per bet, singles, doubles and triples first and then group bets, stacked downward. If no
    /// loaded ticket matches selectedTicket, the overlay opens cleared but empty.
    /// </summary>
    public void DetailsPressed()
    {
        betDetailsTab.SetActive(true);
        ClearGameHistory(betDetailsConstant);
        GameHistory temp = null;
        foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
        {
            // If ids repeat, the last match is the one shown.
            if (gh.ticketId.ToString() == selectedTicket)
            {
                temp = gh;
            }
        }
        if (temp == null)
        {
            return;
        }
        int itemCount = 0;
        Vector2 itemSize = new Vector2(644, 50);
        List<GameObject> betList = new List<GameObject>();
        // The content height is 50 × 36 per row: 3 bets and 1 group give 50 × (3 + 105 + 1 + 35) =
        // 7200.
        int bets = temp.BetS.Count + temp.BetD.Count + temp.BetT.Count;
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x, itemSize.y * (bets + (bets * 35) + (temp.GroupBs.Count + (temp.GroupBs.Count * 35))));
        // Moved back to the top so the list opens at its first row.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        foreach (Bets t in temp.BetS)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            // BetS holds only one-character seats, so rows here get the "Single : " label. The
            // Double and Triple labels match the next two loops.
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";

            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Rows step down from y = -20 by the slot height plus a 10 gap. With 50-high slots,
            // row 2 sits at -(100 + 20 + 20) = -140. x is 322, half of the 644 content width.
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
        foreach (Bets t in temp.BetD)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
        foreach (Bets t in temp.BetT)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }

        foreach (GroupBets gh in temp.GroupBs)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string ghs = gh.groupID;
            // All icon children start hidden, and only the ones this group needs are shown again.
            for (int k = 0; k < slot.transform.GetChild(0).childCount; k++)
            {
                slot.transform.GetChild(0).GetChild(k).gameObject.SetActive(false);
            }
            // The fourth character of the group id picks the layout. "1" shows one icon for the
            // whole seatNo; anything else splits seatNo on commas and fills the icon children in
            // order, so "01,12" uses children 0 and 1. A group id shorter than four characters
            // makes Substring throw, as does having more parts than icon children.
            if (ghs.Substring(3, 1) == "1")
            {
                slot.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                slot.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gh.seatNo);
            }
            else
            {
                string[] seats = gh.seatNo.Split(',');
                for (int i = 0; i < seats.Length; i++)
                {
                    slot.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
                    slot.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = JJResultProcess(seats[i]);
                }
            }
            // For LC12_1, the row's first child gets the number icon, and four text columns show
            // seat, chips and prize, with the seat written without leading zeros ("07" shows 7).
            // Other games write the group id and seat together as the row label.
            if (UIManager.Instance.gameType == UIManager.GameType.LC12_1)
            {
                slot.transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gh.seatNo);
                slot.transform.GetChild(1).GetComponent<Text>().text = int.Parse(gh.seatNo).ToString();
                slot.transform.GetChild(2).GetComponent<Text>().text = gh.chips.ToString();
                slot.transform.GetChild(3).GetComponent<Text>().text = gh.prize.ToString();
            }
            else
            {
                slot.transform.GetChild(0).GetComponent<Text>().text = ghs + " " + gh.seatNo;
                slot.transform.GetChild(1).GetComponent<Text>().text = gh.chips.ToString();
                slot.transform.GetChild(2).GetComponent<Text>().text = gh.prize.ToString();
            }
            slot.name = gh.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
    }

    /// <summary>
    /// Unclaimed-tab counterpart of DetailsPressed, drawing into betDetailsConstantUC with the same
    /// height formula, row spacing and group layout rules.
    /// </summary>
    public void DetailsPressedUC()
    {
        betDetailsTabUC.SetActive(true);
        ClearGameHistory(betDetailsConstantUC);
        GameHistory temp = null;
        foreach (GameHistory gh in Aptitude.GameController.Instance.gameHistory)
        {
            if (gh.ticketId.ToString() == selectedTicket)
            {
                temp = gh;
            }
        }
        if (temp == null)
        {
            return;
        }
        int itemCount = 0;
        Vector2 itemSize = new Vector2(644, 50);
        List<GameObject> betList = new List<GameObject>();
        // Same 50 × 36 per row height as the history overlay: 2 bets and no groups give 3600.
        int bets = temp.BetS.Count + temp.BetD.Count + temp.BetT.Count;
        betDetailsConstantUC.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x, itemSize.y * (bets + (bets * 35) + (temp.GroupBs.Count + (temp.GroupBs.Count * 35))));
        betDetailsConstantUC.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        foreach (Bets t in temp.BetS)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";

            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
        foreach (Bets t in temp.BetD)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
        foreach (Bets t in temp.BetT)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);
            string type = string.Empty;
            if (t.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (t.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (t.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            slot.transform.GetChild(0).GetComponent<Text>().text = type + t.seatNo;
            slot.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
            slot.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
            slot.name = t.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }

        foreach (GroupBets gh in temp.GroupBs)
        {
            GameObject slot = Instantiate(BetDetailsItem);
            slot.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);
            string ghs = gh.groupID;
            for (int k = 0; k < slot.transform.GetChild(0).childCount; k++)
            {
                slot.transform.GetChild(0).GetChild(k).gameObject.SetActive(false);
            }
            if (ghs.Substring(3, 1) == "1")
            {
                slot.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                slot.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gh.seatNo);
            }
            else
            {
                string[] seats = gh.seatNo.Split(',');
                for (int i = 0; i < seats.Length; i++)
                {
                    slot.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
                    slot.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = JJResultProcess(seats[i]);
                }
            }
            if (UIManager.Instance.gameType == UIManager.GameType.LC12_1)
            {
                slot.transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gh.seatNo);
                slot.transform.GetChild(1).GetComponent<Text>().text = int.Parse(gh.seatNo).ToString();
                slot.transform.GetChild(2).GetComponent<Text>().text = gh.chips.ToString();
                slot.transform.GetChild(3).GetComponent<Text>().text = gh.prize.ToString();
            }
            else
            {
                slot.transform.GetChild(0).GetComponent<Text>().text = ghs + " " + gh.seatNo;
                slot.transform.GetChild(1).GetComponent<Text>().text = gh.chips.ToString();
                slot.transform.GetChild(2).GetComponent<Text>().text = gh.prize.ToString();
            }
            slot.name = gh.seatNo + "D";
            betList.Add(slot);
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(322, -(itemCount * slot.GetComponent<RectTransform>().sizeDelta.y + (itemCount * 10) + 20), 0);
            itemCount++;
        }
    }

    /// <summary>
    /// Turns a number string into GameLC12's icon at index number - 1, so "01" or "1" gives the
    /// first icon. A value of 0, or one above the icon count, raises an index error, and text that
    /// is not a number throws FormatException.
    /// </summary>
    private Sprite LC12ResultProcess(string data)
    {
        Sprite img = null;
        int b = int.Parse(data);
        img = UIManager.Instance.game.GetComponent<GameLC12>().numberIcons[b - 1];
        return img;
    }

    /// <summary>
    /// Lays out one slot per pay slip entry, left to right, in the section's container (1 single, 2
    /// double, 3 triple). The content is 89 wide per slot. Slot n is placed at x = 20 + n × (slot
    /// width + 10), y = -50, so with 89-wide slots the third slot (n = 2) lands at 20 + 178 + 20 =
    /// 218.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int count1 = 0;
        Vector2 itemSize = new Vector2(89, 69);
        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;

            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;

            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;
        }
        foreach (PayslipSlot p in payslipSlots)
        {
            GameObject slot = null;
            // Only sections 1 to 3 create a slot. With any other section and a non-empty list,
            // slot stays null and the next line throws.
            switch (section)
            {
                case 1:
                    slot = Instantiate(paySlipSlotPrefab) as GameObject;
                    slot.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;

                case 2:
                    slot = Instantiate(paySlipSlotPrefab) as GameObject;
                    slot.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;

                case 3:
                    slot = Instantiate(paySlipSlotPrefab) as GameObject;
                    slot.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }
            // NumberTxt, BetTxt and PrizeTxt must exist as children of the prefab. Find returns
            // null otherwise, and the write throws.
            slot.transform.Find("NumberTxt").GetComponent<Text>().text = p.seat;
            slot.transform.Find("BetTxt").GetComponent<Text>().text = p.chip.ToString();
            slot.transform.Find("PrizeTxt").GetComponent<Text>().text = p.winPrize.ToString();
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(20 + (count1 * slot.GetComponent<RectTransform>().sizeDelta.x) + (count1 * 10), -50, 0);
            count1++;
        }
    }

    /// <summary>
    /// Renders the unclaimed tab from the shared list and recomputes the four totals. A ticket is
    /// shown when it is in the current spin and not cancelled, or when it is an uncancelled win not
    /// yet claimed. Current-spin rows leave the win, end, result, commission and draw time columns
    /// blank and add nothing to the totals.
    /// </summary>
    private void PopulateUnclaimTickets(List<GameHistory> gameHistoryList)
    {
        int count = 0;
        int ePTemp = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        // An empty page disables all four unclaimed action buttons. Claim-all and details are set
        // again just below in every case.
        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }

        // The row width comes from the content's current width. The height is 70 per loaded
        // ticket, counting tickets the filter below leaves out.
        Vector2 itemSize = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x, itemSize.y * gameHistoryList.Count);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        Aptitude.GameController gC = Aptitude.GameController.Instance;
        allClaimButton_UC_GH.interactable = false;
        detailsButton_UC_GH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButton_UC_GH.interactable = true;
        }
        foreach (GameHistory gh in gameHistoryList)
        {
            // && binds tighter than ||, so this reads: (current spin and not cancelled) or (not
            // claimed, not cancelled, non-zero win).
            if ((gh.gameId == Aptitude.GameController.Instance.spinID) && !gh.cancelled || (gh.claimed == false && gh.cancelled == false && gh.winChips != 0))
            {
                GameObject slot = Instantiate(gameHistoryPrefab);
                slot.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);
                slot.transform.Find("TicketID").GetComponent<Text>().text = gh.ticketId.ToString();
                slot.transform.Find("BetTxt").GetComponent<Text>().text = gh.playedChips.ToString();
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                    case UIManager.GameType.TC2:
                    case UIManager.GameType.TEZ1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                        // This break leaves the switch, not the loop. The row still gets its
                        // ticket time, name and position after the switch, but skips the totals
                        // and the result columns.
                        if (gh.gameId == Aptitude.GameController.Instance.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            // Cancelled tickets are left out of every total. Commission is summed
                            // and shown only for uncancelled tickets.
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            // The end value is played minus won: played 100 and won 250 gives
                            // -150. endPTotal sums these per ticket, and cancelled tickets show 0.
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                // Claim-all was switched off before the loop, so it ends up on
                                // only if at least one PENDING row is drawn.
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        // The result shows the lucky number and the bonus: bonus 1 writes "-K" and
                        // bonus 3 writes "-3K", so lucky number 25 with bonus 3 reads "25 -3K".
                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    // For this type, wonTotal counts only claimed wins, commission is neither
                    // shown nor summed, and the current-spin branch leaves CommTxt untouched.
                    case UIManager.GameType.GameS2W_P:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                        }
                        if (gh.claimed && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal += ePTemp;
                        }
                        Debug.Log(ePTemp + " ************** " + gh.playedChips + " /// " + gh.winChips);
                        if (!gh.cancelled)
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    // Card games draw the result as an icon built from luckyNo in ResultTxt's
                    // first child and write the bonus text into its second child. Current-spin
                    // rows hide the icon instead.
                    case UIManager.GameType.GameJJ:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    case UIManager.GameType.SC1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    // FC1 builds the icon with the 52-card lookup in ResultProcess52C.
                    case UIManager.GameType.FC1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    // LC12_1 builds the icon with LC12ResultProcess from luckyNo.
                    case UIManager.GameType.LC12_1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;

                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;
                }
                // Set for every row shown, current-spin rows included. Row n sits at y = -(n ×
                // slot height + n × 10), and the row is named by its ticket id.
                slot.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gh.ticketTime;
                slot.name = gh.ticketId.ToString();
                slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                slot.transform.localPosition = new Vector3(0, -(count * slot.GetComponent<RectTransform>().sizeDelta.y + (count * 10)), 0);
                count++;
            }
        }
        // The totals cover only the rows shown on this page, not the full totalCount.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        // Hides the overlay shown by OnUnclaimedPressed or ViewUnclaimTicketPressed.
        unclaimedLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Renders the history tab from the shared list, using the same row rules and totals as
    /// PopulateUnclaimTickets. TEZ1 shares the TC branch and SC1 shares the GameJJ branch, and the
    /// content height uses a fixed 743 by 70 row per loaded ticket.
    /// </summary>
    private void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int count = 0;
        int ePTemp = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        Vector2 itemSize = new Vector2(743, 70);
        Debug.Log("count: " + gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x, itemSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        Aptitude.GameController gC = Aptitude.GameController.Instance;
        // Switched off before the loop and turned back on by the first PENDING row drawn.
        allClaimGH.interactable = false;
        foreach (GameHistory gh in gameHistoryList)
        {
            // With showAllHistory on, every ticket passes the filter, cancelled and claimed ones
            // included, and they show CANCELLED or DONE.
            if ((gh.gameId == Aptitude.GameController.Instance.spinID) && !gh.cancelled || ((gh.claimed == false && gh.cancelled == false && gh.winChips != 0) || showAllHistory))
            {
                GameObject slot = Instantiate(gameHistoryPrefab);
                slot.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                slot.transform.Find("TicketID").GetComponent<Text>().text = gh.ticketId.ToString();
                slot.transform.Find("BetTxt").GetComponent<Text>().text = gh.playedChips.ToString();
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                    case UIManager.GameType.TC2:
                    case UIManager.GameType.TEZ1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                        if (gh.gameId == Aptitude.GameController.Instance.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;

                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimGH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    case UIManager.GameType.GameS2W_P:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                        }
                        // As on the unclaimed tab, this type adds only claimed wins to wonTotal
                        // and keeps commission out of the totals.
                        if (gh.claimed && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal += ePTemp;
                        }
                        Debug.Log(ePTemp + " ************** " + gh.playedChips + " /// " + gh.winChips);
                        if (!gh.cancelled)
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimGH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    // GameJJ and SC1 share this branch, and JJResultProcess picks rank letters by
                    // game type.
                    case UIManager.GameType.GameJJ:
                    case UIManager.GameType.SC1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == Aptitude.GameController.Instance.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimGH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);

                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    case UIManager.GameType.FC1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        if (gh.gameId == Aptitude.GameController.Instance.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimGH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        // FC1 result icons come from the 52-card lookup.
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(gh.luckyNo);

                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;

                    case UIManager.GameType.LC12_1:
                        slot.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;
                        // In its current-spin branch, LC12_1 still fills the draw time, while the
                        // other types blank it.
                        if (gh.gameId == gC.spinID)
                        {
                            slot.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gh.cancelled)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            slot.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);

                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                            break;
                        }
                        slot.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();
                        if (!gh.cancelled)
                        {
                            playTotal += gh.playedChips;
                            commTotal += gh.comm;
                            slot.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();
                        }
                        if (gh.winChips > 0 && !gh.cancelled)
                        {
                            wonTotal += gh.winChips;
                        }
                        if (!gh.cancelled)
                        {
                            ePTemp = (gh.playedChips - gh.winChips);
                            endPTotal = endPTotal + ePTemp;
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = ePTemp.ToString();
                            if (gh.winChips == 0)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else
                            if (gh.claimed == true)
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimGH.interactable = true;
                            }
                        }
                        else
                        {
                            slot.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            slot.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        slot.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                        // An empty luckyNo means no draw yet and gets no sprite and no number, so
                        // int.Parse is never reached with it. Otherwise "07" is shown as 7.
                        slot.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = gh.luckyNo == string.Empty ? null : LC12ResultProcess(gh.luckyNo);
                        string i = gh.luckyNo == string.Empty ? string.Empty : int.Parse(gh.luckyNo).ToString();
                        if (gh.bonusSpinVal == 1)
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = i + " -K";
                        }
                        else
                        {
                            slot.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = i + " -" + gh.bonusSpinVal + "K";
                        }
                        slot.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                        break;
                }
                slot.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gh.ticketTime;
                slot.name = gh.ticketId.ToString();
                slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                slot.transform.localPosition = new Vector3(0, -(count * slot.GetComponent<RectTransform>().sizeDelta.y + (count * 10)), 0);
                count++;
            }
        }
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Maps a two-digit result code to a card sprite. The first digit is the rank and depends on
    /// the game: GameJJ reads 0, 1, 2 as J, Q, K, and SC1 reads 0 to 3 as A, J, Q, K. The second
    /// digit is the suit, with 0 to 3 read as H, S, D, C. The sprite named rank plus suit is
    /// returned, so "12" is QD in GameJJ and JD in SC1; other lengths, or no matching name, give
    /// null.
    /// </summary>
    private Sprite JJResultProcess(string data)
    {
        Sprite img = null;
        if (data.Length == 2)
        {
            string cNo = string.Empty;
            string s = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cNo = "J";
                            break;

                        case "1":
                            cNo = "Q";
                            break;

                        case "2":
                            cNo = "K";
                            break;
                    }
                    break;

                case UIManager.GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            cNo = "A";
                            break;

                        case "1":
                            cNo = "J";
                            break;

                        case "2":
                            cNo = "Q";
                            break;

                        case "3":
                            cNo = "K";
                            break;
                    }
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    s = "H";
                    break;

                case "1":
                    s = "S";
                    break;

                case "2":
                    s = "D";
                    break;

                case "3":
                    s = "C";
                    break;
            }

            // Every sprite is checked, so if names repeat, the last match wins.
            foreach (var image in resultImages)
            {
                if (image.name == cNo + s)
                {
                    img = image;
                }
            }
        }
        return img;
    }

    /// <summary>
    /// Maps FC1 result codes to a card sprite in resultImagesFC. The first character is the suit,
    /// with 0 to 3 read as H, S, D, C, and the rest is a rank index from 0 to 12 for A, 2 to 10, J,
    /// Q, K. The name is suit then rank: "311" gives CQ and "09" gives H10. A code longer than
    /// three characters uses only its second character as the rank, and a one-character code makes
    /// Substring(1, 1) throw.
    /// </summary>
    private Sprite ResultProcess52C(string data)
    {
        string suite = string.Empty;
        string number = string.Empty;
        if (data != string.Empty)
        {
            string suiteCode = data.Substring(0, 1);
            string d = data.Substring(1, 1);
            if (data.Length == 3)
            {
                d = data.Substring(1, 2);
            }
            switch (suiteCode)
            {
                case "0":
                    suite = "H";
                    break;

                case "1":
                    suite = "S";
                    break;

                case "2":
                    suite = "D";
                    break;

                case "3":
                    suite = "C";
                    break;
            }

            switch (d)
            {
                case "0":
                    number = "A";
                    break;

                case "1":
                    number = "2";
                    break;

                case "2":
                    number = "3";
                    break;

                case "3":
                    number = "4";
                    break;

                case "4":
                    number = "5";
                    break;

                case "5":
                    number = "6";
                    break;

                case "6":
                    number = "7";
                    break;

                case "7":
                    number = "8";
                    break;

                case "8":
                    number = "9";
                    break;

                case "9":
                    number = "10";
                    break;

                case "10":
                    number = "J";
                    break;

                case "11":
                    number = "Q";
                    break;

                case "12":
                    number = "K";
                    break;
            }
        }
        Sprite img = null;
        foreach (var image in resultImagesFC)
        {
            if (image.name == suite + number)
            {
                img = image;
            }
        }
        return img;
    }

    /// <summary>
    /// Splits a time string over two lines. Characters 0–8 go on the first line and 10–14 on the
    /// second, and the character at index 9 is dropped, so "ABCDEFGHI JKLMN" becomes "ABCDEFGHI"
    /// and "JKLMN". Input shorter than 15 characters throws ArgumentOutOfRangeException.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string result;
        string temp = data;
        string c = temp.Substring(0, 9);
        string d = temp.Substring(10, 5);
        result = c + "\n" + d;
        return result;
    }

    /// <summary>
    /// Draws one row per result, spaced by the slot's own height plus a 10 gap. SC1 and GameJJ show
    /// a card icon followed by a dash and r.lucky, and FC1 does the same with the 52-card icon.
    /// LC12_1 shows the number icon and the number without leading zeros. Every other type writes
    /// r.result and r.lucky joined by a dash as plain text.
    /// </summary>
    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int count = 0;
        Vector2 itemSize = new Vector2(743, 70);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x, itemSize.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (ResultHistory r in resultHis)
        {
            GameObject slot = Instantiate(resultPrefab);
            slot.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
            slot.transform.Find("Time").GetComponent<Text>().text = r.date.ToString();
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.SC1:
                case UIManager.GameType.GameJJ:
                    slot.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(r.result);
                    slot.transform.Find("Result").GetChild(1).GetComponent<Text>().text = "-" + r.lucky;
                    break;

                case UIManager.GameType.FC1:
                    slot.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(r.result);
                    slot.transform.Find("Result").GetChild(1).GetComponent<Text>().text = "-" + r.lucky;
                    break;

                case UIManager.GameType.LC12_1:
                    // The LC12_1 prefab's Image and Text are switched on explicitly before they
                    // are filled.
                    slot.transform.Find("Result").GetChild(0).GetComponent<Image>().enabled = true;
                    slot.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(r.result);
                    slot.transform.Find("Result").GetChild(1).GetComponent<Text>().enabled = true;
                    slot.transform.Find("Result").GetChild(1).GetComponent<Text>().text = int.Parse(r.result).ToString();
                    break;

                default:
                    slot.transform.Find("Result").GetComponent<Text>().text = r.result + "-" + r.lucky;
                    break;
            }
            // Rows are named by their index with an R suffix: 0R, 1R and so on.
            slot.name = count + "R";
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(0, -(count * slot.GetComponent<RectTransform>().sizeDelta.y + (count * 10)), 0);
            count++;
        }
        // Hides the overlay shown by OnResultPressed or viewResultPressed.
        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Each time the panel is hidden, the two history calendars are reset, so the next open starts
    /// from reset calendars.
    /// </summary>
    private void OnDisable()
    {
        gameHistory0.Reset();
        gameHistory1.Reset();
    }

    /// <summary>
    /// On destruction, removes the pay slip rows and the history rows. The result, unclaimed and
    /// detail containers are not cleared here.
    /// </summary>
    private void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        ClearGameHistory(gameHistoryCont);
    }

    #endregion Public Methods (Continued)

    #endregion Private methods
}
