using UnityEngine;

/// <summary>
/// The lobby panel. Its game buttons are wired in the scene to SFSConnect.JoinRoom. showBanner is
/// set on each login and cleared when the banner dialog is closed.
/// </summary>
public class LobbyCS : MonoBehaviour
{
    public bool showBanner;
    public BannerDialog bannerDialog;

    public void OnLobbyJoined()
    {
        UIManager.Instance.RestLoginAndLobby(false, true);
        UIManager.Instance.EnableHeader(true);
        UIManager.Instance.header.GetComponent<Header>().SwitchToLobby();
        UIManager.Instance.tripleChanceTab.SetActive(false);
        UIManager.Instance.SwitchTab(true);
        bannerDialog.gameObject.SetActive(showBanner);
    }
}
