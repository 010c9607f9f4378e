/*
 * Drives the center wheel's first child, an animated spinner image, along with a power-spin badge
 * and a coin particle burst. Awake creates the coin effect under the center wheel and hides the
 * spinner, and StartCenterWheelRotation and StopCenterWheelRotation show and hide the spinner
 * around an animator clip. The power-mode methods pick a sprite from powerSpinValue.
 * ScalePowerModeOnSpin starts repeating tweens, which CancelTweens stops. OnDestroy removes the
 * coin effect that Awake created.
 */
using UnityEngine;
using UnityEngine.UI;


public class WheelSTW : MonoBehaviour
{
    public GameObject centerWheel;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;

    public ParticleSystem coinPS { get; set; }
    public GameObject coinPSPrefab;

    private GameSpinPrint gameS => UIManager.Instance.game.GetComponent<GameSpinPrint>();
    bool prevSpinMode;
    int prevSpinValue;

    private void Awake()
    {
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);

        // SetParent appends coinPS as the last child, so GetChild(0) in the methods below still
        // finds the spinner.
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0, 0, -4000);
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

        // The spinner starts hidden, with its animator off, until StartCenterWheelRotation is
        // called.
        centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void StartCenterWheelRotation(string clip)
    {
        centerWheel.transform.GetChild(0).gameObject.SetActive(true);
        Animator anim = centerWheel.transform.GetChild(0).GetComponent<Animator>();
        anim.enabled = true;
        // A zero fade time jumps straight to the clip's state instead of blending into it.
        anim.CrossFade(clip, 0);
    }

    public void StopCenterWheelRotation(string clip)
    {
        Animator anim = centerWheel.transform.GetChild(0).GetComponent<Animator>();
        anim.enabled = false;
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
    }


    public void Reset()
    {
    }
    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
    }
    public void CancelTweens()
    {
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(gameS.Result.gameObject);
        powerSpinImg.gameObject.SetActive(false);
    }
    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
    }
    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {

        Vector2 size = new Vector2(45, 26);


        if (!powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(false);
            powerSpinImg.sprite = powerValSprite[0];
        }
        else
        {
            // Values 0 and 1 both pick sprite 0, and any other value n picks sprite n-1, so 3
            // picks index 2; values must stay within 0 to powerValSprite.Length.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        coinPS.gameObject.SetActive(false);


        Vector2 size = new Vector2(45, 26);

        Image centerspin = centerWheel.transform.GetChild(0).GetComponent<Image>();

    }
    public void ShowPowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        Image centerSpin = centerWheel.transform.GetChild(0).GetComponent<Image>();

        // Turning the animator off first keeps it from overwriting the position, scale and color
        // set just below.
        centerSpin.GetComponent<Animator>().enabled = false;
        centerSpin.transform.localPosition = new Vector3(0, 0, 0);
        centerSpin.transform.localScale = new Vector3(1, 1, 1);
        centerSpin.color = new Color(255, 255, 255, 255);

        if (!powerSpinMode)
        {
            Vector2 size = new Vector2(50, 30);

            centerSpin.sprite = powerValSprite[0];

            Debug.Log(powerSpinValue + " onSpin");

        }
        else
        {
            Debug.Log("OnSpin " + powerSpinValue);
            // Uses the same value-to-sprite mapping as ShowPowerModeAfterSpin.
            centerSpin.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
            centerSpin.color = new Color(centerSpin.color.r, centerSpin.color.g, centerSpin.color.b, 255);
        }
    }
    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        powerSpinImg.gameObject.SetActive(true);
        Animator animator = centerWheel.transform.GetChild(0).GetComponent<Animator>();
        animator.StopPlayback();
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(gameS.Result.gameObject);
        // Both tweens ping-pong with an int.MaxValue loop count, so they keep running until
        // LeanTween.cancel is called on these objects, as in CancelTweens or at the start of this
        // method.
        LeanTween.scale(gameS.Result.gameObject, new Vector3(0f, 0f, 0f), 1f).setLoopPingPong(int.MaxValue);
        LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1f).setLoopPingPong(int.MaxValue);
        // Invoke calls disAblepowerSpin by name, so renaming that method would silently break this
        // two-second hide without a compile error.
        Invoke("disAblepowerSpin", 2f);
    }

    void disAblepowerSpin()
    {
        powerSpinImg.gameObject.SetActive(false);
    }





    private void OnDestroy()
    {
        // Guards against the effect having already been destroyed, for example along with its
        // parent centerWheel.
        if (coinPS != null)
        {
            Destroy(coinPS.gameObject);
        }
    }

}
