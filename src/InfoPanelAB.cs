/**
 * This class opens when Info button is pressed
 * It is the parent class of rules tab, payslip tab, game history and result history objects and has references to elements which are specific to rules tab
 */

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SFSLitJson;
using UnityEngine.Networking;
using System;
using Sfs2X.Entities.Data;
using System.Globalization;
using Aptitude;

/// <summary>
/// Unity component behind the info dialog. Each tab handler switches the visible panel through
/// TabsActivate and restyles the tab buttons. Data tabs then build an HTTP query and start a
/// coroutine that polls the request, parses the JSON with LitJson and rebuilds rows under a scroll
/// content object. One set of pagination fields is shared by the history, unclaimed and result
/// tabs, so every entry point for those tabs resets it to page 1 and offset 0.
/// </summary>
public class InfoPanelAB : MonoBehaviour
{
    /// <summary>
    /// The six panels handled by TabsActivate are null-checked there, so any of them may be left
    /// unassigned. The two bet details panels are used directly by OnInfoPressed and the details
    /// methods, so they must be set.
    /// </summary>
    [Header("Info Panel Tabs")]
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject unclaimTab;
    public GameObject resultTab;
    public GameObject betDetailsTab;
    public GameObject betDetailsTabUC;
    public GameObject reportPanel;

    /// <summary>
    /// Date pickers whose date string is sent as fromDate and toDate. AllClaimTicket runs
    /// long.Parse on the history and unclaimed pairs, so their date must hold digits when claiming
    /// all.
    /// </summary>
    [Header("Calenders")]
    public CalendarController resultCalendar;
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;
    [Space]
    public CalendarController unclaimed0;
    public CalendarController unclaimed1;
    [Space]
    public Button resultViewBtn;
    public Button historyViewBtn;
    public Button unclaimedViewButton;

    /// <summary>
    /// Rows are filled by child name through Transform.Find. paySlipSlotPrefab needs NumberTxt,
    /// BetTxt and PrizeTxt. gameHistoryPrefab needs TicketID, BetTxt, GameIdTxt, WonTxt, EndPTxt,
    /// CommTxt, ClaimTxt, ResultTxt, DrawTimeTxt and TicketTimeTxt. resultPrefab needs Time and
    /// Result.
    /// </summary>
    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;
    [Space]
    public GameObject singlePaySlipCont;
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject gameHistoryCont;
    public GameObject unclaimedCont;
    public GameObject resultCont;
    public GameObject betDetailsConstant;
    public GameObject betDetailsConstantUC;

    /// <summary>
    /// Overlays shown when a request starts and hidden at the end of the matching Populate method,
    /// so a failed parse leaves them showing.
    /// </summary>
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;
    public GameObject gameHistoryloadingPanel;
    public GameObject unclaimedLoadingPanel;

    [Header("Buttons")]
    public Button rulesBtn;
    public Button historyBtn;
    public Button unclaimedBtn;
    public Button resultBtn;
    public Button detailsBtn;
    public Button reportBtn;
    public Button paySlipBtn;
    public Transform buttonBG;

    /// <summary>
    /// Action buttons for the history tab. GHClicked and PopulateGameHistory decide which of them
    /// are interactable.
    /// </summary>
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    public Button cancelButtonGH;
    public Button allClaimButtonGH;
    public Button detailsButtonGH;
    [Space]
    [Header("Game History Buttons")]
    public Button claimButton_UC_GH;
    public Button cancelButton_UC_GH;
    public Button allClaimButton_UC_GH;
    public Button detailsButton_UC_GH;
    [Space]
    public Sprite pressedSprite;
    public Sprite normalSprite;
    public Sprite historyPressedSprite;
    public Sprite historyNormalSprite;
    public Sprite payslipPressedSprite;
    public Sprite payslipNormalSprite;
    public Sprite rulesPressedSprite;
    public Sprite rulesNormalSprite;

    /// <summary>
    /// Ticket id, as text, of the row last passed to GHClicked. ClaimTicket, PrintTicket and
    /// DeleteTicket match it with int.Parse; the details methods match it by string comparison.
    /// </summary>
    public string selectedTicket;

    [Header("Roulette")]
    public Image infoBG;
    public Sprite historyBG;
    public Sprite helpBG;

    [Header("Report Components")]
    public CalendarController reportCalender0;
    public CalendarController reportCalender1;
    public Button reportViewBtn;
    public Button reportPrintBtn;

    /// <summary>
    /// Raw response text of the latest request. Each loader overwrites it.
    /// </summary>
    private string data;

    /*game history tab items*/
    public Toggle claimPrintT;
    public Toggle cancelPrintT;
    public Toggle allHistory;
    /*unclaim tab items*/
    [Space]
    public Toggle unclaimClaimPrintT;
    public Toggle unclaimCancelPrintT;
    public Toggle unclaimAllHistory;
    /// <summary>
    /// When true, PopulateGameHistory lists every ticket, not only current-spin tickets and pending
    /// wins. OnInfoPressed sets it to true and the AllHistory toggle can change it.
    /// PopulateUnclaimTickets does not read it.
    /// </summary>
    public bool showAllHistory;


    /// <summary>
    /// Result rows built by loadResult, which clears the list before each parse.
    /// </summary>
    private List<ResultHistory> resulthistory = new List<ResultHistory>();

    [Space]
    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();

    /*for pagination*/
    [Space]
    public int totalPages;
    public int currentpageNumber;
    public int totalCurrentEntry;
    public int currentOffset;

    /// <summary>
    /// Page controls. Start wires their forward and back listeners.
    /// </summary>
    public PageControl hisPageControl;
    public PageControl resPageControl;
    public PageControl unclaimPageControl;

    /*report*/
    public Text reportTimeTxt;

    /// <summary>
    /// Totals written both by the list populate methods and by the report overload of
    /// PopulateGameHistory. PrintReport reads them, so it prints whichever of these ran last.
    /// </summary>
    private double playTotal;
    private double wonTotal;
    private double endPTotal;

    private double totalClaim;
    private double totalUnclaim;

    private double commTotal;

    /// <summary>
    /// Report tab labels. PopulateGameHistory(double…) fills them and CalenderClicked zeroes them.
    /// </summary>
    public Text date;
    public Text userName;
    public Text bet;
    public Text win;
    public Text endPoint;
    public Text commi;
    public Text claim;
    public Text unclaim;
    public Text ntp;
    public Text ntpPer;

    /// <summary>
    /// Display dates that PrintReport copies from the report calendars' dateM.
    /// </summary>
    public string dateF;
    public string dateT;

    private double commiTotal;

    private double totalNtp;
    private double totalNtpPer;

    private string reportData;

    /// <summary>
    /// Ticket id parsed to long and sent with the delete request.
    /// </summary>
    private long ticketLong;

    /// <summary>
    /// Footer totals under the history and unclaimed lists.
    /// </summary>
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;

    public Sprite[] resultImages; //single cards of hearts, spades, diamonds and clubs in JK, QUEEN and KING


    /*report button click*/
    public void OnReportPressed()
    {
        // Opens the report tab and asks for today's figures. Both dates are today's local midnight
        // in milliseconds since the base date, so the first load covers a single day.
        reportTimeTxt.text = string.Empty;

        // Slides the highlight under the report button and keeps its own y.
        if (buttonBG)
            buttonBG.transform.localPosition = new Vector3(reportBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0f);

        //for report panel
        reportCalender0.Reset();
        reportCalender1.Reset();

        // Setting the delegates to null before adding drops handlers left by earlier opens. Each
        // calendar click then calls CalenderClicked exactly once, however often the tab is opened.
        reportCalender0.calenderClicked = null;
        reportCalender1.calenderClicked = null;

        reportCalender0.calenderClicked += CalenderClicked;
        reportCalender1.calenderClicked += CalenderClicked;

        if (infoBG)
            infoBG.sprite = historyBG;

        // Selected-tab styling: its Animator is disabled so the static sprite stays. The other
        // buttons are deselected and told to PlayAnim.
        reportBtn.GetComponent<Animator>().enabled = false;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;

        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = true;

        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        TabsActivate(false, false, false, false, true, false);
        // The view button stays off until loadReportData finishes and turns it back on.
        reportViewBtn.interactable = false;
        // The object must be active before StartCoroutine below, since Unity cannot start a
        // coroutine on an inactive GameObject.
        gameObject.SetActive(true);

        gameSummary.Clear();

        // Midnight of today minus the base date gives whole days in milliseconds. A day two days
        // after the base date gives 172800000. The "####" format prints it as plain digits with no
        // separators.
        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        string uri = "http://games.example/admin/api/playerGames.php?" + "username=" + GameController.Instance.userName + "&fromDate=" + fromDate + "&toDate=" + toDate;
        WWW url = new WWW(uri);

        // The WWW request is sent when it is constructed; the coroutine only polls it until it is
        // done.
        StartCoroutine(loadReportData(url));
    }

    /// <summary>
    /// Called when either report calendar is clicked. It resets every figure to "0" and disables
    /// printing, so printing waits until View loads the new range.
    /// </summary>
    private void CalenderClicked()
    {
        userName.text = GameController.Instance.userName;
        bet.text = "0";
        win.text = "0";
        endPoint.text = "0";
        commi.text = "0";
        claim.text = "0";
        unclaim.text = "0";
        ntp.text = "0";
        ntpPer.text = "0";
        reportPrintBtn.interactable = false;
    }

    /// <summary>
    /// Returns the body once the request is done. Callers in this class only call it after waiting
    /// on isDone, so the fallback string is not reached from them.
    /// </summary>
    private string jsonDataParse(WWW url)
    {
        if (url.isDone)
            return url.text;
        else
            return "not loaded";
    }

    /// <summary>
    /// Report coroutine. It expects one JSON object holding six numeric fields, each read as a
    /// double.
    /// </summary>
    private IEnumerator loadReportData(WWW url)
    {
        // Print stays off until the reply has been parsed and shown.
        reportPrintBtn.interactable = false;

        while (!url.isDone)
            yield return null;

        data = jsonDataParse(url);

        Debug.Log(url.url);

        JsonData json = JsonMapper.ToObject(data);

        double pCs = (double)json["playedChips"];
        double wCs = (double)json["winChips"];
        double claimedC = (double)json["claimedChips"];
        double unclaimedC = (double)json["unClaimedChips"];
        double comm = (double)json["stokezPoints"];
        double ntpC = (double)json["ntp"];

        // Passes the server totals to the overload that derives end point and NTP.
        PopulateGameHistory(pCs, wCs, claimedC, unclaimedC, comm, ntpC);

        // Both buttons come back only after a successful parse. If a cast throws, Unity ends the
        // coroutine and they stay disabled.
        reportViewBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }


    /// <summary>
    /// Maps index 0 to 4 to a room code. Any other index returns string.Empty.
    /// </summary>
    private string GameRoomName(int index)
    {
        string roomName = string.Empty;

        switch (index)
        {
            case 0:
                roomName = "TC1";
                break;

            case 1:
                roomName = "DC1";
                break;

            case 2:
                roomName = "STW1";
                break;

            case 3:
                roomName = "JJ1";
                break;

            case 4:
                roomName = "AB1";
                break;
        }

        return roomName;
    }


    /// <summary>
    /// Queries the result endpoint for rooms 0 through 3 in turn, because the loop stops before
    /// index 4. It waits for each reply before sending the next and appends one summary per row.
    /// </summary>
    private IEnumerator loadDataGH()
    {
        for (int k = 0; k < 4; k++)
        {
            string uri = "http://games.example/admin/api/printerGameResult.php?username=" + GameController.Instance.userName + "&gameName=" + GameRoomName(k);

            Debug.Log(uri);
            WWW url = new WWW(uri);
            while (!url.isDone)
                yield return null;

            data = jsonDataParse(url);

            JsonData json = JsonMapper.ToObject(data);
            Debug.Log("count : " + json.Count);

            // This reply is parsed as a bare array, unlike loadData's object with data and
            // totalCount.
            for (int i = 0; i < json.Count; i++)
            {
                int pCs = (int)json[i]["playedChips"];
                int wCs = (int)json[i]["winChips"];
                int gameIdd = (int)json[i]["gameId"];
                string result = (string)json[i]["luckyNo"];

                List<Bets> betss = new List<Bets>();
                List<Bets> betds = new List<Bets>();
                List<Bets> bettt = new List<Bets>();

                // Inserts "AB" at the midpoint of the numeric id. For 12345: length 5, half 2,
                // giving "12" + "AB" + "345" = "12AB345".
                string gameId = gameIdd.ToString();
                int length = gameId.Length / 2;
                string firstPart = gameId.Substring(0, length);
                string secondPart = gameId.Substring(length, gameId.Length - length);
                gameId = firstPart + "AB" + secondPart;

                int ntp = pCs - wCs;

                // Only gameId, played chips and win chips come from the reply. The other
                // constructor arguments are fixed literals and empty bet lists, and the local ntp
                // is not passed.
                GameSummaryC gameS = new GameSummaryC("gameName", "deviceType", gameId, pCs, wCs, false, 0, betss, betds, bettt, "LN", 1, "drawTime", "ticketTime", false, 0);

                gameSummary.Add(gameS);
            }
        }

        reportViewBtn.interactable = true;
    }


    /// <summary>
    /// Report overload of PopulateGameHistory. It takes the server totals, then derives end point
    /// and NTP itself, so the ntpC argument stored first is replaced.
    /// </summary>
    private void PopulateGameHistory(double playC, double winC, double claimedC, double unclaimedC, double commC, double ntpC)
    {
        playTotal = playC;
        wonTotal = winC;
        endPTotal = 0;
        commiTotal = commC;
        totalClaim = claimedC;
        totalUnclaim = unclaimedC;
        totalNtp = ntpC;
        totalNtpPer = 0;

        GameController controller = GameController.Instance;
        // Example: play 1000, claim 300, commission 50 gives end point 700, NTP 650 and NTP
        // percent 65.
        endPTotal = playTotal - totalClaim;
        totalNtp = endPTotal - commiTotal;
        // The zero check keeps a range with no play from dividing by zero; the percent then shows
        // as 0.00.
        totalNtpPer = playTotal == 0 ? 0 : totalNtp * 100 / playTotal;

        userName.text = controller.userName;
        // "F" prints two decimals in the current culture, so 650 shows as "650.00".
        bet.text = playTotal.ToString("F");
        win.text = wonTotal.ToString("F");
        endPoint.text = endPTotal.ToString("F");
        commi.text = commiTotal.ToString("F");
        claim.text = totalClaim.ToString("F");
        unclaim.text = totalUnclaim.ToString("F");
        ntp.text = totalNtp.ToString("F");
        ntpPer.text = totalNtpPer.ToString("F");

        // The report button is turned back on once figures are shown.
        reportBtn.interactable = true;
    }

    //this function is called when the button inside report tabs constant is pressed
    public void OnViewReportPresed()
    {
        // Queries the report endpoint for the range chosen in the two report calendars.
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        reportViewBtn.interactable = false;

        // Closes each calendar's first child object before sending.
        reportCalender0.transform.GetChild(0).gameObject.SetActive(false);
        reportCalender1.transform.GetChild(0).gameObject.SetActive(false);

        // These locals hide the public dateF and dateT fields, which only PrintReport sets.
        string dateF = reportCalender0.date;
        string dateT = reportCalender1.date;

        string uri = "http://games.example/admin/api/playerGames.php?" + "username=" + GameController.Instance.userName + "&fromDate=" + dateF + "&toDate=" + dateT;
        WWW url = new WWW(uri);

        StartCoroutine(loadReportData(url));
    }

    /// <summary>
    /// Builds the retailer report text from the totals held in the fields and stamps the current
    /// time with the "G" pattern of the current culture. The text is only written to the log and
    /// the time label.
    /// </summary>
    public void PrintReport()
    {
        dateF = reportCalender0.dateM;
        dateT = reportCalender1.dateM;

        reportData = "      RETAILER SALE REPORT" + "\n" +
 "Retailer Name : " + GameController.Instance.userName + "\n" +
 "From Date : " + dateF + "\n" +
 "To Date : " + dateT + "\n" +
 "Sale Point : " + playTotal + "\n" +
 "Win Point : " + wonTotal + "\n" +
 "Claim Point : " + totalClaim + "\n" +
 "Commi Point : " + commiTotal + "\n" +
 "NTP Point : " + totalNtp + "\n" +
 "Report As On : " + "\n" +
 DateTime.Now.ToString("G");

        reportTimeTxt.text = DateTime.Now.ToString("G");
        Debug.Log("              For Amusement Only" + "\n" + "\t   PLAY JACKPOT" + "\n" + reportData);
    }

    // A function to sort bets
    public List<Bets> Sort(List<Bets> a)
    {
        // In-place bubble sort by the whole seat number; it returns the same list. After pass i
        // the last i items are final. Only a strictly greater key swaps, so equal keys keep their
        // order. Example ["12","3"]: 12 > 3 swaps, giving ["3","12"].
        for (int i = 1; i <= a.Count; i++)
        {
            for (int j = 0; j < (a.Count - i); j++)
            {
                if (ParseStrin(a[j].seatNo) > ParseStrin(a[j + 1].seatNo))
                {
                    Bets temp = a[j];
                    a[j] = a[j + 1];
                    a[j + 1] = temp;
                }
            }
        }
        return a;
    }

    /// <summary>
    /// TryParse leaves 0 for a null or non-numeric seat, so such seats compare as 0.
    /// </summary>
    int ParseStrin(string data)
    {
        int result;
        int.TryParse(data, out result);
        return result;
    }

    /// <summary>
    /// Hides the dialog. Showing it again goes through one of the tab handlers.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// RemoveListeners runs first so the listeners added here are the only ones. Each action is
    /// registered with the same flag it passes on, so the true registration pages forward and the
    /// false one pages back.
    /// </summary>
    private void Start()
    {
        resultLoadingPanel.SetActive(false);

        hisPageControl.EnableBlocker(false);
        hisPageControl.RemoveListeners();

        hisPageControl.AddListeners(() =>
        {
            ChangeReportPage(true);
        }, true);

        hisPageControl.AddListeners(() =>
        {
            ChangeReportPage(false);
        }, false);

        resPageControl.EnableBlocker(false);
        resPageControl.RemoveListeners();

        resPageControl.AddListeners(() =>
        {
            ChangeResultPage(true);
        }, true);

        resPageControl.AddListeners(() =>
        {
            ChangeResultPage(false);
        }, false);

        unclaimPageControl.EnableBlocker(false);
        unclaimPageControl.RemoveListeners();

        unclaimPageControl.AddListeners(() =>
        {
            ChangeUnclaimedPage(true);
        }, true);

        unclaimPageControl.AddListeners(() =>
        {
            ChangeUnclaimedPage(false);
        }, false);
    }

    /// <summary>
    /// History tab paging. The page moves only within bounds, then the same calendar range is
    /// requested at the new offset. fromDate is reused as the time parameter (today's midnight in
    /// ms), and toDate is not sent.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        historyViewBtn.interactable = false;

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        string dateF = gameHistory0.date;
        string dateT = gameHistory1.date;

        Debug.Log(dateF + ' ' + dateT);

        if (increase)
        {
            // Forward moves only when 0 < page < totalPages. Example: page 2 of 3 becomes page 3
            // at offset 200.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            // Back moves when 0 < page <= totalPages. Example: page 3 becomes page 2 at offset
            // 100.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        fromDate = diff.TotalMilliseconds.ToString("####");

        string uri = "http://games.example/admin/api/printerGameResult.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + dateF + "&toDate=" + dateT + "&time=" + fromDate + "&offset=" + currentOffset;
        Debug.Log(uri);
        WWW url = new WWW(uri);

        StartCoroutine(loadData(url));

        // Raises the blocker so the page buttons cannot fire again until loadData lowers it.
        hisPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Result tab paging. From and to are both the single result calendar's date; the reply goes to
    /// loadResult.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        resultViewBtn.interactable = false;

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        string dateF = resultCalendar.date;
        string dateT = resultCalendar.date;

        Debug.Log(dateF + ' ' + dateT);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        fromDate = diff.TotalMilliseconds.ToString("####");

        string uri = "http://games.example/admin/api/listTodayGames.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + dateF + "&toDate=" + dateT + "&time=" + fromDate + "&offset=" + currentOffset;
        Debug.Log(uri);
        WWW url = new WWW(uri);

        StartCoroutine(loadResult(url));

        // Raised here and lowered by loadResult.
        resPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Unclaimed tab paging, using the unclaimed calendar range.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        unclaimedViewButton.interactable = false;

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        string dateF = unclaimed0.date;
        string dateT = unclaimed1.date;

        Debug.Log(dateF + ' ' + dateT);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        fromDate = diff.TotalMilliseconds.ToString("####");

        string uri = string.Empty;

        // Same endpoint as OnUnclaimedPressed, with the new offset.
        uri = "http://games.example/admin/api/unclaimedList.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + dateF + "&toDate=" + dateT + "&time=" + fromDate + "&offset=" + currentOffset;

        Debug.Log(uri);
        WWW url = new WWW(uri);

        StartCoroutine(loadUnclaimedData(url));

        // Raised here and lowered by loadUnclaimedData.
        unclaimPageControl.blocker.SetActive(true);
    }

    /*help button click*/
    public void OnRulesPressed()
    {
        // The rules tab loads no data: it only restyles the buttons, switches the background to
        // helpBG and shows the rules panel. The rules button gets no PlayAnim call because it is
        // the selected one.
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        if (infoBG)
            infoBG.sprite = helpBG;

        if (buttonBG)
            buttonBG.transform.localPosition = new Vector3(rulesBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0f);

        reportBtn.interactable = true;

        rulesBtn.GetComponent<Animator>().enabled = false;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = true;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;


        historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        // Plays the chips sound after the info sound played above.
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        gameObject.SetActive(true);

        TabsActivate(true, false, false, false, false, false);
    }

    public void OnPayCheckPressed()
    {

        // Shows the pay slip tab and rebuilds it from the bets held in UIManager.seatBetDict.
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        if (buttonBG)
            buttonBG.transform.localPosition = new Vector3(paySlipBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0f);

        paySlipBtn.GetComponent<Animator>().enabled = false;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        paySlipBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = true;

        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        // The panel is activated before PreparePayslip so its rows are built under an active
        // hierarchy.
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false);

        /*payslip*/

        PreparePayslip();
    }

    /// <summary>
    /// Same logic as jsonDataParse. The loaders below call it only after isDone.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
            return url.text;
        else
            return "not loaded";
    }

    /// <summary>
    /// History coroutine. It expects an object with a data array and a totalCount, and replaces the
    /// shared GameController.Instance.gameHistory with this page.
    /// </summary>
    private IEnumerator loadData(WWW url)
    {

        Debug.Log(url.url);
        while (!url.isDone)
            yield return null;

        data = jsonData(url);

        JsonData json = JsonMapper.ToObject(data);

        // After this clear, the claim, print, delete and details lookups all see only the tickets
        // of this page.
        GameController.Instance.gameHistory.Clear();

        totalCurrentEntry = 0;
        JsonData dummy = json["data"];

        // Page count example: 250 entries loop twice (150, then 50), giving 2, and the remainder
        // 50 adds a third page. 200 gives 1 from the loop plus 1 for the remainder 100. 0 gives 0.
        int totalEntrys = (int)json["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < dummy.Count; i++)
        {
            // Each field is cast to a fixed type (int, double, bool or string), so the reply's
            // types must match or the cast throws.
            int tId = (int)dummy[i]["ticketId"];
            int pCs = (int)dummy[i]["playedChips"];
            int wCs = (int)dummy[i]["winChips"];
            bool claimedd = (bool)dummy[i]["claimed"];
            int gameIdd = (int)dummy[i]["gameId"];
            double comm = (double)dummy[i]["stokezPoints"]; //comm
            string LN = (string)dummy[i]["luckyNo"];
            int PSV = (int)dummy[i]["bonusSpinVal"];
            string drawTime = (string)dummy[i]["spinTime"];
            string ticketTime = (string)dummy[i]["ticketTime"];
            bool canceled = (bool)dummy[i]["cancelled"];

            List<Bets> betss = new List<Bets>();
            List<Bets> betds = new List<Bets>();
            List<Bets> bettt = new List<Bets>();

            string gameId = gameIdd.ToString();
            int length = gameId.Length / 2;
            string firstPart = gameId.Substring(0, length);
            string secondPart = gameId.Substring(length, gameId.Length - length);
            gameId = firstPart + "AB" + secondPart;

            int ntp = pCs - wCs;

            // Bets are split by seat length: 1 goes to singles, 2 to doubles, 3 to triples. Other
            // lengths are dropped.
            for (int p = 0; p < dummy[i]["bets"].Count; p++)
            {
                string ss = (string)dummy[i]["bets"][p]["seatNo"];

                int sc = (int)dummy[i]["bets"][p]["chips"];

                int sp = (int)dummy[i]["bets"][p]["prize"];

                Bets bet1 = new Bets(ss, sc, sp);

                if (ss.Length == 1)
                {
                    betss.Add(bet1);
                }

                else if (ss.Length == 2)
                {
                    betds.Add(bet1);
                }

                else if (ss.Length == 3)
                {
                    bettt.Add(bet1);
                }
            }

            // Each list is ordered with sort, which compares the digit at index 1 of the seat.
            sort(betss);
            sort(betds);
            sort(bettt);
            List<GroupBets> groupbets = new List<GroupBets>();
            // Group bets are kept in the order they arrive.
            for (int p = 0; p < dummy[i]["groupBets"].Count; p++)
            {
                string group = (string)dummy[i]["groupBets"][p]["group"];

                string ss = (string)dummy[i]["groupBets"][p]["seatNo"];

                int sc = (int)dummy[i]["groupBets"][p]["chips"];

                int sp = (int)dummy[i]["groupBets"][p]["prize"];

                GroupBets bet1 = new GroupBets(group, ss, sc, sp);
                groupbets.Add(bet1);
            }

            GameHistory history = new GameHistory(gameId, pCs, wCs, claimedd, tId, betss, betds, bettt, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets);
            GameController.Instance.gameHistory.Add(history);
        }

        // With more than one ticket, the page buttons follow the position: first of several pages
        // means forward only; a single page means neither; the last of several means back only;
        // any other page means both. With zero or one ticket both are off.
        if (GameController.Instance.gameHistory.Count > 1)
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
            // This "0" is overwritten on the next line, so the label always shows
            // currentpageNumber.
            hisPageControl.pageNumberTxt.text = "0";
        }
        hisPageControl.pageNumberTxt.text = currentpageNumber.ToString();

        // Lowers the blocker raised by ChangeReportPage.
        hisPageControl.EnableBlocker(false);

        historyViewBtn.interactable = true;
        // Rows are rebuilt only after the whole list is parsed.
        PrepareGameHistory();
    }

    /// <summary>
    /// Unclaimed coroutine. The reply is parsed as a bare array with no totalCount, so totalPages
    /// is not recomputed here. The page buttons use the value left by the last loadData or
    /// loadResult.
    /// </summary>
    private IEnumerator loadUnclaimedData(WWW url)
    {
        Debug.Log(url.url);

        while (!url.isDone)
            yield return null;

        string jsonData_S = jsonData(url);

        JsonData data = JsonMapper.ToObject(jsonData_S);

        // Replaces the same shared list that the history tab uses.
        GameController.Instance.gameHistory.Clear();

        totalCurrentEntry = 0;

        for (int i = 0; i < data.Count; i++)
        {
            int tId = (int)data[i]["ticketId"];
            int pCs = (int)data[i]["playedChips"];
            int wCs = (int)data[i]["winChips"];
            bool claimedd = (bool)data[i]["claimed"];
            int gameIdd = (int)data[i]["gameId"];
            double comm = (double)data[i]["stokezPoints"]; //comm
            string LN = (string)data[i]["luckyNo"];
            int PSV = (int)data[i]["bonusSpinVal"];
            string drawTime = (string)data[i]["spinTime"];
            string ticketTime = (string)data[i]["ticketTime"];
            bool canceled = (bool)data[i]["cancelled"];

            List<Bets> betss = new List<Bets>();
            List<Bets> betds = new List<Bets>();
            List<Bets> bettt = new List<Bets>();

            string gameId = gameIdd.ToString();
            int length = gameId.Length / 2;
            string firstPart = gameId.Substring(0, length);
            string secondPart = gameId.Substring(length, gameId.Length - length);
            gameId = firstPart + "AB" + secondPart;

            for (int p = 0; p < data[i]["bets"].Count; p++)
            {
                string ss = (string)data[i]["bets"][p]["seatNo"];

                int sc = (int)data[i]["bets"][p]["chips"];

                // The prize is held in a double here, where loadData passes an int.
                double sp = (int)data[i]["bets"][p]["prize"];

                Bets bet1 = new Bets(ss, sc, sp);

                if (ss.Length == 1)
                {
                    betss.Add(bet1);
                }

                else if (ss.Length == 2)
                {
                    betds.Add(bet1);
                }

                else if (ss.Length == 3)
                {
                    bettt.Add(bet1);
                }
            }

            sort(betss);
            sort(betds);
            sort(bettt);
            List<GroupBets> groupbets = new List<GroupBets>();
            for (int p = 0; p < data[i]["groupBets"].Count; p++)
            {
                string group = (string)data[i]["groupBets"][p]["group"];

                string ss = (string)data[i]["groupBets"][p]["seatNo"];

                int sc = (int)data[i]["groupBets"][p]["chips"];

                int sp = (int)data[i]["groupBets"][p]["prize"];

                GroupBets bet1 = new GroupBets(group, ss, sc, sp);
                groupbets.Add(bet1);
            }

            GameHistory history = new GameHistory(gameId, pCs, wCs, claimedd, tId, betss, betds, bettt, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets);
            GameController.Instance.gameHistory.Add(history);
        }

        // Same page button rules as loadData, applied to the unclaimed control.
        if (GameController.Instance.gameHistory.Count > 1)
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

        unclaimPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        unclaimPageControl.EnableBlocker(false);

        unclaimedViewButton.interactable = true;
        // Rebuilds the unclaimed rows from the list just filled.
        PrepareUnclaimTickets();
    }

    /// <summary>
    /// In-place bubble sort keyed on the single character at index 1 of seatNo, read with
    /// int.Parse. Every seat in the list needs a digit in that position. Example "13","05": 3 &gt;
    /// 5 is false, so no swap.
    /// </summary>
    public List<Bets> sort(List<Bets> a)
    {
        for (int i = 1; i <= a.Count; i++)
        {
            for (int j = 0; j < (a.Count - i); j++)
            {
                if (int.Parse(a[j].seatNo.Substring(1, 1)) > int.Parse(a[j + 1].seatNo.Substring(1, 1)))
                {
                    Bets temp = a[j];
                    a[j] = a[j + 1];
                    a[j + 1] = temp;
                }
            }
        }
        return a;
    }

    /// <summary>
    /// Called with a clicked row's ticket id. It enables Details, then sets claim and cancel on the
    /// history set when historyTab is active, or on the unclaimed set otherwise.
    /// </summary>
    internal void GHClicked(string a)
    {
        selectedTicket = a;
        detailsBtn.interactable = true;
        // Details is enabled even for an empty id; the checks below run only for a non-empty id.
        if (a != string.Empty && a != null)
        {
            GameController controller = GameController.Instance;

            if (historyTab.activeSelf)
            {
                foreach (GameHistory gh in controller.gameHistory)
                {
                    // int.Parse runs on each entry, so the id must be numeric.
                    if (gh.ticketId == int.Parse(a))
                    {
                        // An empty luckyNo (the case ClaimTicket reports as NO_RESULT) enables
                        // cancel only; a ticket with a result gets neither. The win checks below
                        // can override this choice.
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

                        // A win that is unclaimed and not cancelled enables claim only; a claimed
                        // win disables both. Example: winChips 50, claimed false, cancelled false
                        // turns claim on and cancel off.
                        if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
                        {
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
                // Same rules applied to the unclaimed tab's buttons.
                foreach (GameHistory gh in controller.gameHistory)
                {
                    if (gh.ticketId == int.Parse(a))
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

    public void OnUnclaimedPressed(bool useDate = false)
    {
        // Opens the unclaimed tab at page 1 and loads today's unclaimed list, or the calendar
        // range when useDate is true.
        currentOffset = 0;
        currentpageNumber = 1;

        unclaimed0.Reset();
        unclaimed1.Reset();

        reportBtn.interactable = true;
        unclaimedViewButton.interactable = false;

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;

        // The toggles show UIManager's print flags, which ClaimPrint and CancelPrint write.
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

        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDate = unclaimed0.date;
            toDate = unclaimed1.date;
        }

        // An empty calendar date falls back to today's midnight in ms.
        if (fromDate == string.Empty)
        {
            fromDate = diff.TotalMilliseconds.ToString("####");
        }

        if (toDate == string.Empty)
        {
            toDate = diff.TotalMilliseconds.ToString("####");
        }

        currentOffset = 0;
        currentpageNumber = 1;

        // PopulateUnclaimTickets hides the overlay again.
        unclaimedLoadingPanel.SetActive(true);


        string uri = string.Empty;

        string timerLocal = diff.TotalMilliseconds.ToString("####");

        uri = "http://games.example/admin/api/unclaimedList.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + timerLocal + "&offset=" + currentOffset;

        WWW url = new WWW(uri);

        // The object must be active before StartCoroutine, which cannot start a coroutine on an
        // inactive GameObject.
        gameObject.SetActive(true);

        StartCoroutine(loadUnclaimedData(url));


        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
        // The unclaimed button takes pressedSprite like the rest; the selected state is carried by
        // its selected flag.
        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = true;
        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        TabsActivate(false, false, false, false, false, true);
    }

    /// <summary>
    /// Reloads the unclaimed list for the calendar range from page 1. The dates are sent as they
    /// are, with no fallback for empty ones.
    /// </summary>
    public void ViewUnclaimTicketPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;

        // Closes each unclaimed calendar's first child object before sending.
        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);

        string fromDate = unclaimed0.date;
        string toDate = unclaimed1.date;

        string uri = string.Empty;

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string timerLocal = diff.TotalMilliseconds.ToString("####");

        uri = "http://games.example/admin/api/unclaimedList.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + timerLocal + "&offset=" + currentOffset;

        WWW url = new WWW(uri);

        StartCoroutine(loadUnclaimedData(url));
    }

    /// <summary>
    /// Opens the history tab at page 1. When useDate is false it resets both calendars and loads
    /// today; when true it uses their dates.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        currentOffset = 0;
        currentpageNumber = 1;

        if (useDate == false)
        {
            gameHistory0.Reset();
            gameHistory1.Reset();
        }




        /*hide all the data containers here and show only history buttons*/
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        // Places the highlight by world position, where the other tabs use local position.
        if (buttonBG)
            buttonBG.transform.position = new Vector3(historyBtn.transform.position.x, buttonBG.transform.position.y, 0f);

        reportBtn.interactable = true;
        gameHistoryloadingPanel.SetActive(true);

        /*uri*/

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;

        // Syncs the print toggles from UIManager.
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


        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDate = gameHistory0.date;
            toDate = gameHistory1.date;
        }

        // An empty calendar date falls back to today's midnight in ms.
        if (fromDate == string.Empty)
        {
            fromDate = diff.TotalMilliseconds.ToString("####");
        }

        if (toDate == string.Empty)
        {
            toDate = diff.TotalMilliseconds.ToString("####");
        }
        Debug.Log(fromDate + " " + toDate);

        string timerLocal = diff.TotalMilliseconds.ToString("####");

        historyBtn.GetComponent<Animator>().enabled = false;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = true;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        gameObject.SetActive(true);
        // The tab is shown before the request starts; the loading overlay covers it until
        // PopulateGameHistory ends.
        TabsActivate(false, false, true, false, false, false);

        string uri = "http://games.example/admin/api/printerGameResult.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + timerLocal + "&offset=" + currentOffset;
        WWW url = new WWW(uri);

        StartCoroutine(loadData(url));
    }

    /// <summary>
    /// View button handler. When history is true it reloads the history range at page 1. Otherwise
    /// it loads results for the single result calendar date.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        currentpageNumber = 1;
        currentOffset = 0;
        if (history)
        {
            historyViewBtn.interactable = false;
            gameHistoryloadingPanel.SetActive(true);

            // Closes the history calendars' first child objects before sending.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);

            string fromDate = gameHistory0.date;
            string toDate = gameHistory1.date;

            //uri
            DateTime baseDate = new DateTime(1970, 1, 1);
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan diff = today - baseDate;

            string timerLocal = diff.TotalMilliseconds.ToString("####");

            string uri = "http://games.example/admin/api/printerGameResult.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + timerLocal + "&offset=" + currentOffset;
            WWW url = new WWW(uri);

            StartCoroutine(loadData(url));
        }

        else
        {
            resultViewBtn.interactable = false;
            resultLoadingPanel.SetActive(true);

            string fromDate = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

            // The time parameter here is the current UTC time in invariant "yyyy-MM-dd
            // HH:mm:ss.fff", not a millisecond count.
            string timerLocal = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            // The one calendar date is sent as both from and to.
            string uri = "http://games.example/admin/api/listTodayGames.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + fromDate + "&time=" + timerLocal + "&offset=" + currentOffset;
            WWW url = new WWW(uri);

            StartCoroutine(loadResult(url));
        }
    }

    /// <summary>
    /// Result coroutine. It expects an object with a data array and a totalCount, computes pages
    /// like loadData, and rebuilds resulthistory.
    /// </summary>
    private IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
            yield return null;

        Debug.Log(url.url);

        resulthistory.Clear();
        data = jsonData(url);
        JsonData json = JsonMapper.ToObject(data);
        totalCurrentEntry = 0;
        JsonData dummy = json["data"];

        int totalEntrys = (int)json["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }

        for (int i = 0; i < dummy.Count; i++)
        {
            string drawTime = (string)dummy[i]["spinTime"];
            string LN = (string)dummy[i]["luckyNo"];
            int PSV = (int)dummy[i]["bonusSpinVal"];
            string s;

            // Bonus label: 1 gives "K", 3 gives "3K".
            if (PSV == 1)
            {
                s = "K";
            }

            else
            {
                s = PSV + "K";
            }

            ResultHistory re = new ResultHistory(drawTime, LN, s);

            resulthistory.Add(re);
        }

        // Same page button rules as loadData, applied to the result control.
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

        // Lowers the blocker raised by ChangeResultPage.
        resPageControl.EnableBlocker(false);

        PrepareResultHistory();

        resultViewBtn.interactable = true;
    }

    // on click of result button in main menu.
    public void OnResultPressed()
    {
        // Opens the result tab at page 1 and loads results for the result calendar's date after
        // Reset.
        currentOffset = 0;
        currentpageNumber = 1;

        resultCalendar.Reset();

        AudioManager.Instance.PlayMusic(Music.INFO_AB);


        resultViewBtn.interactable = false;

        if (infoBG)
            infoBG.sprite = historyBG;

        if (buttonBG)
            buttonBG.transform.localPosition = new Vector3(resultBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0f);

        reportBtn.interactable = true;

        // PopulateResultHistory hides the overlay.
        resultLoadingPanel.SetActive(true);

        TabsActivate(false, false, false, true, false, false);

        // Current UTC time in invariant format, sent as the time parameter.
        string timerLocal = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        string fromDate = resultCalendar.date;
        string toDate = resultCalendar.date;

        string uri = "http://games.example/admin/api/listTodayGames.php?" + "username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + timerLocal + "&offset=" + currentOffset;

        WWW url = new WWW(uri);

        // The request runs while the button styling below is applied, because the coroutine only
        // resumes on later frames.
        StartCoroutine(loadResult(url));
        /*add button alternate images(rules, history and result)*/

        resultBtn.GetComponent<Animator>().enabled = false;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = true;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;

        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
    }

    /// <summary>
    /// Sends a claim for the selected ticket when it has a win that is neither claimed nor
    /// cancelled. Otherwise it shows a status message.
    /// </summary>
    public void ClaimTicket()
    {

        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            GameController controller = GameController.Instance;
            foreach (GameHistory gh in controller.gameHistory)
            {
                if (gh.ticketId == int.Parse(selectedTicket))
                {
                    // Tickets of the current spin (controller.spinID) cannot be claimed.
                    if (gh.gameId != controller.spinID)
                    {
                        if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
                        {
                            // Claim is disabled before sending, so a second click cannot send
                            // another request for the same ticket.
                            claimButtonGH.interactable = false;
                            string ticketID = gh.ticketId.ToString();
                            SFSObject data = new SFSObject();
                            data.PutUtfString("cmd", "claim_ticket");
                            // The id goes to the server as a long, parsed back from its string
                            // form.
                            data.PutLong("ticket_id", Convert.ToInt64(ticketID));
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", data);

                        }

                        else
                        {
                            // An empty luckyNo shows NO_RESULT; any other non-claimable ticket
                            // shows INVALID_CLAIM.
                            if (gh.luckyNo == string.Empty) { UIManager.Instance.UpdateStatusMsg(Constants.NO_RESULT); }

                            else { UIManager.Instance.UpdateStatusMsg(Constants.INVALID_CLAIM); }

                        }
                    }

                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }

                }

            }
        }

    }

    /// <summary>
    /// Collects every pending win in the loaded list into controller.allClaimTickets. The request
    /// sent to the server carries only the date range.
    /// </summary>
    public void AllClaimTicket()
    {
        AudioManager.Instance.PlayMusic(Music.INFO_AB);
        GameController controller = GameController.Instance;
        controller.allClaimTickets.Clear();

        foreach (GameHistory gh in controller.gameHistory)
        {
            if (gh.winChips > 0 && gh.claimed == false && gh.cancelled == false)
            {
                controller.allClaimTickets.Add(gh.ticketId);
            }
        }

        Debug.Log(controller.allClaimTickets.Count + " all claim length");

        // Dates are read from the history calendars when that tab is active, otherwise from the
        // unclaimed ones. long.Parse throws on an empty or non-numeric date.
        long frm_date = long.Parse(historyTab.activeSelf ? gameHistory0.date : unclaimed0.date);
        long t_date = long.Parse(historyTab.activeSelf ? gameHistory1.date : unclaimed1.date);

        Debug.Log(frm_date + " " + t_date);

        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "claim_today_tickets");
        data.PutLong("from_date", frm_date);
        data.PutLong("to_date", t_date);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", data);
    }

    /// <summary>
    /// Reprints the selected ticket when UIManager.Instance.Print is on, using the loaded history
    /// entry that matches.
    /// </summary>
    public void PrintTicket()
    {
        AudioManager.Instance.PlayMusic(Music.INFO_AB);
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            if (UIManager.Instance.Print)
            {
                if (GameController.Instance.gameHistory.Count > 0)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId == int.Parse(selectedTicket))
                        {
                            // Queues a reprint job for the matching entry.
                            UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.REPRINT, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps current into min..max as a fraction. Example: 5 in 0..10 gives 0.5. When max equals
    /// min, float division gives Infinity or NaN rather than throwing.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return ((current - min) / (max - min));
    }

    /// <summary>
    /// Asks the server to delete the selected ticket only when it belongs to the current spin. Any
    /// other ticket shows TICKET_CANCEL_FAILED.
    /// </summary>
    public void DeleteTicket()
    {

        AudioManager.Instance.PlayMusic(Music.INFO_AB);
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            {
                SFSObject sfsObject = new SFSObject();
                GameController controller = GameController.Instance;
                foreach (GameHistory gh in GameController.Instance.gameHistory)
                {
                    if (gh.ticketId == int.Parse(selectedTicket))
                    {
                        if (gh.gameId == GameController.Instance.spinID)
                        {
                            // The text comes from an int, so TryParse always succeeds here.
                            long.TryParse(gh.ticketId.ToString(), out ticketLong);
                            sfsObject.PutLong("ticket_id", ticketLong);
                            sfsObject.PutUtfString("cmd", "delete");
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", sfsObject);
                        }

                        else
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                        }
                    }
                }
            }
        }
    }


    /*game printer tab functions*/
    public void ClaimPrint()
    {
        // Copies the toggle into UIManager. The history and unclaimed openers later read it back
        // into their toggles.
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }

    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }

    /// <summary>
    /// Copies the toggle into showAllHistory, which PopulateGameHistory reads on the next rebuild.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }


    /*on info button click*/
    public void OnInfoPressed()
    {

        // Entry point from the info button. It opens the history tab with every ticket listed and
        // hides both bet details panels.
        reportBtn.interactable = true;

        historyBtn.GetComponent<Animator>().enabled = false;

        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        historyBtn.GetComponent<InfoPanelBtnAB>().selected = true;
        resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;


        rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

        unclaimedBtn.GetComponent<Image>().sprite = pressedSprite;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().selected = false;
        unclaimedBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
        gameObject.SetActive(true);

        detailsBtn.interactable = false;

        // Set before OnHistoryPressed so the rows built after the load include every ticket.
        showAllHistory = true;
        TabsActivate(false, false, true, false, false, false);
        betDetailsTab.SetActive(false);
        betDetailsTabUC.SetActive(false);
        // Resets the history calendars and loads today's tickets, repeating the button styling.
        OnHistoryPressed(false);
    }

    //on close info panel dialog click
    public void OnCloseInfoDialog()
    {
        // Hiding the object also stops its running coroutines in Unity, so a reply that arrives
        // after closing is not processed.
        AudioManager.Instance.PlayMusic(Music.INFO_AB);
        gameObject.SetActive(false);
    }

    /*Details Button Presses*/
    public void DetailsPressed()
    {
        // Opens the history bet details panel and lists every bet of the selected ticket: singles,
        // doubles, triples, then group bets.
        AudioManager.Instance.PlayMusic(Music.INFO_AB);

        betDetailsTab.SetActive(true);
        ClearGameHistory(betDetailsConstant);
        int i = 0;

        Vector2 unitSize = new Vector2(644, 50);
        List<GameObject> list = new List<GameObject>();

        int dummy = 0;

        if (selectedTicket.Length == 2)
        {
            int.TryParse(selectedTicket.Substring(0, 1), out dummy);
        }

        else if (selectedTicket.Length == 3)
        {
            int.TryParse(selectedTicket.Substring(0, 2), out dummy);
        }

        else if (selectedTicket.Length == 4)
        {
            int.TryParse(selectedTicket.Substring(0, 3), out dummy);
        }

        else if (selectedTicket.Length == 5)
        {
            int.TryParse(selectedTicket.Substring(0, 4), out dummy);
        }
        // FindIndex gives -1 when no loaded ticket matches, so the selected ticket must be in the
        // current gameHistory.
        dummy = GameController.Instance.gameHistory.FindIndex(gh => gh.ticketId.ToString() == selectedTicket);

        Debug.Log(dummy + "selected bet");

        // Content height is 50 * (BetS.Count * 36 + GroupBs.Count * 36). Example: 2 singles and 1
        // group bet give 50 * 108 = 5400.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x, unitSize.y * (GameController.Instance.gameHistory[dummy].BetS.Count + GameController.Instance.gameHistory[dummy].BetS.Count * 35 + (GameController.Instance.gameHistory[dummy].GroupBs.Count + GameController.Instance.gameHistory[dummy].GroupBs.Count * 35)));
        // Moves the content back to the top.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetS.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            // Label by seat length: 1 is Single, 2 is Double, 3 is Triple.
            if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetS[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetS[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetS[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].BetS[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Rows stack downward 10 apart after a 20 offset. With row height 50, row 0 is at -20
            // and row 1 at -80.
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }

        // Doubles continue the same row counter i, so they follow the singles.
        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetD.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetD[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetD[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetD[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].BetD[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }

        // Triples continue after the doubles.
        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetT.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetT[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetT[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetT[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].BetT[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }
        // Group rows show a card sprite from JJResultProcess in child 0 instead of a text label.
        for (int k = 0; k < GameController.Instance.gameHistory[dummy].GroupBs.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            item.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(GameController.Instance.gameHistory[dummy].GroupBs[k].seatNo);
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].GroupBs[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].GroupBs[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].GroupBs[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }
    }

    /// <summary>
    /// Same listing as DetailsPressed, built in the unclaimed tab's details panel.
    /// </summary>
    public void DetailsPressedUC()
    {
        AudioManager.Instance.PlayMusic(Music.INFO_AB);
        betDetailsTabUC.SetActive(true);
        ClearGameHistory(betDetailsConstantUC);
        int i = 0;

        Vector2 unitSize = new Vector2(644, 50);
        List<GameObject> list = new List<GameObject>();
        int dummy = 0;

        if (selectedTicket.Length == 2)
        {
            int.TryParse(selectedTicket.Substring(0, 1), out dummy);
        }

        else if (selectedTicket.Length == 3)
        {
            int.TryParse(selectedTicket.Substring(0, 2), out dummy);
        }

        else if (selectedTicket.Length == 4)
        {
            int.TryParse(selectedTicket.Substring(0, 3), out dummy);
        }

        else if (selectedTicket.Length == 5)
        {
            int.TryParse(selectedTicket.Substring(0, 4), out dummy);
        }
        // -1 when no loaded ticket matches, so the ticket must be in the current gameHistory.
        dummy = GameController.Instance.gameHistory.FindIndex(gh => gh.ticketId.ToString() == selectedTicket);

        Debug.Log(dummy + "selected bet");

        // Height formula as in DetailsPressed: 50 * 36 per single or group bet.
        betDetailsConstantUC.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x, unitSize.y * (GameController.Instance.gameHistory[dummy].BetS.Count + GameController.Instance.gameHistory[dummy].BetS.Count * 35 + (GameController.Instance.gameHistory[dummy].GroupBs.Count + GameController.Instance.gameHistory[dummy].GroupBs.Count * 35)));
        betDetailsConstantUC.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetS.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetS[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetS[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetS[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetS[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].BetS[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }

        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetD.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetD[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetD[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetD[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetD[k].prize.ToString();


            item.name = GameController.Instance.gameHistory[dummy].BetD[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }

        for (int k = 0; k < GameController.Instance.gameHistory[dummy].BetT.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);

            string temp = string.Empty;

            if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 1)
            {
                temp = "Single : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 2)
            {
                temp = "Double : ";
            }

            else if (GameController.Instance.gameHistory[dummy].BetT[k].seatNo.Length == 3)
            {
                temp = "Triple :";
            }

            item.transform.GetChild(0).GetComponent<Text>().text = temp + GameController.Instance.gameHistory[dummy].BetT[k].seatNo;
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetT[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].BetT[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].BetT[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }
        for (int k = 0; k < GameController.Instance.gameHistory[dummy].GroupBs.Count; k++)
        {
            GameObject item = Instantiate(BetDetailsItem);
            item.transform.SetParent(betDetailsConstantUC.transform.GetChild(0).GetChild(0), false);

            item.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(GameController.Instance.gameHistory[dummy].GroupBs[k].seatNo);
            item.transform.GetChild(1).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].GroupBs[k].chips.ToString();
            item.transform.GetChild(2).GetComponent<Text>().text = GameController.Instance.gameHistory[dummy].GroupBs[k].prize.ToString();

            item.name = GameController.Instance.gameHistory[dummy].GroupBs[k].seatNo + "D";
            list.Add(item);

            item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(322, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
            i++;
        }
    }

    /// <summary>
    /// Builds the pay slip from UIManager.Instance.seatBetDict. Each seat becomes a slot whose
    /// prize is chip times a factor from controller.betPriceMap, sorted into singles, doubles or
    /// triples and laid out per section.
    /// </summary>
    private void PreparePayslip()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<PayslipSlot> linkedListSingles = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> linkedListDoubles = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> linkedListTriples = new LinkedList<PayslipSlot>();

        GameController controller = GameController.Instance;
        Dictionary<string, int> seatBetDict = UIManager.Instance.seatBetDict;


        foreach (string seat in seatBetDict.Keys)
        {
            int chip = seatBetDict[seat];
            // The factor key is the seat length when the seat starts with a digit, else 1.
            // Example: seat "12" with 10 chips uses betPriceMap[2]; a factor of 90 would give a
            // prize of 900.
            int prizeFactor = controller.betPriceMap[char.IsDigit(seat[0]) ? seat.Length : 1];
            PayslipSlot slot = new PayslipSlot(seat, chip, chip * prizeFactor);

            // Two characters with a non-digit first go to singles; two digits go to doubles; three
            // characters go to triples. Seats of any other length are dropped.
            switch (seat.Length)
            {
                case 2:
                    if (!char.IsDigit(seat[0]))
                        linkedListSingles.AddLast(slot);

                    else
                        linkedListDoubles.AddLast(slot);
                    break;
                case 3:
                    linkedListTriples.AddLast(slot);
                    break;
            }
        }

        // Singles sort by string; doubles and triples sort by numeric value through
        // Convert.ToInt32, which throws on a non-numeric seat.
        List<PayslipSlot> singleSlots = linkedListSingles.OrderBy(t => t.seat).ToList();
        List<PayslipSlot> doubleSlots = linkedListDoubles.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> tripleSlots = linkedListTriples.OrderBy(t => Convert.ToInt32(t.seat)).ToList();

        // Section numbers 1 to 3 choose the container in PopulatePaySlip.
        PopulatePaySlip(singleSlots, 1);
        PopulatePaySlip(doubleSlots, 2);
        PopulatePaySlip(tripleSlots, 3);
    }

    /*function takes input of seats map and activates the relevant object*/
    private void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report, bool unclaim)
    {
        // Each panel is shown or hidden by its flag and skipped when unassigned. Callers pass a
        // single true to show one tab.
        if (unclaimTab)
            unclaimTab.SetActive(unclaim);
        if (rulesTab)
            rulesTab.SetActive(rules);
        if (payCheckTab)
            payCheckTab.SetActive(payCheck);
        if (historyTab)
            historyTab.SetActive(history);
        if (resultTab)
            resultTab.SetActive(result);
        if (reportPanel)
            reportPanel.SetActive(report);
    }

    /// <summary>
    /// Destroys every row under the content object. The null check means an unassigned container is
    /// ignored. Unity runs Destroy at the end of the frame, so old rows disappear after the current
    /// frame.
    /// </summary>
    private void ClearPayslip(GameObject payslipContainer)
    {
        if (payslipContainer)
            foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(child.gameObject);
            }
    }

    /// <summary>
    /// Clears the old result rows, then rebuilds from resulthistory.
    /// </summary>
    private void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    private void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform child in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Clears the history rows, then rebuilds from the shared gameHistory.
    /// </summary>
    private void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        GameController controller = GameController.Instance;
        PopulateGameHistory(controller.gameHistory);
    }

    /// <summary>
    /// Clears the unclaimed rows, then rebuilds from the same shared list.
    /// </summary>
    private void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// No null check here, so the container must be assigned.
    /// </summary>
    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Lays pay slip slots in one horizontal row of the chosen section. A section outside 1 to 3
    /// sizes nothing and leaves instance null for the row code below.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;

        Vector2 unitSize = new Vector2(89, 69);

        switch (section)
        {
            case 1:
                {
                    // Content width is 89 per slot. Example: 4 slots give 356 wide and 69 high.
                    singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x * payslipSlots.Count, unitSize.y);
                    break;
                }
            case 2:
                {
                    doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x * payslipSlots.Count, unitSize.y);
                    break;
                }
            case 3:
                {
                    triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x * payslipSlots.Count, unitSize.y);
                    break;
                }
        }
        foreach (PayslipSlot slot in payslipSlots)
        {
            GameObject instance = null;
            switch (section)
            {
                case 1:
                    {
                        instance = Instantiate(paySlipSlotPrefab);
                        instance.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
                case 2:
                    {
                        instance = Instantiate(paySlipSlotPrefab);
                        instance.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
                case 3:
                    {
                        instance = Instantiate(paySlipSlotPrefab);
                        instance.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
            }

            instance.transform.Find("NumberTxt").GetComponent<Text>().text = slot.seat;
            instance.transform.Find("BetTxt").GetComponent<Text>().text = slot.chip.ToString();
            instance.transform.Find("PrizeTxt").GetComponent<Text>().text = slot.winPrize.ToString();

            instance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Slots start at x = 20 and step by width plus 10. With width 89, slot 2 sits at 20 +
            // 2 * 99 = 218.
            instance.transform.localPosition = new Vector3(20 + (i * instance.GetComponent<RectTransform>().sizeDelta.x + i * 10), -50, 0f);
            i++;
        }
    }

    /// <summary>
    /// Builds the unclaimed rows and footer totals. It keeps current-spin tickets and pending wins
    /// that are not cancelled, and resets the totals first so every rebuild starts from zero.
    /// </summary>
    private void PopulateUnclaimTickets(List<GameHistory> gameHistoryList)
    {
        int i = 0, p = 0;

        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        // An empty list disables every action button on this tab.
        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }

        // Keeps the content width and sets the height to 70 per ticket in the list, filtered or
        // not.
        Vector2 unitSize = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x, unitSize.y * gameHistoryList.Count);

        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        GameController controller = GameController.Instance;

        // Claim-all starts off and is turned on only when a PENDING row is built.
        allClaimButton_UC_GH.interactable = false;

        detailsButton_UC_GH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButton_UC_GH.interactable = true;
        }

        foreach (GameHistory gh in gameHistoryList)
        {
            // A row is shown if it is the current spin and not cancelled, or an unclaimed,
            // non-cancelled ticket with a nonzero win.
            if ((gh.gameId == GameController.Instance.spinID && gh.cancelled == false) || (gh.claimed == false && gh.cancelled == false && gh.winChips != 0))
            {
                GameObject instance = Instantiate(gameHistoryPrefab);
                instance.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);

                instance.transform.Find("TicketID").GetComponent<Text>().text = gh.ticketId.ToString();
                instance.transform.Find("BetTxt").GetComponent<Text>().text = gh.playedChips.ToString();
                instance.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                // Current-spin rows have no result yet, so win, end point and result stay blank
                // and the row adds nothing to the totals.
                if (gh.gameId == controller.spinID)
                {
                    instance.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    instance.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;

                    if (gh.cancelled)
                    {
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    else
                    {
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }

                    instance.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    instance.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                }

                else
                {
                    instance.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();

                    // Only tickets that are not cancelled add to the played chips and commission
                    // totals.
                    if (!gh.cancelled)
                    {
                        playTotal = playTotal + gh.playedChips;
                        commTotal += gh.comm;

                        instance.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();


                    }

                    if (gh.winChips > 0 && !gh.cancelled)
                    {
                        wonTotal = wonTotal + gh.winChips;
                    }

                    if (!gh.cancelled)
                    {
                        // End point is played minus won. Example: played 100, won 40 gives 60.
                        int endP = gh.playedChips - gh.winChips;
                        endPTotal = endPTotal + endP;

                        instance.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();

                        // Status label: no win shows NO WIN; a claimed win shows DONE; otherwise
                        // PENDING, which also enables claim-all.
                        if (gh.winChips == 0)
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }

                        else if (gh.claimed)
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        }

                        else
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButton_UC_GH.interactable = true;

                        }
                    }

                    else
                    {
                        instance.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    // Result label: luckyNo with "-K" for bonus 1, or for example "-3K" for bonus
                    // 3.
                    if (gh.bonusSpinVal == 1)
                    {
                        instance.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                    }
                    else
                    {
                        instance.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                    }
                    instance.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                }

                instance.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gh.ticketTime;

                // The row is named by ticket id, the same text GHClicked later receives.
                instance.name = gh.ticketId.ToString();

                instance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Rows stack downward by row height plus 10. With height 70, row 2 is at -160.
                instance.transform.localPosition = new Vector3(0, -(i * instance.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0f);
                i++;
            }
        }

        // These totals are printed with plain ToString, unlike the "F" format the history list
        // uses.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        unclaimedLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Builds the history rows and footer totals with the same rules as PopulateUnclaimTickets.
    /// When showAllHistory is on, every ticket is shown.
    /// </summary>
    private void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int i = 0;

        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }

        Vector2 unitSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);

        Debug.Log("count: " + gameHistoryList.Count);
        GameController controller = GameController.Instance;
        // Height is 50 * 11 per ticket. Example: 4 tickets give 2200.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x, unitSize.y * (gameHistoryList.Count + gameHistoryList.Count * 10));

        allClaimButtonGH.interactable = false;

        detailsButtonGH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }
        foreach (GameHistory gh in gameHistoryList)
        {
            // With showAllHistory on, cancelled and settled tickets are listed too and take the
            // labels below.
            if ((gh.gameId == GameController.Instance.spinID && gh.cancelled == false) || (gh.claimed == false && gh.cancelled == false && gh.winChips != 0) || (showAllHistory))
            {
                GameObject instance = Instantiate(gameHistoryPrefab);
                instance.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                instance.transform.Find("TicketID").GetComponent<Text>().text = gh.ticketId.ToString();
                instance.transform.Find("BetTxt").GetComponent<Text>().text = gh.playedChips.ToString();
                instance.transform.Find("GameIdTxt").GetComponent<Text>().text = gh.gameId;

                if (gh.gameId == controller.spinID)
                {
                    instance.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    instance.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;

                    if (gh.cancelled)
                    {
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    else
                    {
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }

                    instance.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    instance.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                }

                else
                {
                    instance.transform.Find("WonTxt").GetComponent<Text>().text = gh.winChips.ToString();

                    if (!gh.cancelled)
                    {
                        playTotal = playTotal + gh.playedChips;
                        commTotal += gh.comm;

                        instance.transform.Find("CommTxt").GetComponent<Text>().text = gh.comm.ToString();


                    }

                    if (gh.winChips > 0 && !gh.cancelled)
                    {
                        wonTotal = wonTotal + gh.winChips;
                    }

                    if (!gh.cancelled)
                    {
                        int endP = gh.playedChips - gh.winChips;
                        endPTotal = endPTotal + endP;

                        instance.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();

                        if (gh.winChips == 0)
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }

                        else if (gh.claimed)
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        }

                        else
                        {
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButtonGH.interactable = true;

                        }
                    }

                    else
                    {
                        instance.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        instance.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    if (gh.bonusSpinVal == 1)
                    {
                        instance.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -K";
                    }
                    else
                    {
                        instance.transform.Find("ResultTxt").GetComponent<Text>().text = gh.luckyNo + " -" + gh.bonusSpinVal + "K";
                    }
                    instance.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gh.DrawTime;
                }

                instance.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gh.ticketTime;

                instance.name = gh.ticketId.ToString();

                instance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                instance.transform.localPosition = new Vector3(0, -(i * instance.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0f);
                i++;
            }
        }

        // "F" gives two decimals, so a total of 150 shows as "150.00".
        playTotalT.text = playTotal.ToString("F");
        wonTotalT.text = wonTotal.ToString("F");
        endPTotalT.text = endPTotal.ToString("F");
        gameHistoryloadingPanel.SetActive(false);
    }


    //fuction to populate result history...resultHis is the inputList
    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        // Lays out the result rows from the list it is given and hides the result overlay when
        // done.
        int i = 0;

        Vector2 unitSize = new Vector2(743, 70);

        // Content is 743 wide and 70 per result. Example: 5 results give a height of 350.
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(unitSize.x, unitSize.y * resultHis.Count);

        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);



        foreach (ResultHistory res in resultHis)
        {
            GameObject instance = Instantiate(resultPrefab);
            instance.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);

            instance.transform.Find("Time").GetComponent<Text>().text = res.date;
            instance.transform.Find("Result").GetComponent<Text>().text = res.result;

            // Rows are named by position, e.g. "0R", "1R".
            instance.name = i + "R";

            instance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            instance.transform.localPosition = new Vector3(0, -(i * instance.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0f);
            i++;
        }

        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Turns a two-character group seat into a card sprite. The first character picks J, Q or K (0
    /// to 2), the second picks H, S, D or C (0 to 3), and the sprite is looked up by that name.
    /// Example: "11" looks for "QS".
    /// </summary>
    private Sprite JJResultProcess(string data)
    {
        string result = string.Empty;
        string cardSuit = string.Empty;
        switch (data.Substring(0, 1))
        {
            case "0":
                {
                    result = "J";
                    break;
                }
            case "1":
                {
                    result = "Q";
                    break;
                }
            case "2":
                {
                    result = "K";
                    break;
                }
        }
        switch (data.Substring(1, 1))
        {
            case "0":
                {
                    cardSuit = "H";
                    break;
                }
            case "1":
                {
                    cardSuit = "S";
                    break;
                }
            case "2":
                {
                    cardSuit = "D";
                    break;
                }
            case "3":
                {
                    cardSuit = "C";
                    break;
                }
        }

        Sprite spri = null;
        // The last sprite with a matching name wins. With no match the method returns null, and an
        // unmatched character leaves its part of the name empty.
        foreach (Sprite item in resultImages)
        {
            if (item.name == result + cardSuit)
            {
                spri = item;
            }
        }
        return spri;
    }

    void OnDestroy()
    {
        // Destroys the pay slip and history rows when this component is destroyed. The unclaimed
        // and result rows are not cleared here.
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    }
}
