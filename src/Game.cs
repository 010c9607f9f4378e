using UnityEngine;
using UnityEngine.UI;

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
