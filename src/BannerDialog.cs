/*
 * Banner popup that hides the two banner buttons while open and, when closed, restores them and
 * clears showBanner on the parent's LobbyCS.
 */
using UnityEngine;
public class BannerDialog : MonoBehaviour
{

    public GameObject bannerTCBtn;
    public GameObject bannerTezBtn;
    // Use this for initialization
    void Start()
    {
        //TinyTeen
        bannerTCBtn.SetActive(false);
        bannerTezBtn.SetActive(false);
    }

    public void OnCloseDialog()
    {
        gameObject.SetActive(false);
        //TinyTeen
        bannerTCBtn.SetActive(true);
        bannerTezBtn.SetActive(true);
        transform.parent.GetComponent<LobbyCS>().showBanner = false;
    }

}
