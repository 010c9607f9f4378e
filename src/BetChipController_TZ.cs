using UnityEngine.UI;

/// <summary>
/// SC1.BetChipController_SC, whose chips GameTez also locks while betting is closed.
/// </summary>
public class BetChipController_TZ : SC1.BetChipController_SC
{
    /// <summary>
    /// Lets the chips be picked (true) or not (false).
    /// </summary>
    public void DisableChips(bool enable)
    {
        for (int i = 0; i < chipValues.Length; i++)
        {
            transform.GetChild(i).GetComponent<Button>().interactable = enable;
        }
    }
}
