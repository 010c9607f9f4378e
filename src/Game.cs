using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// The triple chance game (rooms TC1 and TCC, scene Game90): single seats "0"-"9", double "00"-"99",
/// triple "000"-"999", and a three-digit result shown as text. The round, tickets and messages run
/// in PrintGame; the scene holds no seat board, so chips reach seatBetDict only through RandBet.
/// </summary>
public class Game : PrintGame
{
    public GameObject betSlotInfoUI { get; private set; }
    public GameObject totalPlayInfoUI { get; private set; }
    public GameObject betSlotInfoRUI { get; private set; }
    public GameObject totalPlayInfoRUI { get; private set; }

    public Sprite redImg;
    public Sprite greenImg;
    public Sprite redSelectedImg;
    public Sprite greenSelectedImg;
    public Sprite wonImg;

    public GameObject betSlotInfoPrefab;
    public GameObject totalPlayInfoPrefab;
    public GameObject betSlotInfoRPrefab;
    public GameObject totalPlayInfoRPrefab;
    public GameObject betSlotInfoLayer;

    public GameObject insuffBalanceBox;
    public GameObject insuffBalanceBoxR;

    public Button doubleBtn;
    public Button repeatBtn;

    public Text Result;
    public Text infoTextMsg;
    public Image timerBg;

    // Latest result first; each row shows the number and its draw time.
    public Text[] historyTxt;
    public Text[] spinTime;

    public GameObject rightPanel;

    protected override string Marker { get { return "TC"; } }

    public override void Init(string gid)
    {
        base.Init(gid);
        InitSlotInfo();
    }

    public void InitSlotInfo()
    {
        betSlotInfoUI = CreateSlotInfo(betSlotInfoPrefab);
        totalPlayInfoUI = CreateSlotInfo(totalPlayInfoPrefab);
        betSlotInfoRUI = CreateSlotInfo(betSlotInfoRPrefab);
        totalPlayInfoRUI = CreateSlotInfo(totalPlayInfoRPrefab);
    }

    GameObject CreateSlotInfo(GameObject prefab)
    {
        GameObject info = Instantiate(prefab);
        info.SetActive(false);
        info.transform.SetParent(betSlotInfoLayer.transform);
        info.transform.localScale = new Vector3(1f, 1f, 1f);
        return info;
    }

    void OnDestroy()
    {
        Destroy(betSlotInfoUI);
        Destroy(totalPlayInfoUI);
        Destroy(betSlotInfoRUI);
        Destroy(totalPlayInfoRUI);
    }

    /// <summary>
    /// Places curChip on randomChip distinct seats of the section (1 single, 2 double, 3 triple),
    /// replacing the chips already on that section, as GameAB's random bet does. Seats the balance
    /// or the section's limit cannot take are left out and the shortfall is reported.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        if (gameState != GameState.COUNTDOWN)
            return;

        AudioManager.Instance.PlayMusic(Music.BUTTON);
        GameController gc = GameController.Instance;
        List<string> slots = new List<string>(section == 1 ? gc.section1Slots : section == 2 ? gc.section2Slots : gc.section3Slots);
        int limit = section == 1 ? gc.singleBetLimit : section == 2 ? gc.doubleBetLimit : gc.tripleBetLimit;

        int refund = 0;
        foreach (string seat in slots)
        {
            if (seatBetDict.ContainsKey(seat))
            {
                refund += seatBetDict[seat];
                seatBetDict.Remove(seat);
            }
        }
        gc.balance += refund;
        inPlay -= refund;

        int placed = 0;
        for (int i = 0; i < randomChip && slots.Count > 0; i++)
        {
            int index = UnityEngine.Random.Range(0, slots.Count);
            string seat = slots[index];
            slots.RemoveAt(index);
            if (curChip > 0 && curChip <= gc.balance && curChip <= limit)
            {
                seatBetDict[seat] = curChip;
                gc.balance -= curChip;
                inPlay += curChip;
                placed++;
            }
        }

        UpdateBalance(gc.balance);
        UpdateInPlayChips(inPlay);
        if (placed < randomChip)
        {
            UpdateStatusMsg(curChip > limit ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
        }
    }

    /// <summary>
    /// Double and Repeat share one slot: true shows Double, false shows Repeat.
    /// </summary>
    public void SwitchDoubleBtn(bool s)
    {
        doubleBtn.gameObject.SetActive(s);
        repeatBtn.gameObject.SetActive(!s);
    }

    protected override Button PlayButton(ButtonType type)
    {
        return type == ButtonType.DOUBLE ? doubleBtn : type == ButtonType.REPEAT ? repeatBtn : base.PlayButton(type);
    }

    protected override void UpdateTimer(int sec)
    {
        base.UpdateTimer(sec);
        timerBg.fillAmount = sec / 90f;
    }

    protected override void ShowResult(string luckyNo)
    {
        Result.text = luckyNo;
    }

    protected override void ShowSpinHistory()
    {
        for (int i = 0; i < historyTxt.Length; i++)
        {
            bool has = i < spinHistory.Count;
            historyTxt[i].text = has ? spinHistory[i].luckyNo : string.Empty;
            spinTime[i].text = has ? spinHistory[i].drawTime : string.Empty;
        }
    }

    public override void UpdateStatusMsg(string msg)
    {
        base.UpdateStatusMsg(msg);
        infoTextMsg.text = msg;
    }
}
