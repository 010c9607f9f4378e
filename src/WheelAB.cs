/*
 * Drives the centre wheel display for GameAB. Awake creates a coin particle system under the
 * centre wheel and plays the DoubleChance state, and the Start and Stop methods cross-fade to
 * named states. The ShowPowerMode methods reset and tween the power-spin image and GameAB's Result
 * text. ThrowCoins and ShowWinAnim play the win effects, and ShowWinAnim hides them again after
 * four seconds. gameS looks up GameAB through UIManager on every access.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelAB : MonoBehaviour
{
    public UnityEngine.GameObject centerWheel;
    public UnityEngine.Sprite[] powerValSprite;
    public UnityEngine.UI.Image powerSpinImg;
    public UnityEngine.GameObject coinPSPrefab;
    /// <summary>
    /// Cleared by the first StartCenterWheelRotation; while it is still true, ShowPowerModeOnReset
    /// replays DoubleChance.
    /// </summary>
    public bool firstRun;

    public UnityEngine.GameObject wheelFrameAnim;
    public UnityEngine.GameObject winConfed;

    public ParticleSystem coinPS
    {
        get;
        set;
    }
    GameAB gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameAB>(); }
    }

    private bool previousPowerSpin = false;
    private int previousPowerValue = 0;

    void Awake()
    {
        firstRun = true;
        wheelFrameAnim.SetActive(false);
        winConfed.SetActive(false);
        Animator anim = centerWheel.GetComponent<Animator>();
        // This wheel owns the instance and destroys it in OnDestroy; parenting and the local reset
        // put it at the wheel centre at two-thirds scale.
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0f, 0f, 0f);
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        anim.Play("DoubleChance");
    }

    public void StartCenterWheelRotation(string clip)
    {
        firstRun = false;
        centerWheel.SetActive(true);
        Animator anim = centerWheel.GetComponent<Animator>();
        // A zero-length cross-fade switches to the clip immediately.
        anim.CrossFade(clip, 0f);
    }
    public void StopCenterWheelRotation(string clip)
    {
        Animator anim = centerWheel.GetComponent<Animator>();
        anim.CrossFade(clip, 0f);
    }
    public void Reset()
    {
    }

    public void CancelTweens()
    {        
        powerSpinImg.gameObject.SetActive(false);
    }

    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
        powerSpinImg.gameObject.SetActive(false);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        // Cancelling first stops running tweens from overwriting the reset position and colour.
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(gameS.Result.gameObject);

        powerSpinImg.gameObject.SetActive(false);
        gameS.Result.gameObject.SetActive(true);
        powerSpinImg.color = new Color32(255, 255, 255, 255);
        // The same Result position that ShowPowerModeOnSpin restores.
        gameS.Result.transform.localPosition = new Vector3(-7f, -3f, 0f);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        coinPS.gameObject.SetActive(false);
        if (firstRun)
        {
            centerWheel.GetComponent<Animator>().Play("DoubleChance");            
        }
    }

    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        Debug.Log("Show called");        
        this.previousPowerSpin = powerSpinMode;
        this.previousPowerValue = powerSpinValue;

        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.gameObject.SetActive(false);
        powerSpinImg.color = new Color32(255, 255, 255, 255);
        LeanTween.cancel(gameS.Result.gameObject);
        gameS.Result.transform.localPosition = new Vector3(-7f, -3f, 0f);
        if (powerSpinMode)
        {
            // Uses the sprite at index value minus one, with 0 kept at 0, e.g. value 3 uses
            // powerValSprite[2]; a value beyond the array length throws.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }
        // Over 0.1 s the image tweens to full scale, local Y 0 and alpha 1, and it is activated
        // straight away.
        LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
        LeanTween.moveLocalY(powerSpinImg.gameObject, 0f, 0.1f);
        LeanTween.alpha(powerSpinImg.gameObject, 1f, 0.1f);        
        powerSpinImg.gameObject.SetActive(true);
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.color = new Color(255, 255, 255, 255);
        LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(1f, 1f, 1f), 0.3f);
        // Over 0.3 s the image moves to (-3.44, 0, 0) and full scale; on completion any tween
        // still on it is cancelled.
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(-3.44f, 0f, 0f), 0.3f).setOnComplete(() =>
        {
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        });
    }

    void OnDestroy()
    {
        Debug.Log("wheel ps destroyed");
        if (coinPS != null)
        {
            Destroy(coinPS.gameObject);
        }
    }

    internal void ShowWinAnim(bool v)
    {
        // v decides whether the frame animation shows; the confetti shows on every call.
        if (v) 
            wheelFrameAnim.SetActive(true);
        else
            wheelFrameAnim.SetActive(false);

        winConfed.SetActive(true);

        // Stop then Play restarts the confetti from the beginning, even if it is still playing.
        winConfed.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        winConfed.transform.GetChild(0).GetComponent<ParticleSystem>().Play();

        // A hide still queued by an earlier win is cancelled, so each win shows its full 4 seconds.
        CancelInvoke("HideWinAnim");
        Invoke("HideWinAnim", 4f);
    }

    void HideWinAnim() {

        winConfed.SetActive(false);
        wheelFrameAnim.SetActive(false);

    }
}
