/*
 * Hover effect for an info button: entering the pointer or calling PlayAnim enables the Animator
 * and plays InfoBtn, and exiting stops and disables it; none of this happens while selected is
 * true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InfoPanelBtnAB : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public bool selected = false;
    public void PlayAnim()
    {
        if (!selected)
        {            
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().Play("InfoBtn");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selected) {            
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().Play("InfoBtn");
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!selected) { 
            // Disabling the Animator leaves the button frozen on its last animated frame.
            GetComponent<Animator>().StopPlayback();
            GetComponent<Animator>().enabled = false;
        }            
    }
}
