/*
 * Drop-down date picker laid out as a 6×7 grid. Start clones the template item into 42 cells,
 * records today and hides the panel; CreateCalendar fills cells for the month held in _dateTime,
 * and the Year and Month buttons shift it and redraw. ShowCalendar toggles the panel and remembers
 * a target Text. A date click, relayed by CalendarDateItem to OnDateItemClick, writes into that
 * Text and updates date (milliseconds since 1970-01-01, as a string) and dateM (d/m/yyyy).
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class CalendarController : MonoBehaviour
{
    public GameObject _calendarPanel;
    public Text _yearNumText;
    public Text _monthNumText;
    public Text _currentDate;
    public GameObject _item;
    public List<GameObject> _dateItems = new List<GameObject>();
    private const int _totalDateNum = 42;
    private DateTime _dateTime;
    public static CalendarController _calendarInstance;
    /// <summary>
    /// Invoked only when ShowCalendar opens the panel, not when it closes it.
    /// </summary>
    public System.Action calenderClicked;

    void Start()
    {
        _calendarInstance = this;

        var pos = _item.transform.localPosition;

        _dateItems.Clear();
        _dateItems.Add(_item);

        DateTime time = new DateTime(1970, 1, 1);
        DateTime datePresent = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span1 = datePresent - time;
        // Today's midnight as milliseconds since 1970-01-01 with no time-zone shift; the "####"
        // format drops the decimals.
        this.date = span1.TotalMilliseconds.ToString("####");
        this.dateM = DateTime.Now.Day + "/" + DateTime.Now.Month + "/" + DateTime.Now.Year;

        for (int i = 1; i < _totalDateNum; i++)
        {
            var item = Instantiate(_item) as GameObject;
            item.name = "Item" + (i + 1).ToString();
            item.transform.SetParent(_item.transform.parent);
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            // Cell i goes in column i%7 and row i/7, spaced 31 across and 25 down from the
            // template; e.g. i=9 is column 2, row 1, at (pos.x+62, pos.y-25).
            item.transform.localPosition = new Vector3(i % 7 * 31 + pos.x, pos.y - i / 7 * 25, pos.z);
            item.GetComponent<CalendarDateItem>()._calendarInstance = this;
            _dateItems.Add(item);
        }

        _dateTime = System.DateTime.Now;
        _currentDate.text = _dateTime.Day + "/" + _dateTime.Month + "/" + _dateTime.Year;
        CreateCalendar();
        _calendarPanel.SetActive(false);
    }

    void OnEnable()
    {
        DateTime time = new DateTime(1970, 1, 1);
        DateTime datePresent = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span1 = datePresent - time;
        this.date = span1.TotalMilliseconds.ToString("####");
        
    }

    private void CreateCalendar()
    {
        // Steps back to day 1 of the month; GetDays gives its column with Sunday first, so a month
        // starting on Wednesday leaves cells 0 to 2 empty.
        DateTime firstDayOfMonth = _dateTime.AddDays(-(_dateTime.Day - 1));
        int day = GetDays(firstDayOfMonth.DayOfWeek);

        int k = 0;
        for (int i = 0; i < _totalDateNum; i++)
        {
            Text label = _dateItems[i].GetComponentInChildren<Text>(true);
            _dateItems[i].SetActive(false);

            // k counts the days placed; cells past the month's end stay hidden, so a 31-day month
            // starting on Saturday fills cells 6 to 36.
            if (i >= day)
            {
                if (firstDayOfMonth.AddDays(k).Month == firstDayOfMonth.Month)
                {
                    _dateItems[i].SetActive(true);
                    label.text = (k + 1).ToString();
                    k++;
                }
            }
        }
        // These header texts are also where OnDateItemClick reads the year and month of a clicked
        // date.
        _yearNumText.text = _dateTime.Year.ToString();
        _monthNumText.text = _dateTime.Month.ToString();
    }


    private int GetDays(DayOfWeek day)
    {
        switch (day)
        {

            case DayOfWeek.Monday:
                return 1;
            case DayOfWeek.Tuesday:
                return 2;
            case DayOfWeek.Wednesday:
                return 3;
            case DayOfWeek.Thursday:
                return 4;
            case DayOfWeek.Friday:
                return 5;
            case DayOfWeek.Saturday:
                return 6;
            case DayOfWeek.Sunday:
                return 0;
            default:
                return 0;
        }
    }

    public void YearPrev()
    {
        _dateTime = _dateTime.AddYears(-1);
        CreateCalendar();
    }

    public void YearNext()
    {
        _dateTime = _dateTime.AddYears(+1);
        CreateCalendar();
    }

    public void MonthPrev()
    {
        // AddMonths clamps the day to the target month's length, e.g. 31 March minus one month
        // gives the last day of February; only the month and year matter here.
        _dateTime = _dateTime.AddMonths(-1);
        CreateCalendar();
    }

    public void MonthNext()
    {
        _dateTime = _dateTime.AddMonths(+1);
        CreateCalendar();
    }

    public string date = "";
    public string dateM = "";
    /// <summary>
    /// Clicking while the panel is open only closes it; _target is replaced only on opening.
    /// </summary>
    public void ShowCalendar(Text target)
    {
        if (_calendarPanel.activeSelf)
        {
            Debug.Log("not active");
            _calendarPanel.SetActive(false);
        }
        else
        {
            if (calenderClicked != null)
                calenderClicked();
            Debug.Log("active");
            _calendarPanel.SetActive(true);
            _target = target;
        }
        
    }

    int parseStrin(string data)
    {
        int a;
        // Text that does not parse yields 0.
        Int32.TryParse(data, out a);
        return a;
    }

    public void Reset()
    {
        DateTime date = DateTime.Now;
        _currentDate.text = date.Day + "/" + date.Month + "/" + date.Year;
        DateTime time = new DateTime(1970, 1, 1);
        TimeSpan span = date.Date - time;
        // As in Start, date is today's local midnight.
        this.date = span.TotalMilliseconds.ToString("####");
        this.dateM = date.Day + "/" + date.Month + "/" + date.Year;
        _calendarPanel.SetActive(false);
    }
    Text _target;
    public void OnDateItemClick(string day)
    {
        DateTime time = new DateTime(1970, 1, 1);
        // A 0 from parseStrin or a day out of range for the month makes the DateTime constructor
        // throw.
        DateTime present = new DateTime(parseStrin(_yearNumText.text), parseStrin(_monthNumText.text), parseStrin(day));
        TimeSpan span = present - time;
        Debug.Log(span.TotalMilliseconds.ToString("####"));
        this.date = span.TotalMilliseconds.ToString("####");
        this.dateM = day + "/" + _monthNumText.text + "/" + _yearNumText.text;
        // _target must already have been set by ShowCalendar.
        _target.text = day + "/" + _monthNumText.text + "/" + _yearNumText.text;
        _calendarPanel.SetActive(false);
    }
}
