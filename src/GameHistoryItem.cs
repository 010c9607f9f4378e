/*
 * Defines two serializable data records, one for a single spin result and one for per-bet-type win
 * totals. It also defines a UI item that reports its own GameObject name to UIManager when
 * selected.
 */
using UnityEngine;

[System.Serializable]
public class SpinHistory
{
    public string luckyNo;
    public int bonusSpin;
    public string drawTime;

    public SpinHistory(string lNo, int bonus, string dTime)
    {
        luckyNo = lNo;
        bonusSpin = bonus;
        drawTime = dTime;
    }

}

[System.Serializable]
public class TotalWinAmount
{
    public int singleWin;
    public int doubleWin;
    public int tripleWin;
    public int andarWin;
    public int baharWin;

    public TotalWinAmount()
    {

    }
}

public class GameHistoryItem : MonoBehaviour 
{
   

    public void selectButton()
    {
        // The GameObject's name is the only data sent, so renaming the object changes what
        // UIManager receives.
        string data = transform.name;
        UIManager.Instance.GameHistoryItemClicked(data);
    }
}
