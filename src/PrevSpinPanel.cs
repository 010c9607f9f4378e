using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameTez's panel showing the winner of the previous race.
/// </summary>
public class PrevSpinPanel : MonoBehaviour
{
    public Text msgTxt;
    public Image horseImg;

    public void UpdateMsg(HorseData horse)
    {
        msgTxt.text = horse.number + " " + horse.name;
        horseImg.sprite = horse.icon;
    }
}
