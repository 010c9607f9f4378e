using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// On the card image of a seat (the seat's child 1): flashes the win sprite over the winning
    /// card and leaves it showing until the seat is cleared.
    /// </summary>
    public class BtnSpriteChange_SC : MonoBehaviour
    {
        GameSC gameS { get { return UIManager.Instance.game.GetComponent<GameSC>(); } }

        public void PlayAnimation()
        {
            StartCoroutine(Flash());
        }

        IEnumerator Flash()
        {
            Image img = GetComponent<Image>();
            Sprite current = img.sprite;
            for (int i = 0; i < 6; i++)
            {
                img.sprite = i % 2 == 0 ? gameS.winSprite : current;
                yield return new WaitForSeconds(0.2f);
            }
            img.sprite = gameS.winSprite;
        }
    }
}
