using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameAB's win dialog: the total win and its andar, bahar and double parts.
/// </summary>
public class WinDialog : MonoBehaviour
{
    public Text totalTxt;
    public Text andarTxt;
    public Text baharTxt;
    public Text doubleTxt;

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetWinData(string total, string andar, string bahar, string doubleWin)
    {
        totalTxt.text = total;
        andarTxt.text = andar;
        baharTxt.text = bahar;
        doubleTxt.text = doubleWin;
    }
}
