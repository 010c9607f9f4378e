using System;
using Aptitude;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game server stand-in on loopback, started once for all the tests.</summary>
public sealed class ServerFixture : IDisposable
{
	public const int RoundSeconds = 12;
	public readonly int SfsPort = FreePort(), HttpPort = FreePort();
	Process server;

	public ServerFixture()
	{
		Start();
		Environment.SetEnvironmentVariable("SFS_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("SFS_PORT", SfsPort.ToString());
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + HttpPort);
		Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
	}

	public void Start(string extra = "")
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		var info = new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --http {2} --round {3} --pause 4 --users \"{4}\" --min-version 1.0 {5}",
			Path.Combine(dir, "GameServer.exe"), SfsPort, HttpPort, RoundSeconds, Path.Combine(dir, "users.json"), extra))
		{ UseShellExecute = false };
		server = Process.Start(info);
		for (int i = 0; i < 100; i++)
		{
			try
			{
				new TcpClient("127.0.0.1", SfsPort).Close();
				return;
			}
			catch (SocketException)
			{
				System.Threading.Thread.Sleep(100);
			}
		}
	}

	public void Stop()
	{
		if (!server.HasExited)
		{
			server.Kill();
			server.WaitForExit();
		}
	}

	public void Dispose() { Stop(); }

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}

[CollectionDefinition("client")]
public class ClientCollection : ICollectionFixture<ServerFixture> { }

/// <summary>Each test starts the program as its start does, with its own PlayerPrefs folder.</summary>
[Collection("client")]
public abstract class ClientTest : IDisposable
{
	protected readonly ServerFixture Server;
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "client-" + Guid.NewGuid().ToString("N"));

	protected ClientTest(ServerFixture server)
	{
		Server = server;
		Restart();
	}

	/// <summary>Quits the running program, if any, and starts it anew on the same data.</summary>
	protected void Restart()
	{
		Engine.Execute("quit");
		Engine.Reset();
		Application.persistentDataPath = DataPath;
		Program.Start();
	}

	protected string Do(string command) { return Engine.Execute(command); }

	protected string Screen() { return Engine.Execute("screen"); }

	protected static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	protected static string TextAt(string path) { return Find<UnityEngine.UI.Text>(path).text; }

	/// <summary>Runs frames until the condition holds, or fails after the given seconds.</summary>
	protected static void WaitUntil(Func<bool> condition, float seconds = 15, string what = "condition")
	{
		var watch = Stopwatch.StartNew();
		while (!condition())
		{
			if (watch.Elapsed.TotalSeconds > seconds)
			{
				throw new TimeoutException("timed out waiting for " + what + "\n" + Engine.Execute("screen"));
			}
			Engine.Step();
		}
	}

	protected void WaitForScreen(string text, float seconds = 15)
	{
		WaitUntil(() => Screen().Contains(text), seconds, text);
	}

	protected static void WaitForConnection()
	{
		WaitUntil(() => SFSConnect.IsConnected && Find<UnityEngine.UI.Button>("loginButton").interactable, 15, "connection");
	}

	protected void Login(string user = "demo", string password = "demo")
	{
		WaitForConnection();
		Do("type nameInput " + user);
		Do("type passInput " + password);
		Do("click loginButton");
		WaitUntil(() => UIManager.Instance.lobby.activeSelf || TextAt("loginErrorTxt") != string.Empty, 15, "login");
	}

	/// <summary>Logs in and enters a room from the lobby, until its init has arrived.</summary>
	protected void EnterRoom(string room, string user = "demo", string password = "demo")
	{
		Login(user, password);
		bool init = false;
		SFSConnect.Instance.onExtensionResponse += (cmd, data) => init |= cmd == "init";
		Do("click " + room);
		WaitUntil(() => init && UIManager.Instance.game != null, 20, "init of " + room);
	}

	public void Dispose()
	{
		Engine.Execute("quit");
		Engine.Reset();
		if (Directory.Exists(DataPath))
		{
			Directory.Delete(DataPath, true);
		}
	}
}
