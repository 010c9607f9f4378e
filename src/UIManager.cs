/*
 * Runs the client's front-end shell: the login and lobby panels, the stored login and print
 * preferences, loading one game scene at a time, and routing server responses to whichever game is
 * loaded. A game starts with SwitchGame. Its coroutine loads the game's scene additively, finds
 * the game root under the scene's canvas, binds gameInterface to that root's game component and
 * initialises it with the room ID. OnDownloadSuccess does the same for a game object handed in by
 * its caller. The shared state is game, gameType and gameInterface: the panel and sprite
 * properties read components off game by gameType, and the Update...Response methods adjust the
 * header and then forward to gameInterface. UnloadGameScene clears game and gameInterface, after
 * which the null-checked forwards do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Aptitude;
using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using FC1;
using OnBarcode.Barcode;
using SC1;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Instance finds this component lazily, so the scene is expected to hold a single UIManager.
/// </summary>
public class UIManager : MonoBehaviour {

	/// <summary>
	/// Game-specific handler for the loaded game, bound by AssignInterface. It is null before any
	/// game loads and after UnloadGameScene, and most forwarding methods below dereference it
	/// without a check.
	/// </summary>
	GameCentre gameInterface;

	public bool calculateReportFromGameHistory = false;

	/// <summary>
	/// Cache behind Instance; Awake does not fill it, so it stays null until Instance is first
	/// read.
	/// </summary>
	static UIManager uiManager;


	/// <summary>
	/// In every switch below this value picks the component type, scene name, bundle name, tab
	/// title and spin clip that belong to the running game.
	/// </summary>
	public enum GameType { GameJJ, TC1, GameS2W_P, AB1, LC12_1, TC2, TEZ1, SC1, FC1 };
	public bool FirstGame { get; set; }

	[HideInInspector]
	public GameType gameType { get; set; }

	public GameObject frontPanel;
	public GameObject header;
	public GameObject login;
	public GameObject lobby;
	public GameObject gameLoader;
	public GameObject stwLoader;
	public GameObject passwordDialog;

	public GameObject lobbyTab;
	public Text lobbyText;

	public Text GameNameTxt;

	public GameObject tripleChanceTab;
	public Sprite tabEnableSprite;
	public Sprite tabDisableSprite;
	public Sprite pwdDisable;
	public Sprite pwdEnable;
	public GameObject keyBtn;

	public GameObject retryConPanel;
	public GameObject networkErrorPanel;
	public GameObject signupPanel;

	public GameObject game90;
	public GameObject game130;

	public GameObject winParticlePrefab;

	/// <summary>
	/// These three particle instances are created once in Init and reused by PlayWinPS, one for
	/// each section index from 1 to 3.
	/// </summary>
	[HideInInspector]
	public GameObject section1WinPS;
	[HideInInspector]
	public GameObject section2WinPS;
	[HideInInspector]
	public GameObject section3WinPS;

	public Texture2D cursor;

	[HideInInspector]
	public GameObject game;

	public Toggle printT;

	/// <summary>
	/// Update polls this to drive the loader bar while it is non-null and unfinished.
	/// </summary>
	AsyncOperation sceneLoadAsync;

	public bool rememberMe;

	public PrinterJob printjob;

	public bool DisableInfoPanelTotals;


	/// <summary>
	/// Looks up the info panel on the component that the current game type uses. For SC1, FC1 and
	/// TEZ1 that component's infoPanel is itself a component, so its gameObject is returned. The
	/// result is null while no game is loaded.
	/// </summary>
	public GameObject infoPanel {
		get {
			GameObject panel = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						panel = game.GetComponent<Game> ().infoPanel;
						break;
					case GameType.GameS2W_P:
						panel = game.GetComponent<GameSpinPrint> ().infoPanel;
						break;
					case GameType.GameJJ:
						panel = game.GetComponent<GameJoker> ().infoPanel;
						break;
					case GameType.AB1:
						panel = game.GetComponent<GameAB> ().infoPanel;
						break;
					case GameType.LC12_1:
						panel = game.GetComponent<GameLC12> ().infoPanel;
						break;
					case GameType.SC1:
						panel = game.GetComponent<GameSC> ().infoPanel.gameObject;
						break;
					case GameType.FC1:
						panel = game.GetComponent<GameFC> ().infoPanel.gameObject;
						break;
					case GameType.TEZ1:
						panel = game.GetComponent<GameTez> ().infoPanel.gameObject;
						break;
				}
			}
			return panel;
		}
	}

	/// <summary>
	/// Only TC1, TC2 and AB1 games supply this and the following box and sprite members. Any other
	/// game type, or no loaded game, yields null, so callers must check.
	/// </summary>
	public GameObject insuffBalanceBox {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().insuffBalanceBox;
						break;

					case GameType.AB1:
						box = game.GetComponent<GameAB> ().insuffBalanceBox;
						break;
				}
			}
			return box;
		}
	}

	public GameObject insuffBalanceBoxR {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().insuffBalanceBoxR;
						break;

					case GameType.AB1:
						box = game.GetComponent<GameAB> ().insuffBalanceBoxR;
						break;
				}
			}
			return box;
		}
	}

	public GameObject betSlotInfoUI {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().betSlotInfoUI;
						break;
					case GameType.AB1:
						box = game.GetComponent<GameAB> ().betSlotInfoUI;
						break;
				}
			}
			return box;
		}
	}

	public GameObject betSlotInfoRUI {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().betSlotInfoRUI;
						break;
					case GameType.AB1:
						box = game.GetComponent<GameAB> ().betSlotInfoRUI;
						break;
				}
			}
			return box;
		}
	}

	public Sprite redImg {
		get {
			Sprite img = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						img = game.GetComponent<Game> ().redImg;
						break;
					case GameType.AB1:
						img = game.GetComponent<GameAB> ().redImg;
						break;

				}
			}
			return img;
		}
	}

	public Sprite greenImg {
		get {
			Sprite img = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						img = game.GetComponent<Game> ().greenImg;
						break;
					case GameType.AB1:
						img = game.GetComponent<GameAB> ().greenImg;
						break;
				}
			}
			return img;
		}
	}

	public Sprite redSelectedImg {
		get {
			Sprite img = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						img = game.GetComponent<Game> ().redSelectedImg;
						break;
					case GameType.AB1:
						img = game.GetComponent<GameAB> ().redSelectedImg;
						break;
				}
			}
			return img;
		}
	}

	public Sprite greenSelectedImg {
		get {
			Sprite img = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						img = game.GetComponent<Game> ().greenSelectedImg;
						break;
					case GameType.AB1:
						img = game.GetComponent<GameAB> ().greenSelectedImg;
						break;
				}
			}
			return img;
		}
	}

	public Sprite wonImg {
		get {
			Sprite img = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						img = game.GetComponent<Game> ().wonImg;
						break;
					case GameType.AB1:
						img = game.GetComponent<GameAB> ().wonImg;
						break;
				}
			}
			return img;
		}
	}

	public GameObject totalPlayInfoUI {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().totalPlayInfoUI;
						break;
					case GameType.AB1:
						box = game.GetComponent<GameAB> ().totalPlayInfoUI;
						break;
				}
			}
			return box;
		}
	}

	public GameObject totalPlayInfoRUI {
		get {
			GameObject box = null;
			if (game != null) {
				switch (gameType) {
					case GameType.TC1:
					case GameType.TC2:
						box = game.GetComponent<Game> ().totalPlayInfoRUI;
						break;
					case GameType.AB1:
						box = game.GetComponent<GameAB> ().totalPlayInfoRUI;
						break;
				}
			}
			return box;
		}
	}

	#region DLLImports

	/// <summary>
	/// nCmdShow 2 is the Win32 SW_SHOWMINIMIZED command, applied to the window active on this
	/// thread, so the button minimises the player window on Windows builds only.
	/// </summary>
	public void OnMinimizeButtonClick () {
		ShowWindow (GetActiveWindow (), 2);
	}

	delegate bool EnumWindowsProc (IntPtr hWnd, IntPtr lParam);

	[DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto)]
	static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

	[DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto)]
	static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

	[DllImport("user32.dll")]
	static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

	[DllImport("user32.dll")]
	static extern System.IntPtr GetActiveWindow();

	#endregion
	/// <summary>
	/// Falls back to a scene search only while the cache is null, so repeated reads cost a single
	/// lookup.
	/// </summary>
	public static UIManager Instance {
		get {
			if (uiManager == null) {
				uiManager = FindObjectOfType<UIManager> ();
			}

			return uiManager;
		}
	}

	private void Awake () {
		Init ();
	}

	public bool Print = true;
	
	/// <summary>
	/// LoadUser can delete all PlayerPrefs when it finds no saved login. LoadGameDetails therefore
	/// runs after it and re-seeds its three flags with their default of 1. Print and its toggle are
	/// forced on first and then overwritten from the stored flag.
	/// </summary>
	public void Init () {
		Print = true;
		printT.isOn = true;

		header.SetActive (false);
		passwordDialog.SetActive (false);
		gameLoader.SetActive (false);
		signupPanel.GetComponent<Signup> ().Init ();
		stwLoader.SetActive (false);
		login.GetComponent<Login> ().rememberMe.isOn = false;
		rememberMe = false;
		LoadUser ();
		// Instantiated without a parent; PlayWinPS later moves each one under this manager.
		section1WinPS = Instantiate (winParticlePrefab) as GameObject;
		section2WinPS = Instantiate (winParticlePrefab) as GameObject;
		section3WinPS = Instantiate (winParticlePrefab) as GameObject;
		section1WinPS.SetActive (false);
		section2WinPS.SetActive (false);
		section3WinPS.SetActive (false);
		LoadGameDetails ();
	}

	/// <summary>
	/// Read straight from the bound handler, so this throws while no game is loaded.
	/// </summary>
	internal Dictionary<string, int> seatBetDict {
		get {
			return gameInterface.seatBetDict;
		}
	}


	private void Start () {
		UpdateGameVersion ();
	}

	private void UpdateGameVersion () {
		foreach (var text in gameVersion) {
			text.text = "V " + Application.version;
		}
	}

	public Text[] gameVersion;

	public GameObject bulletinBoard;

	/// <summary>
	/// LoadGameDetails fills these from stored flags, and both default to on.
	/// </summary>
	public bool cancelPrint;
	public bool claimPrint;
	public bool firstRun;

	/// <summary>
	/// The three stored flags follow one rule. A stored 0 turns the flag off, any other stored
	/// value turns it on, and a missing key is written as 1 and treated as on. When the print key
	/// is missing, printT keeps the on state that Init already gave it.
	/// </summary>
	public void LoadGameDetails () {
		if (PlayerPrefs.HasKey ("KJPGDcl")) {
			if (PlayerPrefs.GetInt ("KJPGDcl") == 0) {
				claimPrint = false;
			}
			else {
				claimPrint = true;
			}
		}
		else {
			PlayerPrefs.SetInt ("KJPGDcl", 1);
			claimPrint = true;
		}
		if (PlayerPrefs.HasKey ("KJPGDccl")) {
			if (PlayerPrefs.GetInt ("KJPGDccl") == 0) {
				cancelPrint = false;
			}
			else {
				cancelPrint = true;
			}
		}
		else {
			PlayerPrefs.SetInt ("KJPGDccl", 1);
			cancelPrint = true;
		}
		if (PlayerPrefs.HasKey ("KJPGDP")) {
			if (PlayerPrefs.GetInt ("KJPGDP") == 0) {
				printT.isOn = false;
				Print = false;
			}
			else {
				printT.isOn = true;
				Print = true;
			}
		}
		else {
			PlayerPrefs.SetInt ("KJPGDP", 1);
			Print = true;
		}
	}

	/// <summary>
	/// The record is the name, the protected password and the remember flag joined by commas. It is
	/// stored under the app identifier followed by the version, so a build with another version
	/// reads a different key. Only the name and the flag reach the log.
	/// </summary>
	public void SaveUser () {
		LoginController lc = GameObject.Find ("Main Camera").GetComponent<LoginController> ();
		// The password is kept encrypted for this user of the machine; its Base64 form holds no comma.
		String toSave = lc.nameInput.text + "," + Convert.ToBase64String (ProtectedData.Protect (Encoding.UTF8.GetBytes (lc.passInput.text), null, DataProtectionScope.CurrentUser)) + "," + (rememberMe ? "1" : "0");
		Debug.Log ("Saving Data : " + lc.nameInput.text + "," + (rememberMe ? "1" : "0"));
		PlayerPrefs.SetString (Application.identifier + string.Empty + Application.version,
			toSave);
	}

	/// <summary>
	/// Reads back the record SaveUser wrote. Unprotect only succeeds for the same Windows user who
	/// saved the record; otherwise it throws.
	/// </summary>
	public void LoadUser () {
		Debug.Log (Application.identifier + string.Empty + Application.version);
		if (PlayerPrefs.HasKey (Application.identifier + string.Empty + Application.version)) {
			LoginController lc = GameObject.Find ("Main Camera").GetComponent<LoginController> ();
			string data = PlayerPrefs.GetString (Application.identifier + string.Empty + Application.version);
			string[] x = data.Split (',');
			// The password and the flag are the last two fields, so a name holding commas reads back whole.
			bool r = x [x.Length - 1] == "1";
			if (r) {
				// Example: for a stored a,b,XXXX,1 the flag is on, XXXX is unprotected into the
				// password box, and the name box gets a,b.
				lc.nameInput.text = string.Join (",", x, 0, x.Length - 2);
				lc.passInput.text = Encoding.UTF8.GetString (ProtectedData.Unprotect (Convert.FromBase64String (x [x.Length - 2]), null, DataProtectionScope.CurrentUser));
				login.GetComponent<Login> ().rememberMe.isOn = true;
			}
			else {
				// A saved flag of 0 blanks both boxes even though a password is still stored.
				lc.nameInput.text = string.Empty;
				lc.passInput.text = string.Empty;
				login.GetComponent<Login> ().rememberMe.isOn = false;
			}
		}
		else {
			login.GetComponent<Login> ().rememberMe.isOn = false;
			// With no record under this version's key, every stored preference is cleared,
			// including the print flags, which Init then re-seeds through LoadGameDetails.
			PlayerPrefs.DeleteAll ();
		}
	}


	/// <summary>
	/// Flips the field and the login toggle together without writing anything; SaveUser reads the
	/// field when it saves.
	/// </summary>
	public void RemeberToggle () {
		if (rememberMe) {
			login.GetComponent<Login> ().rememberMe.isOn = false;
			rememberMe = false;
		}
		else {
			login.GetComponent<Login> ().rememberMe.isOn = true;
			rememberMe = true;
		}
	}

	/// <summary>
	/// Keeps Print, the print toggle and the stored KJPGDP flag in step, writing the same 0 or 1
	/// that LoadGameDetails reads at the next start.
	/// </summary>
	public void printToggle () {
		if (Print) {
			printT.isOn = false;
			Print = false;
			PlayerPrefs.SetInt ("KJPGDP", 0);
		}
		else {
			printT.isOn = true;
			Print = true;
			PlayerPrefs.SetInt ("KJPGDP", 1);
		}
	}

	private void Update () {
		// While C, L and F10 are all held, the key built from KJP and the version is deleted on
		// every frame.
		if (Input.GetKey (KeyCode.C) && Input.GetKey (KeyCode.L) && Input.GetKey (KeyCode.F10)) {
			PlayerPrefs.DeleteKey ("KJP" + Application.version);
		}

		if (sceneLoadAsync != null && !sceneLoadAsync.isDone) {
			// Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
			// maps that onto a full bar: 0.45 shows as 0.5, and 0.9 or more clamps to 1.
			float progress = Mathf.Clamp01 (sceneLoadAsync.progress / .9f);
			gameLoader.GetComponent<GenericLoader> ().SetProgress (progress);
		}
	}

	/// <summary>
	/// Assumes the loaded game carries a Game component, as TC1 and TC2 games do.
	/// </summary>
	private void InitSlotInfo () {
		if (game != null) {
			game.GetComponent<Game> ().InitSlotInfo ();
		}
	}

	/// <summary>
	/// Copies the chip and the button into new locals on each pass, so every listener captures its
	/// own pair rather than the shared loop index. That index would equal randButtons.Length by the
	/// time a click runs. secRandBetChips must be at least as long as randButtons.
	/// </summary>
	private void initRandomBetUI (Button[] randButtons, int[] secRandBetChips, int section) {
		for (int i = 0; i < randButtons.Length; i++) {
			int randomChip = secRandBetChips [i];
			Button randButton = randButtons [i];
			randButtons [i].onClick.AddListener (() => {
				RandBet (section, randomChip, randButton);
			});
		}
	}

	/// <summary>
	/// Only TC1, TC2 and GameS2W_P games handle random bets; other types ignore the click.
	/// </summary>
	void RandBet (int section, int randomChip, Button button) {
		if (game != null) {
			switch (gameType) {
				case GameType.TC1:
				case GameType.TC2:
					game.GetComponent<Game> ().RandBet (section, randomChip, button);
					break;
				case GameType.GameS2W_P:
					game.GetComponent<GameSpinPrint> ().RandBet (section, randomChip, button);
					break;
			}
		}
	}

	/// <summary>
	/// Supplies the title that SwitchTab puts on the game tab; every GameType value has a case.
	/// </summary>
	string GameName () {
		string name = string.Empty;
		switch (gameType) {
			case GameType.GameS2W_P:
				name = "SPIN2WIN";
				break;
			case GameType.TC1:
				name = "TRIPLE CHANCE TIMER";
				break;
			case GameType.TC2:
				name = "TRIPLE CHANCE CLASSIC TIMER";
				break;
			case GameType.GameJJ:
				name = "JEETO JOKER";
				break;
			case GameType.AB1:
				name = "DOUBLE CHANCE TIMER";
				break;
			case GameType.LC12_1:
				name = "DHAS KA DHAM";
				break;
			case GameType.SC1:
				name = "LUCKY CARD TIMER";
				break;
			case GameType.FC1:
				name = "52 SMART CARDS TIMER";
				break;
			case GameType.TEZ1:
				name = "HORSE RACE TIMER";
				break;
		}
		return name;
	}

	/// <summary>
	/// The login panel and its button background are enabled together; the lobby is set
	/// independently.
	/// </summary>
	public void RestLoginAndLobby (bool enableLogin, bool enableLobby) {
		EnableLogin (enableLogin);
		EnableLobby (enableLobby);
		login.GetComponent<Login> ().EnableBtnHolderBg (enableLogin);
	}

	public void EnableLogin (bool enable) {
		login.SetActive (enable);
	}

	public void EnableLobby (bool enable) {
		lobby.SetActive (enable);
	}

	public void EnableHeader (bool enable) {
		header.SetActive (enable);
	}

	public GameObject popUpMsg;

	public GameObject updateDialog;

	public InputType inputType;

	/// <summary>
	/// With lobby true the lobby look returns: the bulletin board is shown, the lobby tab sprite is
	/// active and the password button is usable. With lobby false the game look applies: the
	/// bulletin board is hidden, the lobby tab stays visible but cannot be clicked, the game tab
	/// takes its GameName title, the password button is locked and the header is told which game
	/// runs.
	/// </summary>
	public void SwitchTab (bool lobby) {
		switch (gameType) {
			case GameType.TC1:
			case GameType.TC2:
				// TC and AB games also swap the header print and claim controls and the lobby text
				// colour.
				if (lobby) {
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (true);
					header.GetComponent<Header> ().printCheckBox.SetActive (false);
					header.GetComponent<Header> ().claimPopup.gameObject.SetActive (false);
					SwapLobbyTabSprite (true);
					SwapTCTabSprite (false);
					lobbyTab.SetActive (true);
					header.GetComponent<Header> ().ToggleLoobyFontOpacity (false);
					lobbyText.color = new Color32 (73, 29, 1, 255);
					EnablePasswordButton (true);
				}
				else {
					header.GetComponent<Header> ().printCheckBox.SetActive (true);
					header.GetComponent<Header> ().claimPopup.gameObject.SetActive (true);
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (false);
					lobbyTab.GetComponent<Button> ().interactable = false;
					lobbyText.color = new Color32 (68, 48, 11, 255);
					SwapLobbyTabSprite (false);
					SwapTCTabSprite (true);
					lobbyTab.SetActive (true);
					GameNameTxt.text = GameName ();
					tripleChanceTab.SetActive (true);
					// Only this branch resets the right number panel to page 0, which needs the
					// Game component to be bound already.
					game.GetComponent<Game> ().rightPanel.GetComponent<tripleNumberPanelSwitch> ().Switch (0);
					header.GetComponent<Header> ().ToggleLoobyFontOpacity (true);
					EnablePasswordButton (false);
					header.GetComponent<Header> ().SwitchGame (gameType);
				}
				break;
			case GameType.AB1:
				if (lobby) {
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (true);
					header.GetComponent<Header> ().printCheckBox.SetActive (false);
					header.GetComponent<Header> ().claimPopup.gameObject.SetActive (false);
					SwapLobbyTabSprite (true);
					SwapTCTabSprite (false);
					lobbyTab.SetActive (true);
					header.GetComponent<Header> ().ToggleLoobyFontOpacity (false);
					lobbyText.color = new Color32 (73, 29, 1, 255);
					EnablePasswordButton (true);
				}
				else {
					header.GetComponent<Header> ().printCheckBox.SetActive (true);
					header.GetComponent<Header> ().claimPopup.gameObject.SetActive (true);
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (false);
					lobbyTab.GetComponent<Button> ().interactable = false;
					lobbyText.color = new Color32 (68, 48, 11, 255);
					SwapLobbyTabSprite (false);
					SwapTCTabSprite (true);
					lobbyTab.SetActive (true);
					GameNameTxt.text = GameName ();
					tripleChanceTab.SetActive (true);
					header.GetComponent<Header> ().ToggleLoobyFontOpacity (true);
					EnablePasswordButton (false);
					header.GetComponent<Header> ().SwitchGame (gameType);
				}
				break;
			case GameType.GameS2W_P:
				if (lobby) {
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (true);
					SwapLobbyTabSprite (true);
					SwapTCTabSprite (false);
					// The spin print game drives the header's first two children directly: the
					// second is hidden in the lobby and shown during play.
					header.transform.GetChild (0).gameObject.SetActive (true);
					header.transform.GetChild (1).gameObject.SetActive (false);
					lobbyText.gameObject.SetActive (true);
					lobbyText.gameObject.SetActive (false);
					EnablePasswordButton (true);
				}
				else {
					game.GetComponent<GameSpinPrint> ().Result.text = string.Empty;
					header.transform.GetChild (0).gameObject.SetActive (true);
					header.transform.GetChild (1).gameObject.SetActive (true);
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (false);
					lobbyTab.GetComponent<Button> ().interactable = false;

					lobbyText.gameObject.SetActive (false);
					lobbyText.gameObject.SetActive (true);
					SwapLobbyTabSprite (false);
					SwapTCTabSprite (true);
					lobbyTab.SetActive (true);
					tripleChanceTab.SetActive (true);
					GameNameTxt.text = GameName ();
					uiManager.EnablePasswordButton (false);
					header.GetComponent<Header> ().SwitchGame (gameType);
				}
				break;
			case GameType.GameJJ:
			case GameType.SC1:
			case GameType.FC1:
			case GameType.TEZ1:
				if (lobby) {
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (true);
					SwapLobbyTabSprite (true);
					SwapTCTabSprite (false);
					EnablePasswordButton (true);
				}
				else {
					uiManager.EnablePasswordButton (false);
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (false);
					lobbyTab.GetComponent<Button> ().interactable = false;
					SwapLobbyTabSprite (false);
					SwapTCTabSprite (true);
					lobbyTab.SetActive (true);
					tripleChanceTab.SetActive (true);
					GameNameTxt.text = GameName ();
					header.GetComponent<Header> ().SwitchGame (gameType);
				}
				break;
			case GameType.LC12_1:
				if (lobby) {
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (true);
					SwapLobbyTabSprite (true);
					SwapTCTabSprite (false);
					EnablePasswordButton (true);
				}
				else {
					uiManager.EnablePasswordButton (false);
					bulletinBoard.GetComponent<BulletinBoard> ().Enable (false);
					lobbyTab.GetComponent<Button> ().interactable = false;
					SwapLobbyTabSprite (false);
					SwapTCTabSprite (true);
					lobbyTab.SetActive (true);
					tripleChanceTab.SetActive (true);
					GameNameTxt.text = GameName ();
					header.GetComponent<Header> ().SwitchGame (gameType);
				}
				break;
		}
	}

	/// <summary>
	/// The lobby tab and the game tab share the same pair of enabled and disabled sprites.
	/// </summary>
	public void SwapLobbyTabSprite (bool enable) {
		if (enable) {
			lobbyTab.GetComponent<Image> ().sprite = tabEnableSprite;
		}
		else {
			lobbyTab.GetComponent<Image> ().sprite = tabDisableSprite;
		}
	}

	public void SwapTCTabSprite (bool enable) {
		if (enable) {
			tripleChanceTab.GetComponent<Image> ().sprite = tabEnableSprite;
		}
		else {
			tripleChanceTab.GetComponent<Image> ().sprite = tabDisableSprite;
		}
	}

	/// <summary>
	/// AB1 games put InfoPanelAB on their info panel and all other types InfoPanel; false is passed
	/// to both.
	/// </summary>
	public void OnHistoryPressed () {
		if (game != null) {
			if (gameType == GameType.AB1) infoPanel.GetComponent<InfoPanelAB> ().OnHistoryPressed (false); else
			infoPanel.GetComponent<InfoPanel> ().OnHistoryPressed (false);
		}
	}

	public void PopulatePaySlip (ISFSArray betPaySlips, int section) {

	}

	/// <summary>
	/// The sprite and interactable state change together, so the key button never looks usable
	/// while it is locked.
	/// </summary>
	public void EnablePasswordButton (bool enable) {
		if (enable) {
			keyBtn.GetComponent<Image> ().sprite = pwdEnable;
		}
		else
			keyBtn.GetComponent<Image> ().sprite = pwdDisable;
		keyBtn.GetComponent<Button> ().interactable = enable;
	}


	/// <summary>
	/// Needs a bound game handler.
	/// </summary>
	public void EnablePlayButton (ButtonType bttonType, bool enable) {
		gameInterface.EnablePlayButton (bttonType, enable);
	}

	/// <summary>
	/// Only TC1, TC2 and GameJJ games have a double control; other types ignore the call.
	/// </summary>
	public void SwitchDouble (bool s) {
		if (game != null) {
			switch (gameType) {
				case GameType.TC1:
				case GameType.TC2:
					game.GetComponent<Game> ().SwitchDoubleBtn (s);
					break;
				case GameType.GameJJ:
					game.GetComponent<GameJoker> ().SwitchDouble (s);
					break;
			}
		}
	}


	/// <summary>
	/// Shows the loader at 0.45 at once and destroys the previous game root before the new scene
	/// loads. The type is recorded before the coroutine starts, so the getters and AssignInterface
	/// already see the new game.
	/// </summary>
	public void SwitchGame (GameType gameType, string rID) {

		gameLoader.SetActive (true);
		gameLoader.GetComponent<GenericLoader> ().SetProgress (0.45f);
		if (game != null) {
			Destroy (game);
		}
		this.gameType = gameType;
		StartCoroutine (WaitForSceneLoad (gameType, rID));
	}

	/// <summary>
	/// Binds a game object supplied by the caller instead of one found by WaitForSceneLoad. If the
	/// scene named for the current type is already loaded, the first child of a canvas root in it
	/// replaces the passed object; when several roots have canvases, the last one with children
	/// wins. A type with no case here keeps an empty scene name, which matches no loaded scene, so
	/// the passed object is kept.
	/// </summary>
	public void OnDownloadSuccess (GameObject game) {
		Debug.Log ("OnDownloadSuccess: " + game);
		string sceneName = string.Empty;

		switch (gameType) {
			case GameType.GameS2W_P:
				sceneName = "GameS2WPrint";
				break;
			case GameType.TC1:
			case GameType.TC2:
				sceneName = "Game90";
				break;
			case GameType.GameJJ:
				sceneName = "GameJJ";
				break;
			case GameType.AB1:
				sceneName = "GameAB";
				break;
			case GameType.LC12_1:
				sceneName = "GameLC12_1";
				break;
			case GameType.SC1:
				sceneName = "GameSC";
				break;
			case GameType.FC1:
				sceneName = "GameFC";
				break;
		}
		this.game = game;


		Scene scene = SceneManager.GetSceneByName (sceneName);
		if (scene.isLoaded) {

			GameObject[] rootObjs = scene.GetRootGameObjects ();
			foreach (GameObject obj in rootObjs) {
				Canvas c = obj.GetComponent<Canvas> ();
				if (c != null) {
					if (obj.transform.childCount > 0)
						this.game = obj.transform.GetChild (0).gameObject;
				}
			}
		}

		// AssignInterface reads game, so it must follow the assignment above.
		AssignInterface ();
		// The game is reparented under the object named Canvas. Zero offsets stretch the rect to
		// its anchors, and position and scale are reset because reparenting keeps the old world
		// placement.
		this.game.transform.SetParent (GameObject.Find ("Canvas").transform);
		this.game.transform.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		this.game.transform.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		this.game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0f, 0f, 0f);
		this.game.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f);

		this.game.transform.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		this.game.transform.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		// Calls Init on the handler just bound, here with an empty room ID.
		InitGame (string.Empty);

		gameLoader.SetActive (false);
		stwLoader.SetActive (false);
		frontPanel.SetActive (false);
		this.game.SetActive (true);
		this.game.transform.SetAsFirstSibling ();
		// Once the game is shown and the tabs are switched, the controller registers its listeners
		// and then sends its spawn request.
		Aptitude.GameController gc = GameObject.Find ("Main Camera").GetComponent<Aptitude.GameController> ();
		SwitchTab (false);
		gc.AddListener ();
		gc.SendSpawnRequest ();
	}

	private void InitGame (string rID) {
		gameInterface.Init (rID);
	}


	/// <summary>
	/// Points gameInterface at the component on game that matches gameType; GetComponent yields
	/// null when game lacks it.
	/// </summary>
	void AssignInterface () {
		switch (gameType) {
			case GameType.TC1:
			case GameType.TC2:
				gameInterface = new Game ();
				gameInterface = game.GetComponent<Game> ();
				break;
			case GameType.GameS2W_P:
				gameInterface = new GameSpinPrint ();
				gameInterface = game.GetComponent<GameSpinPrint> ();
				break;
			case GameType.GameJJ:
				gameInterface = new GameJoker ();
				gameInterface = game.GetComponent<GameJoker> ();
				break;
			case GameType.AB1:
				gameInterface = new GameAB ();
				gameInterface = game.GetComponent<GameAB> ();
				break;
			case GameType.LC12_1:
				gameInterface = new GameLC12 ();
				gameInterface = game.GetComponent<GameLC12> ();
				break;
			case GameType.SC1:
				gameInterface = new SC1.GameSC ();
				gameInterface = game.GetComponent<SC1.GameSC> ();
				break;
			case GameType.FC1:
				gameInterface = new FC1.GameFC ();
				gameInterface = game.GetComponent<FC1.GameFC> ();
				break;
			case GameType.TEZ1:
				gameInterface = new GameTez ();
				gameInterface = game.GetComponent<GameTez> ();
				break;
		}
	}

	/// <summary>
	/// For each type this picks a scene name, a bundle name that is only logged, and a non-looping
	/// wheel spin clip. The scene is then loaded additively so the current scene stays. Once
	/// loading completes, the matching child is bound, initialised with the room ID and shown, and
	/// the loaders and front panel are hidden.
	/// </summary>
	IEnumerator WaitForSceneLoad (GameType gameType, string currentRoomID) {
		string sceneName = string.Empty;
		string assetBundleName = string.Empty;
		switch (gameType) {
			case GameType.GameS2W_P:
				assetBundleName = "gamestw";
				sceneName = "GameS2WPrint";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.TC1:
			case GameType.TC2:
				assetBundleName = "game90";
				sceneName = "Game90";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.GameJJ:
				assetBundleName = "jj1";
				sceneName = "GameJJ";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.AB1:
				assetBundleName = "ab1";
				sceneName = "GameAB";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipAB;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.LC12_1:
				sceneName = "GameLC12_1";
				assetBundleName = "lc12_1";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.spinLC12;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.TEZ1:
				assetBundleName = "tez1";
				sceneName = "GameTez";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.spinLC12;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.SC1:
				assetBundleName = "sc1";
				sceneName = "GameSC";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.spinLC12;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
			case GameType.FC1:
				assetBundleName = "fc1";
				sceneName = "GameFC";
				AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.spinLC12;
				AudioManager.Instance.wheelSpinSound.loop = false;
				break;
		}
		this.gameType = gameType;
		// Yielding the AsyncOperation resumes the coroutine only after the scene has finished
		// loading.
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		yield return asyncOperation;

		Scene scene = SceneManager.GetSceneByName (sceneName);
		GameObject[] rootObjs = scene.GetRootGameObjects ();

		Debug.Log (assetBundleName);
		foreach (GameObject obj in rootObjs) {
			Canvas c = obj.GetComponent<Canvas> ();
			if (c != null) {
				// Transform.Find with a plain name searches direct children only, so every canvas
				// root in the scene must have a direct child named like the scene.
				game = obj.transform.Find (sceneName).gameObject;
				if (game != null) {
					AssignInterface ();
					InitGame (currentRoomID);
					game.SetActive (true);
					// As first sibling the game draws first, so later siblings in the same canvas
					// stay on top of it.
					game.transform.SetAsFirstSibling ();
					gameLoader.SetActive (false);
					stwLoader.SetActive (false);
					frontPanel.SetActive (false);
					SwitchTab (false);
					Aptitude.GameController.Instance.AddListener ();
					Aptitude.GameController.Instance.SendSpawnRequest ();
				}
			}
		}
		// Set once the load and binding pass has finished.
		firstRun = true;
	}

	/// <summary>
	/// Moves game back under the scene's canvas before unloading, so it is destroyed with the scene
	/// even if it had been moved to the main Canvas. For that step game must be non-null whenever
	/// the scene has a canvas root. Afterwards game and gameInterface are null, so null-checked
	/// forwards such as StopGame do nothing and unchecked ones throw.
	/// </summary>
	public void UnloadGameScene (string sceneName) {
		Scene scene = SceneManager.GetSceneByName (sceneName);
		if (scene.isLoaded) {
			GameObject[] rootObjs = scene.GetRootGameObjects ();
			foreach (GameObject obj in rootObjs) {
				Canvas c = obj.GetComponent<Canvas> ();
				if (c != null)
					game.transform.SetParent (c.transform);
			}


			SceneManager.UnloadSceneAsync (scene);
			game = null;
			gameInterface = null;
		}
	}

	/// <summary>
	/// AutoClaim is set to the opposite of the header checkbox, and the request then sends the
	/// negation of AutoClaim. The request therefore carries the checkbox state: ticked gives
	/// AutoClaim false and auto_claim true.
	/// </summary>
	public void AutoClaim () {
		Debug.Log ("autoclim");
		if (header.GetComponent<Header> ().autoClaimCheckBox.isOn) {
			GameController.Instance.AutoClaim = false;
		}
		else {
			GameController.Instance.AutoClaim = true;
		}
		SendAutoClaimRequest ();
	}

	/// <summary>
	/// Sends the flag together with its command name to the PRINTER_AUTO_CLAIM extension.
	/// </summary>
	public void SendAutoClaimRequest () {
		Debug.Log ("SendAutoClaimRequest: ");
		SFSObject outData = new SFSObject ();
		Boolean bValue = !GameController.Instance.AutoClaim;
		outData.PutBool ("auto_claim", bValue);
		outData.PutUtfString ("cmd", "auto_claim");
		SFSConnect.Instance.SendExtensionRequest ("PRINTER_AUTO_CLAIM", outData);
	}

	public void UpdateStatusMsg (string msg) {
		gameInterface.UpdateStatusMsg (msg);
	}

	public GameObject alertDialog;


	public void ShowAlertDialog (string message) {
		alertDialog.GetComponent<AlertDialog> ().SetText (message);
		alertDialog.SetActive (true);
	}

	/// <summary>
	/// Compares the text of the ticket ID with each multi-bet's ID in history; any match makes
	/// ClaimTicket refuse the ticket.
	/// </summary>
	bool isCurrentSpin (string data) {
		bool exists = false;
		foreach (MultiBet mtb in GameController.Instance.multiBetHistory) {
			if (data == mtb.ticketID) {
				exists = true;

			}
		}
		return exists;
	}

	/// <summary>
	/// A claim is sent only for an ID that parses as a 64-bit integer and is missing from the
	/// multi-bet history. Both refusals re-enable the claim button and show the invalid-claim
	/// status. Example: 12a fails to parse, and so does a number beyond the long range.
	/// </summary>
	public void ClaimTicket (string data) {
		long r;
		if (long.TryParse (data, out r)) {
			if (!isCurrentSpin (data)) {
				SFSObject outData = new SFSObject ();
				outData.PutLong ("ticket_id", r);
				outData.PutUtfString ("cmd", "claim_ticket");
				SFSConnect.Instance.SendExtensionRequest ("PRINTER_CLAIM_TICKET", outData);
			}
			else {
				header.GetComponent<Header> ().claimPopup.claimBtn.interactable = true;
				UpdateStatusMsg (Constants.INVALID_CLAIM);
			}
		}
		else {
			header.GetComponent<Header> ().claimPopup.claimBtn.interactable = true;
			UpdateStatusMsg (Constants.INVALID_CLAIM);
		}
	}

	/// <summary>
	/// Index 1 to 3 picks a particle, and any other value does nothing. The world position is
	/// copied before reparenting, and assigning transform.parent keeps it, so the effect stays over
	/// parent; the local scale is then reset to 1.
	/// </summary>
	public void PlayWinPS (Transform parent, int index) {
		switch (index) {
			case 1:
				section1WinPS.SetActive (true);
				section1WinPS.transform.position = parent.transform.position;
				section1WinPS.transform.parent = gameObject.transform;
				section1WinPS.transform.localScale = new Vector3 (1f, 1f, 1f);
				break;
			case 2:
				section2WinPS.SetActive (true);
				section2WinPS.transform.position = parent.transform.position;
				section2WinPS.transform.parent = gameObject.transform;
				section2WinPS.transform.localScale = new Vector3 (1f, 1f, 1f);
				break;
			case 3:
				section3WinPS.SetActive (true);
				section3WinPS.transform.position = parent.transform.position;
				section3WinPS.transform.parent = gameObject.transform;
				section3WinPS.transform.localScale = new Vector3 (1f, 1f, 1f);
				break;
		}
	}

	/// <summary>
	/// The message goes into the popup's first child. Invoke finds the hide method by its name
	/// string, so renaming hideMsgPopUp would leave the popup open; it closes after 2 seconds.
	/// </summary>
	public void ShowMsgPopUp (string data) {
		popUpMsg.SetActive (true);
		popUpMsg.transform.GetChild (0).GetComponent<Text> ().text = data;
		Invoke ("hideMsgPopUp", 2f);
	}

	void hideMsgPopUp () {
		popUpMsg.SetActive (false);
	}

	public void ShowUpdateDialog () {
		updateDialog.SetActive (true);
	}

	public void UpdateBalance (int bal) {
		header.GetComponent<Header> ().UpdateBalance (bal);
	}

	public void UpdateUserName (string uName) {
		header.GetComponent<Header> ().UpdateUserName (uName);
	}

	internal void GameHistoryItemClicked (string a) {
		gameInterface.GameHistoryItemClicked (a);
	}

	/// <summary>
	/// Does nothing while no game is bound; ClearGame and UpdateGameTimer below follow the same
	/// rule.
	/// </summary>
	internal void StopGame () {
		if (gameInterface != null) {
			gameInterface.StopGame ();
		}
	}

	internal void ClearGame () {
		if (gameInterface != null) {
			gameInterface.ClearGame ();
		}
	}

	internal void UpdateGameTimer (int v, bool h) {
		if (gameInterface != null) {
			gameInterface.UpdateGameTimer (v, h);
		}
	}

	/// <summary>
	/// Reads 0 while no game is bound.
	/// </summary>
	public int gameTimeR {
		get {
			if (gameInterface != null) {
				return gameInterface.gameTimeR;
			}
			return 0;
		}
	}

	/// <summary>
	/// Unlike gameTimeR this has no null check and throws while no game is bound.
	/// </summary>
	public int curChip {
		get {
			return gameInterface.curChip;
		}
		set {
			gameInterface.curChip = value;
		}
	}

	/// <summary>
	/// The header is updated first and then the handler, which must be bound; the transfer response
	/// below follows the same order.
	/// </summary>
	internal void UpdateAdjustPointsResponse (Int32 aPoint) {
		header.GetComponent<Header> ().UpdateAdjustpoints (aPoint);
		gameInterface.UpdateAdjustPointResponse (aPoint);
	}

	internal void UpdateTransferPointsResponse (Int32 tPoint) {
		header.GetComponent<Header> ().UpdateTransferpoints (tPoint);
		gameInterface.UpdateTransferPointResponse (tPoint);
	}

	/// <summary>
	/// A balance of 0 or less locks the password button. A game time under 5 locks the header
	/// buttons and the close-game button; otherwise both are unlocked. The server's autoClaim
	/// replaces the local value, but only false changes the checkbox. The loaders and front panel
	/// are hidden before the handler receives the rest.
	/// </summary>
	internal void UpdateInitResponse (String uName, Int32 balance, Int32 inplay, String roomID, Int32 gameTime,
		String rules, Int32 singleBetLimit, Int32 doubleBetLimit, Int32 tripleBetLimit, bool powerSpinMode,
		int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim) {
		UpdateBalance (balance);
		header.GetComponent<Header> ().UpdateUserName ("Welcome, " + uName);
		if (balance <= 0) {
			EnablePasswordButton (false);
		}
		if (gameTime < 5) {
			header.GetComponent<Header> ().EnableCloseGameBtn (false);
			header.GetComponent<Header> ().headerButtonBlocker.SetActive (true);
		}
		else {
			header.GetComponent<Header> ().headerButtonBlocker.SetActive (false);
			header.GetComponent<Header> ().EnableCloseGameBtn (true);
		}
		GameController.Instance.AutoClaim = autoClaim;
		if (!GameController.Instance.AutoClaim) {
			header.GetComponent<Header> ().autoClaimCheckBox.isOn = false;
		}
		gameLoader.SetActive (false);
		stwLoader.SetActive (false);
		frontPanel.SetActive (false);
		gameInterface.UpdateInitResponse (balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin);
	}

	/// <summary>
	/// The header buttons are blocked when a result arrives, and UpdateResetResponse unblocks them
	/// and re-enables close game for the next round.
	/// </summary>
	internal void UpdateLuckyResponse (String luckyNumber, Boolean hasWin, Int32 winAmount, TotalWinAmount totalWinAmount, List<SpinHistory> spinHistory, Int32 bal, string gID, bool powerSpinM, int powerSpinV) {
		header.GetComponent<Header> ().headerButtonBlocker.SetActive (true);
		gameInterface.UpdateLuckyResponse (luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
	}


	/// <summary>
	/// From here on each response passes unchanged to the bound handler with no null check, so
	/// these calls must only arrive while a game is loaded.
	/// </summary>
	public void UpdateCheckNetworkResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateCheckNetworkResponse (cmd, obj);
	}

	public void UpdateBettingResponse (ISFSObject dt, Int32 bal, Int32 betInplay) {
		gameInterface.UpdateBettingResponse (dt, bal, betInplay);
	}

	internal void UpdateDoubleResponse (Int32 bal, Int32 betInplay, ISFSArray seatsChipsDoubeArr) {
		gameInterface.UpdateDoubleResponse (bal, betInplay, seatsChipsDoubeArr);
	}

	public void UpdateClearResponse (Int32 bal, Int32 betInplay) {
		gameInterface.UpdateClearResponse (bal, betInplay);
	}

	public void UpdateStopResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateStopResponse (cmd, obj);
	}

	public void UpdateBonusResponse (Boolean powerMode, Int32 powerValue) {
		gameInterface.UpdateBonusResponse (powerMode, powerValue);
	}

	public void UpdateResetResponse (String roomID, Int32 gameTime, bool powerMode, Int32 powerValue, string spinID, string nextSpin) {
		header.GetComponent<Header> ().EnableCloseGameBtn (true);
		header.GetComponent<Header> ().headerButtonBlocker.SetActive (false);
		gameInterface.UpdateResetResponse (roomID, gameTime, powerMode, powerValue, spinID, nextSpin);
	}

	public void UpdateHistoryResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateHistoryResponse (cmd, obj);
	}

	public void UpdateBetSavedResponse (GameHistory tickData, Int32 balance, string ticketID, string nextSpinHis) {
		gameInterface.UpdateBetSavedResponse (tickData, balance, ticketID, nextSpinHis);
	}

	/// <summary>
	/// Re-enables the claim button that ClaimTicket's refusals also re-enable, so the user can
	/// claim again.
	/// </summary>
	public void UpdateClaimTicketResponse (String ticketID, Int32 bal) {
		header.GetComponent<Header> ().claimPopup.claimBtn.interactable = true;
		gameInterface.UpdateClaimTicketResponse (ticketID, bal);
	}

	public void UpdateAutoClaimResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateAutoClaimResponse (cmd, obj);
	}

	internal void UpdateClrMbResponse (ISFSArray undobets, Int32 bal, Int32 betInplay) {
		gameInterface.UpdateClrMbResponse (undobets, bal, betInplay);
	}

	public void UpdateClaimTodayTicketResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateClaimTodayTicketResponse (cmd, obj);
	}

	public void UpdateNotClaimedResponse (String cmd, SFSObject obj) {
		gameInterface.UpdateNotClaimedResponse (cmd, obj);
	}

	public void UpdateDeleteResponse (String tid, Int32 balance) {
		gameInterface.UpdateDeleteResponse (tid, balance);
	}

	public void UpdateRebetResponse (ISFSArray seatsChipsArr, Int32 bal, Int32 betInplay) {
		gameInterface.UpdateRebetResponse (seatsChipsArr, bal, betInplay);
	}

	public void UpdateClrSbResponse (Int32 bal, String seatNo, Int32 lastBet, Int32 betInplay) {
		gameInterface.UpdateClrSbResponse (bal, seatNo, lastBet, betInplay);
	}

	public void UpdateBetArrResponse (ISFSArray bets, Int32 betInplay, Int32 bal) {
		gameInterface.UpdateBetArrResponse (bets, betInplay, bal);
	}

	public void UpdateRandomBetResponse (ISFSArray betsArray, Int32 bal, Int32 betInplay) {
		gameInterface.UpdateRandomBetResponse (betsArray, bal, betInplay);
	}

	public void UpdatePaySlipResponse (String cmd, SFSObject obj) {
		gameInterface.UpdatePaySlipResponse (cmd, obj);
	}

	public void UpdateBetResponse (Int32 bal, Int32 betInplay) {
		gameInterface.UpdateBetResponse (bal, betInplay);
	}

	public void UpdateStopBettingResponse () {
		gameInterface.UpdateStopBettingResponse ();
	}
}
