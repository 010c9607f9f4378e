using UnityEngine.UI;

/// <summary>
/// SC1.Windialog_SC that also shows the winning horse.
/// </summary>
public class Windialog_TZ : SC1.Windialog_SC
{
    public Text horseTxt;
    public Image horseImg;

    public void SetWinData(int totalWin, TotalWinAmount winTotal, HorseData horse)
    {
        horseTxt.text = horse.number + " " + horse.name;
        horseImg.sprite = horse.icon;
        SetWinData(totalWin, winTotal);
    }
}
