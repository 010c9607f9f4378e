/*
 * Owns the single SmartFox client for the app and turns its server events into public Action
 * callbacks that screens subscribe to. Awake keeps one instance alive across scene loads and
 * builds the connection config. InitSmartFox must then create the client and wire its events
 * before Connect or any Send call, since those use the static client directly. FixedUpdate pumps
 * the client's queued events, so handlers run on Unity's main thread. A failed or lost connection
 * arms a timer in Update that rebuilds the client and reconnects, limited by a retry count that
 * only a successful connection resets.
 */
using Aptitude;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Aptitude
{
    /// <summary>
    /// SFSConnect for maintaining smartfox connection
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        /// <summary>
        /// Gets the instance of SfsConnection
        /// </summary>
        /// <value>The instance.</value>
        public static SFSConnect Instance { get { return mInstance; } }

        /// <summary>
        /// Set by the first Awake; later copies destroy themselves, so Instance keeps referring to
        /// the first SFSConnect created.
        /// </summary>
        private static SFSConnect mInstance = null;

        /// <summary>
        /// SmartFox instance
        /// </summary>
        /// 
        private static SmartFox sfs;

        /// <summary>
        /// Occurs when on error.
        /// </summary>
        public Action<string> onError;

        public Action<string, string> onLoginError;

        public Action<string> onRoomJoined;

        public Action onLoginSuccess;

        public Action onLogout;

        public Action<string, string> onLobbyDataRecieved;

        public Action onUDPInitSuccess;

        public Action<string> onUDPInitFailure;

        public Action<bool> onConnection;

        public Action<string> onConnectionLost;

        public Action<string> onConStatusUpdate;

        public Action<string, ISFSObject> onExtensionResponse;

        public Action<int> onPingPong;

        public Action onUserLeaveRoom;

        /// <summary>
        /// With a limit of 2, one automatic retry follows a failure: the first failure makes the
        /// count 1 (1 &lt; 2, retry armed), the second makes it 2 and is reported to listeners
        /// instead.
        /// </summary>
        private static int MAX_RETRY_ATTEMPTS = 2;
        /// <summary>
        /// Number of one-second ticks counted in Update before a retry; with 3, a reconnect starts
        /// roughly three seconds after canAttempt is set.
        /// </summary>
        private static int RECONNECT_WAIT_TIME = 3;
        private ConfigData cfg;
        private int noOfRetryAttempts;
        private int reconnectCounter;
        /// <summary>
        /// Set only by the failure handlers while retries remain, and cleared on success or just
        /// before a retry starts, so each arming launches at most one attempt.
        /// </summary>
        private bool canAttempt;
        /// <summary>
        /// Time.time stamps in seconds taken in Connect and in the CONNECTION handler, used for the
        /// slow-connection check.
        /// </summary>
        private double conAttemptStartTime, conAttemptEndTime;
        /// <summary>
        /// Only ever assigned true, so once a connect has taken 8 seconds or more this instance
        /// stays flagged, even after later fast connects.
        /// </summary>
        private bool slowInternetConnectivity;
        private string defaultHost = "203.0.113.10";
        private string defaultZone = "SyriRexGamezPHP";
        private int defaultTcpPort = 9945;

        /// <summary>
        /// Seconds left in the current one-second tick of the retry timer; reset to 1 on every
        /// failure so each wait starts fresh.
        /// </summary>
        private float timeLeft = 1f;

        private void Awake()
        {
            //Singleton pattern
            if (mInstance == null)
            {
                mInstance = this;
                // Keeps this object, and with it the client, alive when scenes load or unload.
                DontDestroyOnLoad(this.gameObject);
            }
            else if (mInstance != this)
            {
                //destroy my reference to the game object am attached to                
                Destroy(gameObject);
                
                // Returning before the config is built means only the surviving instance holds
                // cfg.
                return;
            }


            // Fixed connection settings; BlueBox is off, so no HTTP tunnelling fallback is used
            // when the socket connection fails.
            cfg = new ConfigData();
            cfg.Host = defaultHost;
            cfg.Port = defaultTcpPort;
            cfg.Zone = defaultZone;
            cfg.Debug = false;
            cfg.UseBlueBox = false;

            // Replaces SmartFox's default texts for these custom login error codes; they arrive as
            // errorMessage in LOGIN_ERROR events, while LoginController picks its own text from
            // the code.
            SFSErrorCodes.SetErrorMessage(200, "Empty username or password..");
            SFSErrorCodes.SetErrorMessage(201, "Incorrect pasword");
            SFSErrorCodes.SetErrorMessage(202, "Invalid Username");
            SFSErrorCodes.SetErrorMessage(203, "User already logged In");
            SFSErrorCodes.SetErrorMessage(204, "Please upgrade to the latest version to continue playing Triple Chance.");            
            SFSErrorCodes.SetErrorMessage(206, "Please Contact Office");
        }

        /// <summary>
        /// Init smartfox instance
        /// </summary>
        /// <returns>The smart fox.</returns>
		public void InitSmartFox()
        {
            // Listeners come off the old client before it is replaced, so a discarded client can
            // no longer call these handlers.
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                sfs = null;
            }
            sfs = new SmartFox();
            // In thread-safe mode events are queued instead of raised on the socket thread, which
            // is why FixedUpdate has to call ProcessEvents.
            sfs.ThreadSafeMode = true;

            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVarUpdate);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
            // Creates the device ID file on first run; SendLoginRequest reads it back at login.
            GenerateSystemUniqueID();

        }

        /// <summary>
        /// Forwards the lagValue measured by the lag monitor that OnLogin enables, cast to int.
        /// </summary>
        public void OnPingPong(BaseEvent evt)
        {
            if(onPingPong != null)
            {                
                onPingPong((int)evt.Params["lagValue"]);
            }
        }

        /// <summary>
        /// Connect the smartfox and initializes and emits the connection event
        /// </summary>
        public void Connect()
        {
            // Start time for the slow-connection check done when the CONNECTION event arrives.
            conAttemptStartTime = Time.time;
            sfs.Connect(cfg);            
        }

        private void Update()
        {
            // Counts only while a client exists, is neither connected nor connecting, and a
            // failure has armed a retry, so attempts never overlap.
            if (IsInitialized && !sfs.IsConnected && !sfs.IsConnecting && canAttempt)
            {
                timeLeft -= Time.deltaTime;
                if (timeLeft < 0)
                {
                    timeLeft = 1.0f;
                    reconnectCounter++;

                    // Third tick, about three seconds after arming: disarm first, then build a
                    // fresh client and connect; if this attempt fails too, OnConnection decides
                    // whether to re-arm.
                    if (reconnectCounter == RECONNECT_WAIT_TIME)
                    {
                        reconnectCounter = 0;
                        canAttempt = false;
                        InitSmartFox();
                        Connect();
                    }
                }
            }
        }

        /// <summary>
        /// Process the smartfox events
        /// </summary>
        private void FixedUpdate()
        {
            if (sfs != null)
            {
                // Dispatches the queued events into the handlers below on the main thread; no
                // listener hears anything until this runs.
                sfs.ProcessEvents();
            }
        }

        /// <summary>
        /// Raises the room join error event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnRoomJoinError(BaseEvent evt)
        {            
            if (onError != null)
            {
                onError("Room join failed: " + evt.Params["errorMessage"]);
            }
        }

        /// <summary>
        /// Raises the room join event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnRoomJoin(BaseEvent evt)
        {
            // Cancelling first keeps a single keep-alive schedule when rooms are joined
            // repeatedly; it first fires after 120 seconds, then every 120 seconds.
            CancelInvoke("SendNeverExpireSessionRequest");
            InvokeRepeating("SendNeverExpireSessionRequest", 2 * 60, 2 * 60);
            Debug.Log("OnRoomJoin Success");            
            Room room = (Room)evt.Params["room"];
            // Game rooms go to onRoomJoined with the room name; any other room is treated as the
            // lobby and raises onUDPInitSuccess whether or not UDP has been initialised.
            if (room.IsGame)
            {
                if (onRoomJoined != null)
                {
                    onRoomJoined(room.Name);
                }
            }
            else
            {
                if (!sfs.UdpInited)
                {
                    if (onUDPInitSuccess != null)
                    {
                        onUDPInitSuccess();
                    }
                }
                else
                {
                    if (onUDPInitSuccess != null)
                    {
                        onUDPInitSuccess();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the login event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnLogin(BaseEvent evt)
        {
            Debug.Log("OnLogin Success");
            if (onLoginSuccess != null)
            {
                onLoginSuccess();
            }            
            // Lag measurement every 10 seconds starts only after listeners have handled the login,
            // and is what produces the PING_PONG events.
            sfs.EnableLagMonitor(true, 10);
        }

        /// <summary>
        /// Raises the logout event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnLogout(BaseEvent evt)
        {
            if (onLogout != null)
            {
                onLogout();
            }
        }

        /// <summary>
        /// Raises the user variable update event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnUserVarUpdate(BaseEvent evt)
        {
            // Both stay empty if the user has no name or balance variable, and that empty text is
            // what listeners receive.
            string userName = string.Empty;
            string balance = string.Empty;
            SFSUser user = (SFSUser)evt.Params["user"];
            List<UserVariable> uVars = user.GetVariables();
            foreach (UserVariable uVar in uVars)
            {
                if (uVar.Name == "name")
                {
                    userName = uVar.GetStringValue();
                }
                if (uVar.Name == "balance")
                {
                    balance = uVar.GetStringValue();
                }
            }
            if (onLobbyDataRecieved != null)
            {
                onLobbyDataRecieved(userName, balance);
            }
        }

        /// <summary>
        /// Raises the login error event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnLoginError(BaseEvent evt)
        {
            if (onLoginError != null)
            {
                // The code is turned into text with ToString rather than a cast, so a numeric
                // parameter still reaches listeners as a string they can parse.
                string errorCode = evt.Params["errorCode"].ToString();
                onLoginError((string)evt.Params["errorMessage"], errorCode);
            }
        }

        /// <summary>
        /// Raises the connection lost event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnConnectionLost(BaseEvent evt)
        {
            Debug.Log("OnConnectionLost");
            // Lost connections share this count with failed connects; after an earlier failure
            // with no success in between the count reaches 2, no retry is armed, but listeners are
            // still told.
            noOfRetryAttempts++;
            if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
            {
                canAttempt = true;
            }
            // Restarts the current tick so the retry wait is measured from this event.
            timeLeft = 1f;
            string reason = (string)evt.Params["reason"];
            if (onConnectionLost != null)
            {
                onConnectionLost("Connection was lost; reason is: " + reason);
            }

        }


        /// <summary>
        /// Raises the connection event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnConnection(BaseEvent evt)
        {
            conAttemptEndTime = Time.time;
            // Success resets the retry budget and disarms the timer. Example: Connect at 10.0 s
            // and this event at 18.5 s give 8.5, which is 8 or more, so the connection is flagged
            // slow.
            if ((bool)evt.Params["success"])
            {
                noOfRetryAttempts = 0;
                canAttempt = false;
                if (conAttemptEndTime - conAttemptStartTime >= 8) {
                    slowInternetConnectivity = true;
                }
                if (onConnection != null)
                {
                    onConnection(true);
                }
            }
            else
            {
                // While the count stays under 2 the retry panel is shown and Update retries;
                // otherwise onConnection(false) is raised and no retry is armed.
                timeLeft = 1f;
                noOfRetryAttempts++;
                if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
                {
                    UIManager.Instance.retryConPanel.SetActive(true);
                    canAttempt = true;
                }
                else
                {
                    if (onConnection != null)
                    {
                        onConnection(false);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the extension response event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            // The params are cast to SFSObject and handed on as ISFSObject together with the
            // command name.
            ISFSObject dt = (SFSObject)evt.Params["params"];
            if (onExtensionResponse != null)
            {
                onExtensionResponse(cmd, dt);
            }
        }

        /// <summary>
        /// Raises the user leave room event
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnUserLeaveRoom(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            User user = (User)evt.Params["user"];
            // Only the local user leaving a game room is reported; other users leaving, or leaving
            // the lobby, are ignored.
            if (room.IsGame && user.IsItMe)
            {
                if (onUserLeaveRoom != null)
                {
                    onUserLeaveRoom();
                }
            }
        }

        /// <summary>
        /// Checks if the SFSConnect SmartFox instance is initialized.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        public static bool IsInitialized
        {
            // True as soon as InitSmartFox has run, whether or not a connection ever succeeded.
            get { return sfs != null; }
        }

        /// <summary>
        /// Checks if  the SmartFox IsConnected property.
        /// </summary>
        /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
        public static bool IsConnected
        {
            // Checks for null first, so it is false before InitSmartFox instead of throwing.
            get { return sfs != null && sfs.IsConnected; }
        }

        /// <summary>
        /// Send login request ti smartfox
        /// 
        /// Sends login data: room name, game version, mac address/unique id
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        public void SendLoginRequest(string username, string password)
        {
            // Login extras: a fixed room name, the app version, the stored device ID under the
            // mac_address key, and device type P; sfs.CurrentZone is passed as the zone.
            ISFSObject data = new SFSObject();
            data.PutText("room_name", "PG1");
            data.PutText("game_version", Application.version);
            var macAddress = getSystemUniqueID(username);
            data.PutText("mac_address", macAddress);
            data.PutText("device_type", "P");
            sfs.Send(new LoginRequest(username, password, sfs.CurrentZone, data));
        }



        private void GenerateSystemUniqueID() {
            // Builds a local-time timestamp truncated to the second and measured from dtBase.
            // Example: dtBase plus 2 seconds gives 2000 ms, which the #### format writes as 2000.
            DateTime dtBase = new DateTime(1970, 1, 1, 0, 0, 0);
            DateTime dtStart = new DateTime(
            DateTime.Now.Year,
            DateTime.Now.Month,
            DateTime.Now.Day,
            DateTime.Now.Hour,
            DateTime.Now.Minute,
            DateTime.Now.Second);
            TimeSpan tmspnSpan = dtStart - dtBase;
            string milliseconds = tmspnSpan.TotalMilliseconds.ToString("####");
            string myDocpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // The file sits in a folder named after the app identifier inside the user's
            // application data folder.
            string path = myDocpath + "/" + Application.identifier;
            string file = path + "/i.txt";
            // The folder is marked hidden only when it is first created.
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
                DirectoryInfo myDirectoryInfo = new DirectoryInfo(path);
                myDirectoryInfo.Attributes |= FileAttributes.Hidden;
            }
            // Written once: the device identifier followed directly by the millisecond timestamp,
            // then marked read-only and hidden, so later runs keep the same ID instead of making a
            // new one.
            if (!File.Exists(file)) {
                using (StreamWriter sw = File.CreateText(file)) {
                    string str = SystemInfo.deviceUniqueIdentifier + string.Empty + milliseconds;
                    sw.WriteLine(str);
                }
                File.SetAttributes(file, FileAttributes.ReadOnly);
                File.SetAttributes(file, File.GetAttributes(file) | FileAttributes.Hidden);


            }
            else {
                // An existing file is only logged, never rewritten.
                string[] lines = File.ReadAllLines(file);
                foreach (string line in lines)
                    Debug.Log(line);
            }

        }

        private string getSystemUniqueID(string userName) {
            
            string unqId = SystemInfo.deviceUniqueIdentifier;
            string myDocpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string path = myDocpath + "/" + Application.identifier;
            string file = path + "/i.txt";
            // Prefers the first line of the stored file; without the file it returns the raw
            // device identifier.
            if (File.Exists(file)) {
                string[] lines = File.ReadAllLines(file);
                unqId = lines[0];
            }

            Debug.Log(unqId);
            return unqId;
        }


        /// <summary>
        /// Gets the mac address.
        /// </summary>
        /// <returns>The mac address.</returns>
        private string GetMacAddress()
        {
            String mac = string.Empty;
            long maxSpeed = -1;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                Debug.Log("Found MAC Address: " + nic.GetPhysicalAddress() + " Type: " + nic.NetworkInterfaceType);

                string tempMac = nic.GetPhysicalAddress().ToString();
                // Keeps the fastest interface whose address string has at least 12 characters, six
                // bytes in hex. Example: interfaces reporting 100 and 1000 give the 1000 one; an
                // empty string is returned when none qualifies.
                if (nic.Speed > maxSpeed && !String.IsNullOrEmpty(tempMac) && tempMac.Length >= 12)
                {
                    Debug.Log("New Max Speed = " + nic.Speed + ", MAC: " + tempMac);
                    maxSpeed = nic.Speed;
                    mac = tempMac;
                }
            }
            return mac;
        }

        /// <summary>
        /// Sends the logout request.
        /// </summary>
        public void SendLogoutRequest()
        {
            sfs.Send(new LogoutRequest());
        }

        /// <summary>
        /// Sends the never expire session request. Enable Energy Pump
        /// </summary>
        private void SendNeverExpireSessionRequest()
        {
            // Sends only while connected and while the last joined room is a game room; in the
            // lobby or with no room the timer tick does nothing.
            if (sfs.IsConnected)
            {
                Room room = sfs.LastJoinedRoom;
                if (room != null)
                {
                    if (room.IsGame)
                    {
                        SendExtensionRequest("dummy", new SFSObject());
                    }
                }

            }
        }


        /// <summary>
        /// Joins the room.
        /// </summary>
        /// <param name="roomName">Room name.</param>
        public void JoinRoom(string roomName)
        {
            Debug.Log("Joining room " + roomName);
            ISFSObject data = new SFSObject();
            data.PutText("room_name", roomName);
            data.PutText("game_version", Application.version);
            data.PutText("game_type", "P");
           
            // The join goes through the join_room extension command rather than a JoinRoomRequest;
            // a ROOM_JOIN event that follows is handled by OnRoomJoin.
            Instance.SendExtensionRequest("join_room", data);
        }

        /// <summary>
        /// Leaves the room.
        /// </summary>
        public void LeaveRoom()
        {
            Room room = sfs.LastJoinedRoom;
            // Leaves whichever room was joined last.
            sfs.Send(new LeaveRoomRequest(room));
        }

        /// <summary>
        /// Sends the extension request.
        /// </summary>
        /// <param name="cmd">Cmd.</param>
        /// <param name="requestData">Request data.</param>
        public void SendExtensionRequest(string cmd, ISFSObject requestData)
        {
            Room lastJoinedRoom = sfs.LastJoinedRoom;
            // Scoped to the last joined room; the false argument sends the request over TCP rather
            // than UDP.
            ExtensionRequest request = new ExtensionRequest(cmd, requestData, lastJoinedRoom, false);
            sfs.Send(request);
        }

        /// <summary>
        /// Mys the self.
        /// </summary>
        /// <returns>The self.</returns>
        public User MySelf()
        {
            return sfs.MySelf;
        }

        /// <summary>
        /// Gets the user by identifier.
        /// </summary>
        /// <returns>The user by identifier.</returns>
        public User GetUserById(int userId)
        {
            return sfs.UserManager.GetUserById(userId);
        }


        public string GetLastJoinedRoomName()
        {
            return sfs.LastJoinedRoom.Name;
        }

        public bool IsSlowInternetConnectivity
        {
            get { return slowInternetConnectivity; }
        }

        /// <summary>
        /// Ons the application quit.
        /// </summary>
        public void OnApplicationQuit()
        {
            // Listeners are removed before Disconnect so this shutdown does not run
            // OnConnectionLost and arm a retry.
            if (sfs.IsConnected)
            {
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
            }
        }
    }
}
