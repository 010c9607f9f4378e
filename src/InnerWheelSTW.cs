/*
 * Passes the game's current power-spin mode and value to the WheelSTW found two levels up the
 * hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class InnerWheelSTW : MonoBehaviour
{
    public Image image;

    private GameSpinPrint gameS => UIManager.Instance.game.GetComponent<GameSpinPrint>();

    private void OnXAnimComplete()
    {
        transform.parent.parent.GetComponent<WheelSTW>().ShowPowerModeOnSpin(gameS.powerSpinMode, gameS.powerSpinValue);
    }
}
