using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameTez's result dialog: the winning horse and the player's win; it closes itself after
/// showTime seconds.
/// </summary>
public class Windialog_TZ : MonoBehaviour
{
    public GameObject panel;
    public Text horseTxt;
    public Image horseImg;
    public Text winTxt;
    public float showTime = 5f;

    public void DisablePanel()
    {
        CancelInvoke("DisablePanel");
        panel.SetActive(false);
    }

    /// <summary>
    /// HR1 has one section, so the total win is the whole of winTotal; the breakdown is not shown.
    /// </summary>
    public void SetWinData(int totalWin, TotalWinAmount winTotal, HorseData horse)
    {
        horseTxt.text = horse.number + " " + horse.name;
        horseImg.sprite = horse.icon;
        winTxt.text = totalWin.ToString();
        panel.SetActive(true);
        CancelInvoke("DisablePanel");
        Invoke("DisablePanel", showTime);
    }
}
