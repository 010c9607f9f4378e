using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The chip tray: child i is the chip worth chipValues[i] (a Button). The selected chip stands
    /// enlarged, and its value is what each later bet places.
    /// </summary>
    public class BetChipController_SC : MonoBehaviour
    {
        public int[] chipValues = { 10, 20, 50, 100, 500, 1000 };

        public int curSelectedChip { get; set; }

        void Start()
        {
            for (int i = 0; i < chipValues.Length; i++)
            {
                int index = i;
                transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectChip(index);
                    UIManager.Instance.game.GetComponent<AudioManager_SC>().PlayMusic(Music.CHIPS);
                });
            }
        }

        /// <summary>
        /// No chip selected: every chip back to its normal size, and no chip value.
        /// </summary>
        public void ResetChips()
        {
            for (int i = 0; i < chipValues.Length; i++)
                transform.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
            curSelectedChip = 0;
        }

        public void SelectChip(int index)
        {
            ResetChips();
            transform.GetChild(index).localScale = new Vector3(1.1f, 1.1f, 1.1f);
            curSelectedChip = chipValues[index];
        }
    }
}
