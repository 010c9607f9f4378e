/*
 * Controls an alert box and the exit path. Exit hides the alert and then checks which UIManager
 * panels exist or are visible. Depending on that, it either tears the session down and quits the
 * application, or only sends a logout request.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

public class GameManager : MonoBehaviour
{
    public GameObject AlertBox;
    public Text AlertMsg;
    
    private void Start()
    {
        AlertBox.SetActive(false);
    }

    public void closeGameRequest()
    {
        Exit();
    }

    public void closeGO(GameObject other)
    {
        other.SetActive(false);
    }

    public void Exit()
    {
        AlertBox.SetActive(false); 
        // When the login panel is showing, shutdown runs in this order: logout request, clear game
        // state, remove the listener from the GameController on the object named "Main Camera",
        // close the connection, then quit.
        if (UIManager.Instance.login.activeSelf)
        {
            UIManager.Instance.header.GetComponent<Header>().claimPopup.gameObject.SetActive(false);
            SFSConnect.Instance.SendLogoutRequest();
            UIManager.Instance.ClearGame();
            GameObject.Find("Main Camera").GetComponent<GameController>().RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
            Application.Quit();
        }
        else if (UIManager.Instance.infoPanel)
        {
            if (!UIManager.Instance.infoPanel.activeSelf)
            {
                UIManager.Instance.header.GetComponent<Header>().claimPopup.gameObject.SetActive(false);
                SFSConnect.Instance.SendLogoutRequest();
            }
        }
        else
        {
            UIManager.Instance.header.GetComponent<Header>().claimPopup.gameObject.SetActive(false);
            SFSConnect.Instance.SendLogoutRequest();
        }
    }
}
