/*
 * Drives hover feedback for a game button: when the pointer enters or leaves, the Animator on the
 * button's first child plays a forward or reversed state chosen by buttonType. Both handlers do
 * nothing while the Button component on the same object is not interactable, and any type outside
 * the five listed cases is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; 

public class GameButtonAB : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Selects which pair of animation states the two hover handlers play.
    /// </summary>
    public ButtonType buttonType;
    #region
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover animation runs only while the button accepts clicks, so a disabled button stays
        // visually still.
        if (GetComponent<Button>().interactable)
        { 
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    transform.GetChild(0).GetComponent<Animator>().Play("ClearAnim");
                    break;
                case ButtonType.DOUBLE:
                    transform.GetChild(0).GetComponent<Animator>().Play("DoubleAnim");
                    break;
                case ButtonType.TRIPLE:
                    transform.GetChild(0).GetComponent<Animator>().Play("TripleAnim");
                    break;
                case ButtonType.INFO:
                    transform.GetChild(0).GetComponent<Animator>().Play("InfoAnim");
                    break;
                case ButtonType.REPEAT:
                    transform.GetChild(0).GetComponent<Animator>().Play("RebetAnim");
                    break;

                default: break;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable)
        { 
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    // State names are matched exactly, so CLEAR's reverse uses the "_Reversed"
                    // suffix while the other types use "_Reverse".
                    transform.GetChild(0).GetComponent<Animator>().Play("ClearAnim_Reversed");
                    break;
                case ButtonType.DOUBLE:
                    transform.GetChild(0).GetComponent<Animator>().Play("DoubleAnim_Reverse");
                    break;
                case ButtonType.TRIPLE:
                    transform.GetChild(0).GetComponent<Animator>().Play("TripleAnim_Reverse");
                    break;
                case ButtonType.INFO:
                    transform.GetChild(0).GetComponent<Animator>().Play("InfoAnim_Reverse");
                    break;
                case ButtonType.REPEAT:
                    transform.GetChild(0).GetComponent<Animator>().Play("RebetAnim_Reverse");
                    break;
                default: break;
            }
        }
    }
    #endregion

}
