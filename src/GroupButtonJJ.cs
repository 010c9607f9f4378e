using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Group button of the JJ board. A row group is one suit (seats "0d", "1d", "2d": J, Q, K) and a
/// column group one rank (seats "d0" to "d3"), d being the second character of the object name.
/// childBetValue counts the group's bets on each of its seats, by the seat digit that varies
/// within the group; chipValueHistory holds the chips of each of those seat bets, newest last.
/// </summary>
public class GroupButtonJJ : MonoBehaviour
{
    public bool row;
    public Text BalanceChip;

    public int[] childBetValue = new int[4];
    public List<int> chipValueHistory = new List<int>();

    GameJoker gameS { get { return UIManager.Instance.game.GetComponent<GameJoker>(); } }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => btnClick());
    }

    public void btnClick()
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        gameS.SendBetArrayRequest(this, OnError);
    }

    public void OnError(Exception e)
    {
        if (e is NotEnoughCoinsException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (e is MaxLimitReachedException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
    }

    /// <summary>
    /// Shows the chips the group has on its seats; blank when none.
    /// </summary>
    public void UpdateTotalAmount()
    {
        int total = chipValueHistory.Sum();
        BalanceChip.text = total > 0 ? total.ToString() : string.Empty;
    }
}
