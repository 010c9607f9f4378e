/*
 * Sets the application's identity, registers a builder for "Main" and for each game scene, then
 * loads Main; Main then hands standard input to the engine's loop. BuildMain creates the main
 * scene's objects and links them together: login and lobby on a front panel, a header with tabs,
 * balance and print settings, and dialogs for password, bulletin, updates, alerts and errors.
 * Make, MakeText, MakeButton and MakeAlert are the shared helpers every scene builder here uses.
 * Start does all the setup, while Main only adds the loop.
 */
using System;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: the host's part that the engine and the project's scenes play in Unity. It names the
/// application, registers the builder of the main scene and of each game scene, loads the main scene
/// and runs the player loop on standard input.
/// </summary>
public static partial class Program
{
	/// <summary>The admin host the client names; the game server stand-in answers for it through http_proxy.</summary>
	public const string AdminHost = "http://games.example/";

	/// <summary>
	/// Engine.Run is given Console.In, so the loop is driven by what arrives on standard input.
	/// </summary>
	public static void Main(string[] args)
	{
		Start();
		Engine.Run(Console.In);
	}

	/// <summary>Everything the start does before the player loop; the tests call it too.</summary>
	public static void Start()
	{
		// The identity fields are set before any scene is registered or built, so components that
		// read them at load see these values.
		Application.version = "1.0";
		Application.identifier = "com.games.printer";
		Application.productName = "Timer Games";
		// Main and every game scene are registered before LoadScene runs.
		Engine.RegisterScene("Main", BuildMain);
		RegisterGameScenes();
		Engine.LoadScene("Main");
	}

	static void BuildMain()
	{
		// SFSConnect comes first, as the project's script execution order has it.
		Make("SFSConnect").AddComponent<SFSConnect>();
		GameObject camera = Make("Main Camera");
		// LoginController and GameController share the Main Camera object.
		LoginController lc = camera.AddComponent<LoginController>();
		camera.AddComponent<GameController>();
		Make("AudioManager").AddComponent<AudioManager>();
		PrinterJob printer = Make("PrinterJob").AddComponent<PrinterJob>();
		GameManager gm = Make("GameManager").AddComponent<GameManager>();
		// The alert box is a child of the GameManager object.
		gm.AlertBox = Make("AlertBox", gm.gameObject);

		GameObject canvas = Make("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject uiObj = Make("UIManager", canvas);
		UIManager ui = uiObj.AddComponent<UIManager>();
		// UIManager is given the PrinterJob made above, so the printer must be created before this
		// line.
		ui.printjob = printer;

		// Login and lobby sit on the front panel.
		ui.frontPanel = Make("frontPanel", uiObj);
		ui.login = Make("login", ui.frontPanel);
		Login login = ui.login.AddComponent<Login>();
		lc.nameInput = Make("nameInput", ui.login).AddComponent<InputField>();
		lc.passInput = Make("passInput", ui.login).AddComponent<InputField>();
		lc.loginButton = MakeButton("loginButton", ui.login, lc.OnLoginButtonClick);
		lc.loginErrorTxt = MakeText("loginErrorTxt", ui.login);
		login.rememberMe = Make("rememberMe", ui.login).AddComponent<Toggle>();
		// The new value is ignored; the handler is called with no argument.
		login.rememberMe.onValueChanged.AddListener(on => ui.RemeberToggle());
		login.loader = Make("loader", ui.login);
		login.loader.SetActive(false);
		// gameVersion is an array holding one text, the version label on the login panel.
		ui.gameVersion = new[] { MakeText("version", ui.login) };
		MakeButton("exitButton", ui.login, gm.Exit);
		lc.msgBox = Make("msgBox", ui.frontPanel);
		lc.errorText = MakeText("errorText", lc.msgBox);
		lc.msgBox.SetActive(false);

		ui.lobby = Make("lobby", ui.frontPanel);
		LobbyCS lobby = ui.lobby.AddComponent<LobbyCS>();
		// Each lobby button joins the room its name gives; the "JJ1" button calls JoinRoom("JJ1").
		// SFSConnect.Instance is read at click time, not at build time.
		foreach (string room in new[] { "TC1", "TCC", "STW1", "JJ1", "SC1", "FC1", "AB1", "LC12_1", "HR1" })
		{
			string r = room;
			MakeButton(room, ui.lobby, () => SFSConnect.Instance.JoinRoom(r));
		}
		GameObject banner = Make("bannerDialog", ui.lobby);
		lobby.bannerDialog = banner.AddComponent<BannerDialog>();
		// The two banner buttons join fixed rooms, TC1 and HR1, and only their GameObjects are
		// stored.
		lobby.bannerDialog.bannerTCBtn = MakeButton("bannerTCBtn", banner, () => SFSConnect.Instance.JoinRoom("TC1")).gameObject;
		lobby.bannerDialog.bannerTezBtn = MakeButton("bannerTezBtn", banner, () => SFSConnect.Instance.JoinRoom("HR1")).gameObject;
		MakeButton("closeBanner", banner, lobby.bannerDialog.OnCloseDialog);
		banner.SetActive(false);

		// The header: its first two children are the lobby tab and the game tab.
		ui.header = Make("header", uiObj);
		Header header = ui.header.AddComponent<Header>();
		header.lobbyTab = MakeButton("lobbyTab", ui.header, header.OnSelectLobby);
		// ui.lobbyTab and ui.tripleChanceTab point to the same objects as the header's lobbyTab
		// and tcTab buttons.
		ui.lobbyTab = header.lobbyTab.gameObject;
		ui.lobbyText = MakeText("lobbyText", ui.lobbyTab);
		header.tcTab = MakeButton("gameTab", ui.header, header.OnSelectTC);
		ui.tripleChanceTab = header.tcTab.gameObject;
		ui.GameNameTxt = MakeText("GameNameTxt", ui.tripleChanceTab);
		header.closeGameBtn = MakeButton("closeGameBtn", ui.header, header.CloseTripleChance);
		header.keyBtn = MakeButton("keyBtn", ui.header, header.OnPasswordChange);
		ui.keyBtn = header.keyBtn.gameObject;
		header.exitBtn = MakeButton("exitBtn", ui.header, gm.Exit);
		header.minBtn = Make("minBtn", ui.header).AddComponent<Button>();
		header.minBtn.gameObject.AddComponent<Image>();
		header.balance = Make("balance", ui.header);
		header.balance.AddComponent<Image>();
		header.balChipTxt = MakeText("balChipTxt", header.balance);
		header.balChipTxt.gameObject.AddComponent<Shadow>();
		header.autoClaimCheckBox = Make("autoClaimCheckBox", ui.header).AddComponent<Toggle>();
		header.autoClaimCheckBox.onValueChanged.AddListener(on => ui.AutoClaim());
		header.printCheckBox = Make("printCheckBox", ui.header);
		ui.printT = header.printCheckBox.AddComponent<Toggle>();
		// isOn is set before the listener is added, so printToggle does not fire while the scene
		// is being built.
		ui.printT.isOn = true;
		ui.printT.onValueChanged.AddListener(on => ui.printToggle());
		GameObject claim = Make("claimPopup", ui.header);
		header.claimPopup = claim.AddComponent<ClaimPopUp>();
		header.claimPopup.ticketID = Make("ticketID", claim).AddComponent<InputField>();
		header.claimPopup.claimBtn = MakeButton("claimBtn", claim, header.claimPopup.Claim);

		ui.passwordDialog = Make("passwordDialog", uiObj);
		PasswordDialog pwd = ui.passwordDialog.AddComponent<PasswordDialog>();
		pwd.curPassword = Make("curPassword", ui.passwordDialog).AddComponent<InputField>();
		pwd.newPassword = Make("newPassword", ui.passwordDialog).AddComponent<InputField>();
		pwd.confirmPassword = Make("confirmPassword", ui.passwordDialog).AddComponent<InputField>();
		pwd.ChangeButton = MakeButton("ChangeButton", ui.passwordDialog, pwd.OnChange).gameObject;
		MakeButton("CancelButton", ui.passwordDialog, pwd.OnCancel);

		ui.bulletinBoard = Make("bulletinBoard", uiObj);
		ui.bulletinBoard.AddComponent<CanvasGroup>();
		BulletinBoard board = ui.bulletinBoard.AddComponent<BulletinBoard>();
		board.text = MakeText("text", ui.bulletinBoard);
		// AdminHost ends in a slash, so appending "bulletin" or "update" gives a path under it.
		board.url = AdminHost + "bulletin";

		ui.updateDialog = Make("updateDialog", uiObj);
		UpdateDialog update = ui.updateDialog.AddComponent<UpdateDialog>();
		update.url = AdminHost + "update";
		MakeButton("closeButton", ui.updateDialog, update.Close);
		ui.updateDialog.SetActive(false);

		ui.alertDialog = MakeAlert("alertDialog", uiObj);
		ui.retryConPanel = Make("retryConPanel", uiObj);
		MakeText("retryTxt", ui.retryConPanel).text = "Connecting...";
		ui.retryConPanel.SetActive(false);
		ui.networkErrorPanel = Make("networkErrorPanel", uiObj);
		NetworkErrorPanel netError = ui.networkErrorPanel.AddComponent<NetworkErrorPanel>();
		// The network error panel has its own alert dialog, and only that one's OK button is wired
		// to close it. The main alertDialog's OK button gets no listener here.
		netError.alertDialog = MakeAlert("alertDialog", ui.networkErrorPanel).GetComponent<AlertDialog>();
		netError.alertDialog.text.text = "Network error";
		netError.alertDialog.OkButton.onClick.AddListener(netError.alertDialog.OnClose);
		ui.networkErrorPanel.SetActive(false);
		ui.popUpMsg = Make("popUpMsg", uiObj);
		MakeText("msg", ui.popUpMsg);
		ui.popUpMsg.SetActive(false);
		ui.gameLoader = Make("gameLoader", uiObj);
		ui.gameLoader.AddComponent<GenericLoader>();
		ui.signupPanel = Make("signupPanel", uiObj);
		ui.signupPanel.AddComponent<Signup>();
	}

	/// <summary>
	/// Returns the dialog already inactive. Callers reach the AlertDialog through GetComponent.
	/// </summary>
	static GameObject MakeAlert(string name, GameObject parent)
	{
		GameObject obj = Make(name, parent);
		AlertDialog alert = obj.AddComponent<AlertDialog>();
		alert.text = MakeText("text", obj);
		alert.OkButton = Make("OkButton", obj).AddComponent<Button>();
		obj.SetActive(false);
		return obj;
	}

	/// <summary>A new object, under parent when one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject obj = new GameObject(name);
		// With no parent, the object becomes a scene root.
		if (parent != null)
		{
			obj.transform.SetParent(parent.transform);
		}
		return obj;
	}

	public static Text MakeText(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	/// <summary>A button wired as the scene wires it.</summary>
	public static Button MakeButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
	{
		// Every button made here also gets an Image, besides its click listener.
		Button button = Make(name, parent).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		return button;
	}
}
