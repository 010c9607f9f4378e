/*
 * Pointer enter and exit hooks with empty bodies, which HoverButton extends and calls as its base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Vector2 hotSpot;

    void Start()
    {
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
				{
    }
}
