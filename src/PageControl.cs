using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This script handles Previous and Next buttons in games with pagination
/// </summary>
public class PageControl : MonoBehaviour
{
    /// <summary>
    /// Button which handles seeing next numbers
    /// </summary>
    public Button increaseBtn;

    /// <summary>
    /// Decrease Button.
    /// </summary>
    public Button decreaseBtn;

    /// <summary>
    /// Text Display number
    /// </summary>
    public Text pageNumberTxt;
    public GameObject blocker;

    internal void EnableBlocker(bool v)
    {
        // Turns the blocker on or off, so that while it is on, the paging buttons cannot be used.
        blocker.SetActive(v);
    }

    internal void RemoveListeners()
    {
        // Clears both buttons; call this before AddListeners, or each call stacks another handler.
        increaseBtn.onClick.RemoveAllListeners();
        decreaseBtn.onClick.RemoveAllListeners();
    }

    internal void AddListeners(UnityAction action,bool increase)
    {
        if (increase)
        {
            increaseBtn.onClick.AddListener(action);
        }
        else
        {
            decreaseBtn.onClick.AddListener(action);
        }
        
    }
}
