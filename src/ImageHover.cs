/*
 * Swaps an Image between normal and highlight sprites on pointer enter and exit, and resets it to
 * normal when enabled; a sprite left null is skipped. A click invokes onClick with gameName and
 * index.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Assigned by other code; if it is null, clicks are ignored.
    /// </summary>
    public Action<string, int> onClick;
    public string gameName;
    public int index;
    public Sprite highlightSprite;
    public Sprite normalSprite;

    public void OnEnable()
    {
        if (normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (highlightSprite != null)
        {
            GetComponent<Image>().sprite = highlightSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick.Invoke(gameName, index);
        }
    }
}
