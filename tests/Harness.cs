using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Aptitude;
using Sfs2X.Entities.Data;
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
		WatchPrints();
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

	protected static int Balance() { return int.Parse(TextAt("balChipTxt")); }

	/// <summary>The id with the game's marker in its middle, as the program shows round and ticket ids.</summary>
	protected static string Marked(long id, string marker)
	{
		string s = id.ToString();
		return s.Substring(0, s.Length / 2) + marker + s.Substring(s.Length / 2);
	}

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

	/// <summary>The server's answers (command, data) since RecordAnswers, in order.</summary>
	protected readonly List<KeyValuePair<string, ISFSObject>> Answers = new List<KeyValuePair<string, ISFSObject>>();

	protected void RecordAnswers()
	{
		SFSConnect.Instance.onExtensionResponse += (cmd, data) => Answers.Add(new KeyValuePair<string, ISFSObject>(cmd, data));
	}

	protected int AnswerCount(string cmd) { return Answers.Count(a => a.Key == cmd); }

	/// <summary>Waits for the count-th answer of the command and returns its data.</summary>
	protected ISFSObject WaitAnswer(string cmd, int count = 1, float seconds = 25)
	{
		WaitUntil(() => AnswerCount(cmd) >= count, seconds, cmd);
		return Answers.Where(a => a.Key == cmd).ElementAt(count - 1).Value;
	}

	/// <summary>Does the command and waits for the answer it brings.</summary>
	protected ISFSObject DoAndWaitAnswer(string command, string cmd, float seconds = 5)
	{
		int count = AnswerCount(cmd);
		Do(command);
		return WaitAnswer(cmd, count + 1, seconds);
	}

	/// <summary>Logs in, records the server's answers and enters the room, until its init has arrived.</summary>
	protected ISFSObject EnterRoomRecordingAnswers(string room, string user = "demo", string password = "demo")
	{
		Login(user, password);
		RecordAnswers();
		return DoAndWaitAnswer("click " + room, "init", 25);
	}

	/// <summary>Runs an external tool (pdftotext, pdfimages) and returns its output.</summary>
	protected static string Run(string file, string args)
	{
		var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>A ticket the PDF printer wrote: its text (whitespace folded to single spaces) and list of images,
	/// and a copy of the file.</summary>
	protected sealed class PrintedTicket
	{
		public DateTime Time;
		public string Text;
		public string Pdf;
	}

	readonly DateTime started = DateTime.Now;
	readonly List<PrintedTicket> prints = new List<PrintedTicket>();
	readonly HashSet<string> read = new HashSet<string>();
	readonly ConcurrentQueue<KeyValuePair<DateTime, byte[]>> written = new ConcurrentQueue<KeyValuePair<DateTime, byte[]>>();
	FileSystemWatcher watcher;

	/// <summary>Copies each PDF as soon as the printer writes it (it writes every job to the same file).</summary>
	void WatchPrints()
	{
		string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
		if (watcher != null || !Directory.Exists(dir)) return;
		watcher = new FileSystemWatcher(dir, "*.pdf");
		FileSystemEventHandler copy = (sender, e) =>
		{
			for (int i = 0; i < 20; i++)
			{
				try
				{
					written.Enqueue(new KeyValuePair<DateTime, byte[]>(DateTime.Now, File.ReadAllBytes(e.FullPath)));
					return;
				}
				catch (IOException)
				{
					System.Threading.Thread.Sleep(10);
				}
			}
		};
		watcher.Created += copy;
		watcher.Changed += copy;
		watcher.EnableRaisingEvents = true;
		foreach (FileInfo f in new DirectoryInfo(dir).GetFiles("*.pdf"))
		{
			if (f.LastWriteTime >= started.AddSeconds(-1)) written.Enqueue(new KeyValuePair<DateTime, byte[]>(f.LastWriteTime, File.ReadAllBytes(f.FullName)));
		}
	}

	/// <summary>The first ticket printed since the given time whose text holds every text, or null.</summary>
	protected PrintedTicket PrintedSince(DateTime since, params string[] texts)
	{
		WatchPrints();
		KeyValuePair<DateTime, byte[]> pdf;
		while (written.TryDequeue(out pdf))
		{
			if (pdf.Value.Length == 0 || !read.Add(Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash(pdf.Value)))) continue;
			string file = Path.Combine(Path.GetTempPath(), "ticket-" + Guid.NewGuid().ToString("N") + ".pdf");
			File.WriteAllBytes(file, pdf.Value);
			string text = Regex.Replace(Run("pdftotext", "\"" + file + "\" -"), @"\s+", " ") + "\n" + Run("pdfimages", "-list \"" + file + "\"");
			prints.Add(new PrintedTicket { Time = pdf.Key, Text = text, Pdf = file });
		}
		return prints.FirstOrDefault(p => p.Time >= since.AddSeconds(-1) && texts.All(p.Text.Contains));
	}

	/// <summary>Waits for a ticket printed since the given time that holds every text.</summary>
	protected PrintedTicket WaitForPrint(DateTime since, params string[] texts)
	{
		PrintedTicket found = null;
		var poll = Stopwatch.StartNew();
		try
		{
			WaitUntil(() =>
			{
				if (poll.ElapsedMilliseconds < 300) return false;
				poll.Restart();
				found = PrintedSince(since, texts);
				return found != null;
			}, 20, "a print with " + string.Join(" | ", texts));
		}
		catch (TimeoutException e)
		{
			throw new TimeoutException("PRINTS SEEN:\n" + string.Join("\n", prints.Select(p => p.Text)) + "\n" + e.Message);
		}
		return found;
	}

	/// <summary>Waits for a ticket printed since the test began that holds every text.</summary>
	protected PrintedTicket WaitForPrint(params string[] texts) { return WaitForPrint(started, texts); }

	/// <summary>The Code 128 barcode printed on the ticket, read back from the page's image.</summary>
	protected static string Barcode(string pdf)
	{
		string prefix = Path.Combine(Path.GetTempPath(), "ticket-" + Guid.NewGuid().ToString("N"));
		Run("pdfimages", "-png \"" + pdf + "\" \"" + prefix + "\"");
		string png = prefix + "-000.png";
		try
		{
			using (var image = new Bitmap(png))
			using (var page = new Bitmap(image.Width * 3 + 60, image.Height * 3 + 60))
			using (Graphics g = Graphics.FromImage(page))
			{
				// On white paper, with room around it, as a reader sees it.
				g.Clear(System.Drawing.Color.White);
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				g.DrawImage(image, 30, 30, image.Width * 3, image.Height * 3);
				var reader = new ZXing.BarcodeReader();
				reader.Options.PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.CODE_128 };
				ZXing.Result result = reader.Decode(page);
				return result == null ? null : result.Text;
			}
		}
		finally
		{
			File.Delete(png);
		}
	}

	/// <summary>Everything the program writes (Debug.Log) while it is open, the text of each ticket it prints among it.</summary>
	protected sealed class ProgramLog : TextWriter
	{
		readonly TextWriter console = Console.Out;
		readonly StringBuilder text = new StringBuilder();
		public ProgramLog() { Console.SetOut(this); }
		public override Encoding Encoding { get { return console.Encoding; } }
		public override void Write(char value) { lock (text) text.Append(value); console.Write(value); }
		public override void Write(string value) { lock (text) text.Append(value); console.Write(value); }
		public override void WriteLine(string value) { Write(value + "\n"); }
		public override string ToString() { lock (text) return text.ToString(); }
		/// <summary>What was written since the last Take.</summary>
		public string Take() { lock (text) { string s = text.ToString(); text.Clear(); return s; } }
		protected override void Dispose(bool disposing) { Console.SetOut(console); }
	}

	public void Dispose()
	{
		if (watcher != null) watcher.Dispose();
		foreach (PrintedTicket p in prints) File.Delete(p.Pdf);
		Engine.Execute("quit");
		Engine.Reset();
		if (Directory.Exists(DataPath))
		{
			Directory.Delete(DataPath, true);
		}
	}
}
