using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login panel. The remember-me toggle's change is wired in the scene to
/// UIManager.RemeberToggle.
/// </summary>
public class Login : MonoBehaviour
{
    public Toggle rememberMe;
    public GameObject btnHolderBg;
    public GameObject loader;

    public void EnableBtnHolderBg(bool enable)
    {
        btnHolderBg.SetActive(enable);
    }

    public void PlayLoaderAnim()
    {
        loader.SetActive(true);
    }

    public void StopLoaderAnim()
    {
        loader.SetActive(false);
    }
}
