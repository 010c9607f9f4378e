using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spin-to-win table (STW1): single seats "0"-"9" filled by the random bet buttons with the
/// selected chip, sent all at once with the Bet button. The result is shown on the wheel
/// (WheelSTW), its frame (HighlightSTW), the Result text and the win dialog (WindialogSTW); the
/// round, tickets and messages run in PrintGame.
/// </summary>
public class GameSpinPrint : PrintGame
{
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    public WheelSTW wheel;
    public HighlightSTW highlight;
    public WindialogSTW winDialog;

    public GameObject chipHighLight;
    public GameObject[] selectedChip;

    public Button clearBtn;
    public Button betBtn;
    public Button[] randButtons;

    public Text Result;

    // Number of seats each random bet button fills, as GameSC's random buttons.
    int[] randomBetValues = new int[] { 4, 6, 8, 10 };

    protected override string Marker { get { return "SW"; } }

    protected override bool Spins { get { return true; } }

    public override void Init(string gid)
    {
        base.Init(gid);
        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); SendClearRequest(); });
        betBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); BetBtnPressed(); });
        for (int i = 0; i < randButtons.Length && i < randomBetValues.Length; i++)
        {
            int randomChip = randomBetValues[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => RandBet(1, randomChip, randButton));
        }

        // The first chip is selected, as HoverButton.SelectChip would select it.
        HoverButton chip = selectedChip[0].GetComponent<HoverButton>();
        chip.selected = true;
        curChip = chip.chips;
        chipHighLight.SetActive(true);
        chipHighLight.transform.position = selectedChip[0].transform.position;

        winDialog.EnableDialog(false);
        highlight.Reset();
    }

    /// <summary>
    /// Sends the bets, then drops them from the table without refunding: the chips now belong to
    /// the ticket that bet_saved reports.
    /// </summary>
    public void BetBtnPressed()
    {
        SendBets();
        SendClearRequest(true);
    }

    public override void Clear(bool timeOver = false)
    {
        base.Clear(timeOver);
        EnableBetButtons(false);
    }

    protected override Button PlayButton(ButtonType type)
    {
        return type == ButtonType.REMOVE || type == ButtonType.CLEAR ? clearBtn : type == ButtonType.BET ? betBtn : base.PlayButton(type);
    }

    public override void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        base.UpdateInitResponse(balance, inplay, roomID, gTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinM, powerSpinV, spinHistory, gameStarted, spinID, nextSpin);
        wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public override void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        powerSpinMode = powerMode;
        powerSpinValue = powerValue;
    }

    protected override void ShowResult(string luckyNo)
    {
        Result.text = luckyNo;
    }

    protected override void StartSpin()
    {
        wheel.CancelTweens();
        highlight.Reset();
        ResetResultScale();
        wheel.StartCenterWheelRotation("2xAnim");
    }

    /// <summary>
    /// Five seconds after the spin starts the number and the frame show, with the power badge in
    /// power mode, and a win's dialog and coins; the frame stops four seconds later.
    /// </summary>
    protected override void ShowLucky(string luckyNo, int winAmount, TotalWinAmount totalWin)
    {
        AudioManager.Instance.PlayEffects(Effects.WHEEL2);
        wheel.StopCenterWheelRotation("2xAnim");
        ShowResult(luckyNo);
        highlight.HighLightBG.SetActive(true);
        highlight.PlayHighlightAnim();
        if (powerSpinMode)
        {
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }
        wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);

        if (winAmount > 0)
        {
            winDialog.SetWinData(winAmount.ToString(), totalWin.singleWin.ToString(), totalWin.doubleWin.ToString(), totalWin.tripleWin.ToString());
            winDialog.EnableDialog(true);
            Invoke("CloseWinDialog", 7f);
            if (winAmount >= 900)
            {
                wheel.ThrowCoins();
            }
        }
        StartCoroutine(StopHighlight());
    }

    IEnumerator StopHighlight()
    {
        yield return new WaitForSeconds(4f);
        highlight.StopHighlightAnim();
    }

    public void CloseWinDialog()
    {
        winDialog.EnableDialog(false);
    }

    void ResetResultScale()
    {
        LeanTween.cancel(Result.gameObject);
        Result.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    protected override void ResetResult()
    {
        CloseWinDialog();
        highlight.Reset();
        highlight.StopHighlightAnim();
        ResetResultScale();
        wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    public override void ClearGame()
    {
        base.ClearGame();
        curChip = selectedChip[0].GetComponent<HoverButton>().chips;
    }
}
