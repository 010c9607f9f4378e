/*
 * Drives the running client through its shell screens against a server fixture: login and its
 * errors, the lobby, the bulletin board, the update dialog, remember-me, the password change, a
 * lost connection, and entering and closing each game room. Each test steps the UI through the
 * base class helpers (Do, Login, WaitForScreen, WaitUntil, Restart), then checks UIManager's
 * panels and texts or the server's answers. EnterAndCloseGame is shared by several tests: it
 * clicks a room, waits for the game to load, then closes back to the lobby. The port test restores
 * SFS_PORT, and the password test changes the password back, so later tests can still connect and
 * log in.
 */
using System;
using System.IO;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShellTests : ClientTest
{
	public ShellTests(ServerFixture server) : base(server) { }

	[Fact]
	public void LoginReachesTheLobbyWithNameAndBalance()
	{
		WaitForScreen("login/version \"V 1.0\"");
		Login("bob", "bob123");
		WaitForScreen("usernameTxt \"Welcome, bob\"");
		Assert.Contains("balChipTxt \"0\"", Screen());
		// No game yet: the header's game tab is not there to click.
		Assert.False(UIManager.Instance.tripleChanceTab.activeInHierarchy);
	}

	[Fact]
	public void BulletinBoardShowsTheServersMessageInTheLobbyAgainAfterAGame()
	{
		WaitForScreen("bulletinBoard/text \"Welcome! A draw every round");
		Login();
		CanvasGroup board = UIManager.Instance.bulletinBoard.GetComponent<CanvasGroup>();
		Assert.Equal(1, board.alpha);
		EnterAndCloseGame("SC1");
		Assert.Equal(1, board.alpha);
	}

	[Fact]
	public void WithoutServerRetryPanelThenNetworkErrorThatQuits()
	{
		// The port is set before Restart, so the restarted client connects where no server
		// listens.
		Environment.SetEnvironmentVariable("SFS_PORT", "1");
		try
		{
			Restart();
			WaitUntil(() => UIManager.Instance.retryConPanel.activeSelf, 5, "retry panel");
			WaitUntil(() => UIManager.Instance.networkErrorPanel.activeSelf, 10, "network error panel");
			Assert.False(UIManager.Instance.retryConPanel.activeSelf);
			Do("click networkErrorPanel/alertDialog/OkButton");
			WaitUntil(() => Engine.HasQuit, 2, "quit");
		}
		finally
		{
			// The port is restored in finally, so a failed wait does not leave the following tests
			// pointed at port 1.
			Environment.SetEnvironmentVariable("SFS_PORT", Server.SfsPort.ToString());
		}
	}

	[Fact]
	public void LoginErrorsShowWhatTheServerAnswers()
	{
		Login("", "");
		Assert.Equal("Empty User Details", TextAt("loginErrorTxt"));
		Login("demo", "wrong");
		Assert.Equal("Invalid Password", TextAt("loginErrorTxt"));
		Login("nobody", "x");
		Assert.Equal("Invalid Username", TextAt("loginErrorTxt"));
		Assert.False(UIManager.Instance.lobby.activeSelf);

		// Another terminal already holds alice's session.
		var other = new SmartFox { ThreadSafeMode = false };
		bool loggedIn = false;
		var data = new SFSObject();
		data.PutText("game_version", Application.version);
		// The login is sent from the CONNECTION handler because a request needs an open
		// connection. With ThreadSafeMode off, this second client's events are dispatched without
		// ProcessEvents being called, so its handlers run although nothing polls it.
		other.AddEventListener(SFSEvent.CONNECTION, e => other.Send(new LoginRequest("alice", "alice123", "SyriRexGamezPHP", data)));
		other.AddEventListener(SFSEvent.LOGIN, e => loggedIn = true);
		other.Connect(new ConfigData { Host = "127.0.0.1", Port = Server.SfsPort, Zone = "SyriRexGamezPHP" });
		WaitUntil(() => loggedIn, 5, "the other login");
		Login("alice", "alice123");
		Assert.Equal("User Online", TextAt("loginErrorTxt"));
		// Disconnecting ends alice's second session once the "User Online" refusal has been seen.
		other.Disconnect();
	}

	[Fact]
	public void OldVersionOpensTheUpdateDialogWhichDownloadsAndStartsTheUpdateOnce()
	{
		// Deleting the executable and its log first means the later existence and log checks see
		// only this run's download.
		string update = Environment.GetEnvironmentVariable("TEMP") + "\\" + Application.productName + ".exe";
		File.Delete(update);
		File.Delete(update + ".log");
		Application.version = "0.9";
		Login();
		Assert.Equal("New Version Found", TextAt("loginErrorTxt"));
		Assert.True(UIManager.Instance.updateDialog.activeSelf);
		WaitForScreen("updateDialog/text \"Saved in disk\"");
		WaitUntil(() => File.Exists(update + ".log"), 10, "the update to start");
		Engine.RunFor(1);
		// The log must read "started" exactly once; RunFor(1) gives a second launch time to show
		// up before the check.
		Assert.Equal("started\n", File.ReadAllText(update + ".log"));

		// A failed download shows its error and saves and starts nothing.
		File.Delete(update);
		Do("click closeButton");
		// Appending to the dialog's url makes the next download fail.
		UIManager.Instance.updateDialog.GetComponent<UpdateDialog>().url += "-missing";
		Login();
		WaitForScreen("updateDialog/text \"Download failed");
		Assert.False(File.Exists(update));
	}

	[Fact]
	public void RememberMeKeepsNameAndPasswordForTheNextStartOnlyWhenTicked()
	{
		WaitForConnection();
		Do("click rememberMe");
		Login();
		Restart();
		Assert.Equal("demo", Find<InputField>("nameInput").text);
		Assert.Equal("demo", Find<InputField>("passInput").text);
		Assert.True(Find<Toggle>("rememberMe").isOn);
		// The key is the application identifier followed by the version.
		Assert.DoesNotContain(",demo,", PlayerPrefs.GetString(Application.identifier + Application.version));

		WaitForConnection();
		// Unticking the box this time means nothing is remembered for the next start.
		Do("click rememberMe");
		Login();
		Restart();
		Assert.Equal(string.Empty, Find<InputField>("nameInput").text);
		Assert.False(Find<Toggle>("rememberMe").isOn);
	}

	[Fact]
	public void PasswordChangeChecksItsFieldsAndShowsTheServersAnswer()
	{
		Login("carol", "carol123");
		// The key button comes back with the lobby after a game.
		EnterAndCloseGame("JJ1");
		Do("click keyBtn");
		Do("click ChangeButton");
		// The empty-field check shows its alert at once, while the refusals and changes below come
		// from the server and need WaitUntil.
		Assert.Equal(Constants.PASSWORD_CHANGED_EMPTY, Alert());
		ChangePassword("carol123", "new1", "new2");
		Assert.Equal(Constants.PASSWORD_CHANGED_CONF_INVALID, Alert());
		ChangePassword("wrong", "new1", "new1");
		WaitUntil(() => Alert() == Constants.PASSWORD_CHANGED_INVALID, 5, "refusal");
		ChangePassword("carol123", "new1", "new1");
		WaitUntil(() => Alert() == Constants.PASSWORD_CHANGED_MSG, 5, "change");
		// Changing back keeps carol's usual password valid for other tests.
		ChangePassword("new1", "carol123", "carol123");
		WaitUntil(() => Alert() == Constants.PASSWORD_CHANGED_MSG, 5, "change back");
	}

	static string Alert()
	{
		GameObject alert = UIManager.Instance.alertDialog;
		// Null while no alert shows, so the WaitUntil comparisons stay false until the dialog is
		// up.
		return alert.activeSelf ? alert.GetComponent<AlertDialog>().text.text : null;
	}

	/// <summary>
	/// Each attempt first dismisses the alert left by the previous one, then fills all three fields
	/// and submits.
	/// </summary>
	void ChangePassword(string current, string password, string confirm)
	{
		Engine.RunFrames(1);
		Do("click alertDialog/OkButton");
		Do("type curPassword " + current);
		Do("type newPassword " + password);
		Do("type confirmPassword " + confirm);
		Do("click ChangeButton");
	}

	[Fact]
	public void LostConnectionInAGameShowsRetryPanelConnectsAgainAndTheGameCanBeEnteredAgain()
	{
		EnterRoom("AB1");
		int losses = 0;
		// Counting connection-lost events checks that stopping the server raises it exactly once.
		Aptitude.SFSConnect.Instance.onConnectionLost += reason => losses++;
		Server.Stop();
		WaitUntil(() => UIManager.Instance.retryConPanel.activeSelf, 5, "retry panel");
		Assert.True(UIManager.Instance.login.activeSelf);
		Server.Start();
		// Reconnection counts as done only when the retry panel has closed and the login button is
		// interactive again.
		WaitUntil(() => !UIManager.Instance.retryConPanel.activeSelf && Find<Button>("loginButton").interactable, 10, "reconnection");
		Assert.Equal(1, losses);
		Login();
		Assert.True(UIManager.Instance.lobby.activeSelf);
		EnterAndCloseGame("AB1");
	}

	/// <summary>Enters the room from the lobby, until its init has arrived and the game shows, and closes it again.</summary>
	void EnterAndCloseGame(string room)
	{
		bool init = false;
		// The |= keeps the flag true once an "init" response has arrived, whatever responses come
		// after it.
		Aptitude.SFSConnect.Instance.onExtensionResponse += (cmd, data) => init |= cmd == "init";
		Do("click " + room);
		// Init alone is not enough: the game object must exist and the front panel and loader must
		// have gone.
		WaitUntil(() => init && UIManager.Instance.game != null && !UIManager.Instance.frontPanel.activeSelf && !UIManager.Instance.gameLoader.activeSelf, 20, "init of " + room);
		Assert.False(string.IsNullOrEmpty(UIManager.Instance.GameNameTxt.text));
		Assert.True(UIManager.Instance.tripleChanceTab.activeSelf);
		// The close button becomes interactable only some time after the game shows, so the click
		// waits for it.
		WaitUntil(() => UIManager.Instance.header.GetComponent<Header>().closeGameBtn.interactable, 20, "close game of " + room);
		Do("click closeGameBtn");
		WaitUntil(() => UIManager.Instance.lobby.activeSelf && UIManager.Instance.game == null, 10, "lobby after " + room);
		Assert.False(UIManager.Instance.tripleChanceTab.activeSelf);
	}

	[Fact]
	public void LobbyButtonsEnterEachGameAndCloseGameLogoutAndExitGoBack()
	{
		Login();
		foreach (string room in new[] { "TC1", "TCC", "STW1", "JJ1", "SC1", "FC1", "AB1", "LC12_1", "HR1" })
		{
			EnterAndCloseGame(room);
		}
		// exitBtn logs out to the login screen, and the login screen's exitButton then quits the
		// application.
		Do("click exitBtn");
		WaitUntil(() => UIManager.Instance.login.activeSelf, 10, "login after logout");
		Do("click exitButton");
		WaitUntil(() => Engine.HasQuit, 2, "quit");
	}
}
