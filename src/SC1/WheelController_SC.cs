using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The card wheel. Its slots run clockwise from the pointer in seat order: a seat "xy" is slot
    /// x * (Slots / 4) + y, and the wheel at angle slot * 360 / Slots shows that slot at the
    /// pointer.
    /// </summary>
    public class WheelController_SC : MonoBehaviour
    {
        public Transform wheel;
        public Highlight_SC highlight;
        public ParticleSystem coinPS;
        public Text bonusTxt; // the bonus multiplier badge

        public float spinTime = 5f;
        public int turns = 4;

        float angle;

        GameSC gameS { get { return UIManager.Instance.game.GetComponent<GameSC>(); } }

        AudioManager_SC audioManager { get { return UIManager.Instance.game.GetComponent<AudioManager_SC>(); } }

        protected virtual int Slots { get { return 16; } }
        protected virtual bool BonusSpin { get { return gameS.bonusSpin; } }
        protected virtual int BonusValue { get { return gameS.bonusValue; } }

        protected virtual void SpinComplete()
        {
            gameS.SpinComplete();
        }

        float SlotAngle(string lucky)
        {
            int slot = int.Parse(lucky.Substring(0, 1)) * (Slots / 4) + int.Parse(lucky.Substring(1));
            return slot * 360f / Slots;
        }

        void SetAngle(float a)
        {
            angle = a;
            wheel.localEulerAngles = new Vector3(0f, 0f, a);
        }

        public void Reset()
        {
            StopAllCoroutines();
            SetAngle(0f);
            highlight.ResetResult();
            coinPS.gameObject.SetActive(false);
            bonusTxt.gameObject.SetActive(false);
        }

        public void SetWinPos(string lucky)
        {
            SetAngle(SlotAngle(lucky));
        }

        public void StartSpin(string lucky, bool bonusSpin, int bonusValue)
        {
            StopAllCoroutines();
            StartCoroutine(Spin(lucky, bonusSpin, bonusValue));
        }

        /// <summary>
        /// Turns the wheel clockwise through several full turns, slowing down, until the lucky slot
        /// stands at the pointer; then tells the game the spin is over.
        /// </summary>
        IEnumerator Spin(string lucky, bool bonusSpin, int bonusValue)
        {
            ShowBonus(bonusSpin, bonusValue);
            audioManager.PlayWheelSpin();

            float from = angle % 360f;
            float to = SlotAngle(lucky) - 360f * turns;
            for (float t = 0f; t < spinTime; t += Time.deltaTime)
            {
                float k = 1f - t / spinTime;
                SetAngle(from + (to - from) * (1f - k * k * k));
                yield return null;
            }
            SetWinPos(lucky);

            audioManager.StopWheelSpin();
            SpinComplete();
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
        }

        /// <summary>
        /// A new round: the last round's coins and lights go, and the badge shows the bonus the
        /// game now holds.
        /// </summary>
        public void ShowBonusOnReset()
        {
            coinPS.gameObject.SetActive(false);
            highlight.ResetResult();
            ShowBonus(BonusSpin, BonusValue);
        }

        void ShowBonus(bool bonusSpin, int bonusValue)
        {
            bonusTxt.text = bonusValue + "X";
            bonusTxt.gameObject.SetActive(bonusSpin && bonusValue > 1);
        }
    }
}
