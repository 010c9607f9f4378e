/*
 * Dismissible message box: SetText fills the label, ButtonEnable shows or hides OK and sets
 * whether it quits, and Quit, bound to OK in Start, hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertDialog : MonoBehaviour
{    
    public Text text;
    public System.Action onClose;
    public Button OkButton;
    bool quitGame = false;

    void Start()
    {
        OkButton.onClick.AddListener(Quit);
    }

    public void Quit()
    {
        if (quitGame)
        {
            Application.Quit();
        }
        gameObject.SetActive(false);
    }

    public void ButtonEnable(bool enable, bool quitG = false)
    {
        OkButton.gameObject.SetActive(enable);
        // Stays set until the next ButtonEnable call; quitG defaults to false.
        quitGame = quitG;
    }


    public void OnClose()
    {
        gameObject.SetActive(false);

        if (onClose != null)
        {
            onClose();
        }

    }


    public void SetText(string message)
    {
        text.text = message;

    }

}
