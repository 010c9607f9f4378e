using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The report tab of the games that use InfoPanel: the player's totals for today, read from
/// playerGames.php as InfoPanelAB's report reads them.
/// </summary>
public class Report : MonoBehaviour
{
    public Text userName;
    public Text bet;
    public Text win;
    public Text claim;
    public Text unclaim;
    public Text commi;
    public Text ntp;

    public void OnReportPressed()
    {
        // The panel is made active first: a coroutine does not start on an inactive object.
        gameObject.SetActive(true);

        DateTime baseDate = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = today - baseDate;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");

        string uri = Aptitude.GameController.baseURL + "playerGames.php?" + "username=" + Aptitude.GameController.Instance.userName + "&fromDate=" + fromDate + "&toDate=" + toDate;
        WWW url = new WWW(uri);

        StartCoroutine(loadReportData(url));
    }

    private IEnumerator loadReportData(WWW url)
    {
        while (!url.isDone)
            yield return null;

        Debug.Log(url.url);

        JsonData json = JsonMapper.ToObject(url.text);

        userName.text = Aptitude.GameController.Instance.userName;
        bet.text = ((double)json["playedChips"]).ToString("F");
        win.text = ((double)json["winChips"]).ToString("F");
        claim.text = ((double)json["claimedChips"]).ToString("F");
        unclaim.text = ((double)json["unClaimedChips"]).ToString("F");
        commi.text = ((double)json["stokezPoints"]).ToString("F");
        ntp.text = ((double)json["ntp"]).ToString("F");
    }
}
