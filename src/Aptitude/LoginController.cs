using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Aptitude
{
    /// <summary>
    /// LoginController for login screnn to initialize smartfox connection
    /// </summary>
    public class LoginController : MonoBehaviour
    {
        /// <summary>
        /// Username inputfield
        /// </summary>
        public InputField nameInput;

        /// <summary>
        /// Password inputfield
        /// </summary>
        public InputField passInput;

        /// <summary>
        /// Login button
        /// </summary>
        public Button loginButton;

        /// <summary>
        /// Display error text
        /// </summary>
        public Text errorText;

        /// <summary>
        /// Display login error text.
        /// </summary>
        public Text loginErrorTxt;

        /// <summary>
        /// The message display box
        /// It contains login failure reasons
        /// </summary> 
        public GameObject msgBox;

        /// <summary>
        /// The signal background
        /// </summary>
        public Image signalBG;

        /// <summary>
        /// The signal status message
        /// </summary> 
        public Text signalStatusMsg;

        /// <summary>
        /// Lobby Username
        /// </summary> 
        public Text LobbyUserNameTxt;

        /// <summary>
        /// Lobby Balance Text
        /// </summary> 
        public Text LobbyBalanceTxt;

        /// <summary>
        /// Offline signal Sprite
        /// </summary>
        public Sprite offlineSprite;

        /// <summary>
        /// Online signal Sprite
        /// </summary>
        public Sprite onlineSprite;        

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start()
        {
            // Runs on every load of this screen, so the front panel and login view are shown
            // before any connection state is known.
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);
            // Keeps the client running while unfocused so SmartFox events and retries continue in
            // the background.
            Application.runInBackground = true;  
            // Handlers are added here but never removed, so this component must live as long as
            // the SFSConnect singleton.
            SFSConnect.Instance.onConnection += OnConnection;            
            SFSConnect.Instance.onConnectionLost += OnConnectionLost;   
            SFSConnect.Instance.onLogout += OnLogout;
            SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
            SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
            SFSConnect.Instance.onError += ShowErrorAndMsg;
            SFSConnect.Instance.onLoginError += OnLoginError;
            SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
            SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;            
            SFSConnect.Instance.onRoomJoined += OnRoomJoined;            
            SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;
            SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;
            errorText.text = string.Empty;
            // Login inputs stay disabled until a connection succeeds and OnConnection enables
            // them.
            Reconnect();
        }

        public void Reconnect()
        {
            EnableLoginUI(false);
            // A fresh SmartFox client is built whenever none exists or the existing one is
            // disconnected; a live connection is reused.
            if (!SFSConnect.IsInitialized)
            {                
                SFSConnect.Instance.InitSmartFox();
                SFSConnect.Instance.Connect();
            }
            else
            {
                if (SFSConnect.IsConnected)
                {
                    // Already connected, so the connection handler is invoked directly because no
                    // new connection event will arrive.
                    OnConnection(true);
                }
                else
                {
                    SFSConnect.Instance.InitSmartFox();
                    SFSConnect.Instance.Connect();
                }
            }
        }

        /// <summary>
        /// Raises the login button click event.
        /// </summary>
        public void OnLoginButtonClick()
        {
            loginErrorTxt.text = string.Empty;
            UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
            // The loader keeps spinning until OnLoginSuccess or OnLoginError stops it.
            SFSConnect.Instance.SendLoginRequest(nameInput.text, passInput.text);
        }

        /// <summary>
        /// Disables the login UI.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        private void EnableLoginUI(bool enable)
        {
            nameInput.interactable = enable;
            passInput.interactable = enable;
            loginButton.interactable = enable;
            // Focus goes to the name field even when the inputs are being disabled.
            nameInput.Select();
            nameInput.ActivateInputField();
        }

        /// <summary>
        /// Shows the error and message at bottom on login success/ failure
        /// </summary>
        /// <param name="msg">Message.</param>
        public void ShowErrorAndMsg(string msg)
        {
            Debug.Log(msg);
            msgBox.SetActive(true);
            errorText.text = msg;
            // A hide still pending for an earlier message is cancelled, so each message shows its
            // full 2 seconds.
            CancelInvoke("HideMsg");
            Invoke("HideMsg", 2f);
        }

        /// <summary>
        /// Hide message at the bottom after 2 seconds
        /// </summary>
        private void HideMsg()
        {
            msgBox.SetActive(false);
        }

        /// <summary>
        /// Called when room joined is successful with normal and game lobby
        /// </summary>
        /// <param name="roomName">Room name.</param>
        private void OnRoomJoined(string roomName)
        {
            Debug.Log("roomName: " + roomName);
            // Only these room names open a game; any other name hides login and lobby without
            // switching to a game.
            UIManager.Instance.RestLoginAndLobby(false, false);
            if(roomName.Equals("TC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.TC1, roomName);
            }
            else if (roomName.Equals("TCC"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.TC2, roomName);
            }
            else if (roomName.Equals("STW1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.GameS2W_P, roomName);
            }
            else if (roomName.Equals("JJ1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.GameJJ, roomName);
            }
            else if (roomName.Equals("SC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.SC1, roomName);
            }
            else if (roomName.Equals("FC1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.FC1, roomName);
            }
            else if (roomName.Equals("AB1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.AB1, roomName);
            }
            else if (roomName.Equals("LC12_1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.LC12_1, roomName);
            }
            else if (roomName.Equals("HR1"))
            {
                UIManager.Instance.SwitchGame(UIManager.GameType.TEZ1, roomName);
            }
        }


        /// <summary>
        /// Called when lobby data recieved.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="balance">Balance.</param>
        private void OnLobbyDataRecieved(string username, string balance)
        {
            UIManager.Instance.header.GetComponent<Header>().usernameTxt.text = "Welcome, " + username;
            GameController.Instance.userName = username;
            UIManager.Instance.header.GetComponent<Header>().balChipTxt.text = balance;
            // Throws if the balance string is empty or not an integer, for example when the user
            // variables held no "balance" entry.
            GameController.Instance.balance = Convert.ToInt32(balance);
        }


        /// <summary>
        /// Ons the between login error.
        /// </summary>
        /// <param name="msg">Message.</param>
        private void OnLoginError(string msg, string errorCode)
        {
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
            // Throws if the code is not numeric; codes outside this list leave the error text
            // empty with no popup.
            switch(Convert.ToInt32(errorCode))
            {
                case 200:
                    loginErrorTxt.text = "Empty User Details";
                    break;
                case 201:
                    loginErrorTxt.text = "Invalid Password";
                    break;
                case 202:
                    loginErrorTxt.text = "Invalid Username";
                    break;                
                case 203:
                    loginErrorTxt.text = "User Online";
                    break;
                case 204:
                    loginErrorTxt.text = "New Version Found";
                    // Code 204 opens the update dialog and starts the upgrade at once.
                    UIManager.Instance.ShowUpdateDialog();
                    UIManager.Instance.updateDialog.GetComponent<UpdateDialog>().Upgrade();
                    break;
                case 206:
                    UIManager.Instance.ShowMsgPopUp("Contact Back Office");
                    break;
                case 207:
                    UIManager.Instance.ShowMsgPopUp("Connection Error");
                    break;
            }
        }

      
        /// <summary>
        /// Ons the between login success.
        /// </summary>
        private void OnLoginSuccess()
        {
            Debug.Log("OnLogin Success");
            // The user is saved before the inputs are cleared, so the typed values are still
            // available when SaveUser runs.
            UIManager.Instance.SaveUser();
            loginErrorTxt.text = string.Empty;
            if (!UIManager.Instance.rememberMe)
            {
                nameInput.text = string.Empty;
                passInput.text = string.Empty;
            }
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
        }

        /// <summary>
        /// Called when user logoutsent request from server
        /// </summary>
        private void OnLogout()
        {
            // Expects an active object named "Main Camera" that has a GameController.
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            controller.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            controller.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.RestLoginAndLobby(true, false);
            // An empty name is passed when no game is loaded.
            UIManager.Instance.UnloadGameScene((UIManager.Instance.game != null) ? UIManager.Instance.game.name : string.Empty);
        }

        /// <summary>
        /// Called when then user leaves room
        /// </summary>
        private void OnUserLeaveRoom()
        {
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            controller.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            controller.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.frontPanel.SetActive(true);
            // Unlike logout and connection loss, the session stays open, so the lobby is shown and
            // rejoined.
            UIManager.Instance.RestLoginAndLobby(false, true);
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
            UIManager.Instance.UnloadGameScene((UIManager.Instance.game != null) ? UIManager.Instance.game.name : string.Empty);
        }

        /// <summary>
        /// Raises the UDP init success event.
        /// </summary>
        private void OnUDPInitSuccess()
        {
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        /// <summary>
        /// Raises the UDP init failure event.
        /// </summary>
        /// <param name="message">Message.</param>
        private void OnUDPInitFailure(string message)
        {
            ShowErrorAndMsg(message);
        }

        /// <summary>
        /// Raises the connection lost event.
        /// Called when the connection connection lost.
        /// </summary>
        /// <param name="message">Message.</param>
        private void OnConnectionLost(string message)
        {
            // Retries are driven by SFSConnect.Update; this handler only resets the game and shows
            // the retry panel.
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            controller.RemoveListener();
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            controller.StopAllCoroutines();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
            UIManager.Instance.EnableHeader(false);
            UIManager.Instance.RestLoginAndLobby(true, false);
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.retryConPanel.SetActive(true);
            UIManager.Instance.UnloadGameScene((UIManager.Instance.game != null) ? UIManager.Instance.game.name : string.Empty);
        }

        /// <summary>
        /// Raises the update connection status event.
        /// </summary>
        /// <param name="message">Message.</param>
        public void OnUpdateConnectionStatus(string message)
        {
            
        }

        /// <summary>
        /// Raises the connection event.
        /// </summary>
        /// <param name="connected">If set to <c>true</c> connected.</param>
        private void OnConnection(bool connected)
        {
            if (connected)
            {
                UIManager.Instance.retryConPanel.SetActive(false);
                // This flag is set once and never cleared, so after one slow connect the warning
                // appears on every later connect.
                if (SFSConnect.Instance.IsSlowInternetConnectivity)
                {
                    ShowErrorAndMsg("Slow Internet Connectivity. Playing " + Application.productName + " is not recommended on this connection");
                }
                EnableLoginUI(true);
            }
            else
            {
                // Reached only after retries run out, and the network error panel quits the
                // application when closed.
                UIManager.Instance.retryConPanel.SetActive(false);
                UIManager.Instance.networkErrorPanel.SetActive(true);
            }
        }
    }
}
