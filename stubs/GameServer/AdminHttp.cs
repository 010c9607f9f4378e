// Stand-in for the game server: the admin HTTP API pages the client reads, a bulletin message and an
// update file. A tiny HTTP/1.0 server that also takes proxy-style request lines
// ("GET http://games.example/admin/api/x.php?... HTTP/1.1").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	class AdminHttp
	{
		readonly Game game;
		readonly TcpListener listener;
		const int PageSize = 100;

		public AdminHttp(Game game, int port)
		{
			this.game = game;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Thread t = new Thread(() =>
			{
				while (true)
				{
					TcpClient tcp = listener.AcceptTcpClient();
					Thread c = new Thread(() => Serve(tcp));
					c.IsBackground = true;
					c.Start();
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		static byte[] update;

		// The update: a small program that notes, beside itself, each time it is started.
		static byte[] UpdateFile()
		{
			if (update == null)
			{
				string path = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N") + ".exe");
				var options = new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = path };
				new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
					"class Update { static void Main() { string self = System.Reflection.Assembly.GetEntryAssembly().Location;" +
					" System.IO.File.AppendAllText(self + \".log\", \"started\\n\"); System.Console.WriteLine(\"The game is up to date.\"); } }");
				update = File.ReadAllBytes(path);
				File.Delete(path);
			}
			return update;
		}

		static string ReadLine(Stream s)
		{
			List<byte> bytes = new List<byte>();
			int b;
			while ((b = s.ReadByte()) != -1 && b != '\n') bytes.Add((byte)b);
			if (b == -1 && bytes.Count == 0) return null;
			return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
		}

		void Serve(TcpClient tcp)
		{
			try
			{
				NetworkStream stream = tcp.GetStream();
				stream.ReadTimeout = 10000;
				string request = ReadLine(stream);
				string header;
				while ((header = ReadLine(stream)) != null && header.Length > 0) { }
				if (request == null) return;

				string[] parts = request.Split(' ');
				string target = parts.Length > 1 ? parts[1] : "/";
				int scheme = target.IndexOf("://", StringComparison.Ordinal);
				if (scheme >= 0)
				{
					int slash = target.IndexOf('/', scheme + 3);
					target = slash < 0 ? "/" : target.Substring(slash);
				}
				int mark = target.IndexOf('?');
				string path = mark < 0 ? target : target.Substring(0, mark);
				Dictionary<string, string> q = Query(mark < 0 ? string.Empty : target.Substring(mark + 1));
				string page = path.Substring(path.LastIndexOf('/') + 1);

				string status = "200 OK", type = "application/json", body;
				byte[] content = null;
				lock (game.Lock)
				{
					switch (page)
					{
						case "printerGameResult.php": body = History(q, false); break;
						case "unclaimedList.php": body = History(q, true); break;
						case "listTodayGames.php": body = Results(q); break;
						case "playerGames.php": body = Report(q); break;
						case "bulletin":
							body = Json.Obj(w =>
							{
								Json.Prop(w, "message", "Welcome! A draw every round; claim your winning tickets before the day ends.");
								Json.Prop(w, "active", true);
							});
							break;
						case "update":
							type = "application/octet-stream";
							body = string.Empty;
							content = UpdateFile();
							break;
						default:
							status = "404 Not Found";
							body = Json.Obj(w => Json.Prop(w, "error", "not found"));
							break;
					}
				}

				content = content ?? Encoding.UTF8.GetBytes(body);
				string head = "HTTP/1.0 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
				byte[] h = Encoding.ASCII.GetBytes(head);
				stream.Write(h, 0, h.Length);
				stream.Write(content, 0, content.Length);
				stream.Flush();
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				tcp.Close();
			}
		}

		static Dictionary<string, string> Query(string query)
		{
			Dictionary<string, string> q = new Dictionary<string, string>();
			foreach (string pair in query.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				q[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			return q;
		}

		static string Get(Dictionary<string, string> q, string key)
		{
			return q.TryGetValue(key, out string v) ? v : null;
		}

		// fromDate and toDate name days (local midnight in ms from 1970); toDate covers its whole day.
		static Func<DateTime, bool> DateRange(Dictionary<string, string> q)
		{
			DateTime? from = long.TryParse(Get(q, "fromDate"), out long f) ? Game.Day(f) : (DateTime?)null;
			DateTime? to = long.TryParse(Get(q, "toDate"), out long t) ? Game.Day(t).AddDays(1) : (DateTime?)null;
			return d => (from == null || d >= from) && (to == null || d < to);
		}

		static int Offset(Dictionary<string, string> q)
		{
			return int.TryParse(Get(q, "offset"), out int o) && o > 0 ? o : 0;
		}

		// printerGameResult.php, and unclaimedList.php (only unclaimed winning tickets).
		string History(Dictionary<string, string> q, bool unclaimed)
		{
			string user = Get(q, "username"), gameName = Get(q, "game") ?? Get(q, "gameName");
			Func<DateTime, bool> inRange = DateRange(q);
			List<Ticket> list = game.Tickets
				.Where(t => t.User.Name == user && t.Room.Name == gameName && inRange(t.Time) && (!unclaimed || t.Unclaimed))
				.OrderByDescending(t => t.Id).ToList();
			List<Ticket> page = list.Skip(Offset(q)).Take(PageSize).ToList();

			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			// InfoPanelAB reads the unclaimed list of AB1 as a plain array.
			bool plain = unclaimed && gameName == "AB1";
			if (!plain)
			{
				w.WriteObjectStart();
				Json.Prop(w, "totalCount", list.Count);
				w.WritePropertyName("data");
			}
			w.WriteArrayStart();
			foreach (Ticket t in page) WriteTicket(w, t);
			w.WriteArrayEnd();
			if (!plain) w.WriteObjectEnd();
			return sb.ToString();
		}

		static void WriteTicket(JsonWriter w, Ticket t)
		{
			w.WriteObjectStart();
			Json.Prop(w, "ticketId", (int)t.Id);
			Json.Prop(w, "playedChips", t.Played);
			Json.Prop(w, "winChips", (int)t.Win);
			Json.Prop(w, "claimed", t.Claimed);
			Json.Prop(w, "gameId", t.Round.GameId);
			Json.Prop(w, "stokezPoints", 0.0);
			Json.Prop(w, "luckyNo", t.Round.Drawn ? t.Round.Lucky : string.Empty);
			Json.Prop(w, "bonusSpinVal", t.Round.Psv);
			Json.Prop(w, "spinTime", Game.Clock(t.Round.DrawAt));
			Json.Prop(w, "ticketTime", Game.Stamp(t.Time));
			Json.Prop(w, "cancelled", t.Cancelled);
			w.WritePropertyName("bets");
			w.WriteArrayStart();
			if (!t.Room.GroupBets)
			{
				foreach (Bet b in t.Bets)
				{
					w.WriteObjectStart();
					Json.Prop(w, "seatNo", b.Seat);
					Json.Prop(w, "chips", b.Chips);
					Json.Prop(w, "prize", (int)b.Win);
					w.WriteObjectEnd();
				}
			}
			w.WriteArrayEnd();
			w.WritePropertyName("groupBets");
			w.WriteArrayStart();
			if (t.Room.GroupBets)
			{
				foreach (Bet b in t.Bets)
				{
					w.WriteObjectStart();
					Json.Prop(w, "group", b.Group);
					Json.Prop(w, "seatNo", b.Seat);
					Json.Prop(w, "chips", b.Chips);
					Json.Prop(w, "prize", (int)b.Win);
					w.WriteObjectEnd();
				}
			}
			w.WriteArrayEnd();
			w.WriteObjectEnd();
		}

		// listTodayGames.php: the game's results, newest first.
		string Results(Dictionary<string, string> q)
		{
			Room room = game.FindGameRoom(Get(q, "game"));
			Func<DateTime, bool> inRange = DateRange(q);
			List<Round> list = room == null ? new List<Round>() : room.Results.Where(r => inRange(r.DrawAt)).ToList();
			// InfoPanelAB reads bonusSpinVal as an int, InfoPanel as a string.
			bool intBonus = room != null && room.Name == "AB1";
			return Json.Obj(w =>
			{
				Json.Prop(w, "totalCount", list.Count);
				w.WritePropertyName("data");
				w.WriteArrayStart();
				foreach (Round r in list.Skip(Offset(q)).Take(PageSize))
				{
					w.WriteObjectStart();
					Json.Prop(w, "spinTime", Game.Clock(r.DrawAt));
					Json.Prop(w, "luckyNo", r.Lucky);
					if (intBonus) Json.Prop(w, "bonusSpinVal", r.Psv);
					else Json.Prop(w, "bonusSpinVal", r.Psv.ToString());
					w.WriteObjectEnd();
				}
				w.WriteArrayEnd();
			});
		}

		// playerGames.php: the user's totals over every game in the date range.
		string Report(Dictionary<string, string> q)
		{
			string user = Get(q, "username");
			Func<DateTime, bool> inRange = DateRange(q);
			List<Ticket> list = game.Tickets.Where(t => t.User.Name == user && !t.Cancelled && inRange(t.Time)).ToList();
			double played = list.Sum(t => (double)t.Played), won = list.Sum(t => (double)t.Win);
			double claimed = list.Where(t => t.Claimed).Sum(t => (double)t.Win);
			return Json.Obj(w =>
			{
				Json.Prop(w, "playedChips", played);
				Json.Prop(w, "winChips", won);
				Json.Prop(w, "claimedChips", claimed);
				Json.Prop(w, "unClaimedChips", won - claimed);
				Json.Prop(w, "stokezPoints", 0.0);
				Json.Prop(w, "ntp", played - won);
			});
		}
	}
}
