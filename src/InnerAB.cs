/*
 * OnXAnimComplete asks the parent WheelAB to show GameAB's current power-spin value and mode.
 */
using UnityEngine;

public class InnerAB : MonoBehaviour
{
    GameAB gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameAB>(); }
    }
    void OnXAnimComplete() {
        transform.parent.GetComponent<WheelAB>().ShowPowerModeOnSpin(gameS.powerSpinValue, gameS.powerSpinMode);
    }
}
