/*
 * Shows or hides a win dialog and fills its single text field; of the four win strings passed to
 * SetWinData, only singleWinChips is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindialogSTW : MonoBehaviour
{
    public Text winSingleTxt;
    public void SetWinData(string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips)
    {
        winSingleTxt.text = singleWinChips;
    }
    public void EnableDialog(bool enable)
    {
        this.gameObject.SetActive(enable);
    }
    public void DisableDia()
    {
        this.gameObject.SetActive(false);
        // Restores unit scale so the dialog reopens at its normal size.
        Resize();
    }
    public void Resize()
    {
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}
