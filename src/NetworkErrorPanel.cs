/*
 * While enabled, shows the alert dialog and quits the application when it closes; the handler is
 * removed on disable so re-enabling never subscribes it twice.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.SceneManagement;

public class NetworkErrorPanel : MonoBehaviour
{

    public AlertDialog alertDialog;
    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        alertDialog.gameObject.SetActive(true);
        alertDialog.onClose += OnClose;       
    }

    private void OnDisable()
    {
        alertDialog.onClose -= OnClose;
    }

    /// <summary>
    /// Raises the close event.
    /// </summary>
    public void OnClose()
    {
        Application.Quit();
    }
}
