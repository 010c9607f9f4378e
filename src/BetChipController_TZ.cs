using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameTez's row of bet chips: one is selected at a time, and its value is the stake each seat
/// click places (curSelectedChip).
/// </summary>
public class BetChipController_TZ : MonoBehaviour
{
    // The chip buttons and their values, in the same order.
    public Button[] chips;
    public int[] chipValues;
    public GameObject chipHighLight;

    public int curSelectedChip { get; set; }

    GameTez gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameTez>(); }
    }

    void Awake()
    {
        for (int i = 0; i < chips.Length; i++)
        {
            int index = i;
            chips[i].onClick.AddListener(() => { gameS.PlayMusic(Music.CHIPS); SelectChip(index); });
        }
    }

    /// <summary>
    /// Deselects every chip.
    /// </summary>
    public void ResetChips()
    {
        foreach (Button chip in chips)
        {
            chip.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        chipHighLight.SetActive(false);
    }

    /// <summary>
    /// Selects the chip at index.
    /// </summary>
    public void SelectChip(int index)
    {
        ResetChips();
        chips[index].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        curSelectedChip = chipValues[index];
        chipHighLight.SetActive(true);
        chipHighLight.transform.position = chips[index].transform.position;
    }

    /// <summary>
    /// Lets the chips be picked (true) or not (false).
    /// </summary>
    public void DisableChips(bool enable)
    {
        foreach (Button chip in chips)
        {
            chip.interactable = enable;
        }
    }
}
