// Stand-in for the game server: the SmartFox side (connections, login, the lobby and game rooms,
// ping), speaking the wire format of the Sfs2X stand-in: one JSON message a line.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	class Client
	{
		readonly StreamWriter writer;
		public User User;

		public Client(Stream stream)
		{
			writer = new StreamWriter(stream, new UTF8Encoding(false));
		}

		public void Send(string line)
		{
			lock (writer)
			{
				try
				{
					writer.Write(line + "\n");
					writer.Flush();
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		public void SendExt(string cmd, SfsObject p)
		{
			Send(Json.Obj(w =>
			{
				Json.Prop(w, "t", "ext");
				Json.Prop(w, "cmd", cmd);
				w.WritePropertyName("params");
				p.Write(w);
			}));
		}
	}

	class SfsServer
	{
		readonly Game game;
		readonly TcpListener listener;

		public SfsServer(Game game, int port)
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

		void Serve(TcpClient tcp)
		{
			NetworkStream stream = tcp.GetStream();
			Client client = new Client(stream);
			try
			{
				StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0) continue;
					JsonData msg;
					try { msg = JsonMapper.ToObject(line); }
					catch (JsonException) { continue; }
					if (!msg.IsObject || !msg.ContainsKey("t")) continue;
					lock (game.Lock) Handle(client, msg);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				// A dropped connection logs its user out.
				lock (game.Lock) LogOut(client);
				tcp.Close();
			}
		}

		static string Str(JsonData msg, string key)
		{
			return msg.ContainsKey(key) && msg[key] != null && msg[key].IsString ? (string)msg[key] : null;
		}

		static void WriteRoom(JsonWriter w, Room r)
		{
			w.WritePropertyName("room");
			w.WriteObjectStart();
			Json.Prop(w, "id", r.Id);
			Json.Prop(w, "name", r.Name);
			Json.Prop(w, "isGame", r.IsGame);
			w.WriteObjectEnd();
		}

		static void WriteUser(JsonWriter w, User u)
		{
			w.WritePropertyName("user");
			w.WriteObjectStart();
			Json.Prop(w, "id", u.Id);
			Json.Prop(w, "name", u.Name);
			w.WriteObjectEnd();
		}

		void Handle(Client client, JsonData msg)
		{
			switch (Str(msg, "t"))
			{
				case "login": LogIn(client, msg); break;
				case "logout":
					if (client.User == null) return;
					LogOut(client);
					client.Send(Json.Obj(w => Json.Prop(w, "t", "logout")));
					break;
				case "ping":
					int n = msg.ContainsKey("n") && msg["n"] != null && msg["n"].IsInt ? (int)msg["n"] : 0;
					client.Send(Json.Obj(w => { Json.Prop(w, "t", "pong"); Json.Prop(w, "n", n); }));
					break;
				case "ext":
					if (client.User == null) return;
					SfsObject p = SfsObject.FromJson(msg.ContainsKey("params") ? msg["params"] : null);
					Extension(client, client.User, Str(msg, "cmd"), p);
					break;
			}
		}

		void LogIn(Client client, JsonData msg)
		{
			string name = Str(msg, "user"), pass = Str(msg, "pass"), zone = Str(msg, "zone") ?? string.Empty;
			SfsObject p = SfsObject.FromJson(msg.ContainsKey("params") ? msg["params"] : null);
			User u = null;
			short code = 0;
			if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(pass)) code = 200;
			else if (!game.Users.TryGetValue(name, out u)) code = 202;
			else if (u.Password != pass) code = 201;
			else if (u.Conn != null && u.Conn != client) code = 203;
			else if (Game.CompareVersions(p.GetStr("game_version") ?? string.Empty, game.MinVersion) < 0) code = 204;
			if (code != 0)
			{
				client.Send(Json.Obj(w => { Json.Prop(w, "t", "login_error"); Json.Prop(w, "code", code); }));
				return;
			}

			if (client.User != null && client.User != u) LogOut(client);
			client.User = u;
			u.Conn = client;
			u.GameRoom = null;
			client.Send(Json.Obj(w => { Json.Prop(w, "t", "login"); WriteUser(w, u); Json.Prop(w, "zone", zone); }));
			client.Send(Json.Obj(w => { Json.Prop(w, "t", "room_join"); WriteRoom(w, game.Lobby); }));
			client.Send(Json.Obj(w =>
			{
				Json.Prop(w, "t", "user_vars");
				WriteUser(w, u);
				w.WritePropertyName("vars");
				w.WriteArrayStart();
				w.WriteObjectStart(); Json.Prop(w, "name", "name"); Json.Prop(w, "v", u.Name); w.WriteObjectEnd();
				w.WriteObjectStart(); Json.Prop(w, "name", "balance"); Json.Prop(w, "v", u.Balance.ToString()); w.WriteObjectEnd();
				w.WriteArrayEnd();
			}));
		}

		void LogOut(Client client)
		{
			User u = client.User;
			if (u == null) return;
			u.GameRoom = null;
			if (u.Conn == client) u.Conn = null;
			client.User = null;
		}

		void Extension(Client client, User u, string cmd, SfsObject p)
		{
			switch (cmd)
			{
				case "join_room":
					Room room = game.FindGameRoom(p.GetStr("room_name"));
					if (room == null) return;
					u.GameRoom = room;
					client.Send(Json.Obj(w => { Json.Prop(w, "t", "room_join"); WriteRoom(w, room); }));
					break;
				case "close_game":
					Room left = u.GameRoom;
					if (left == null) return;
					u.GameRoom = null; // back in the lobby
					client.Send(Json.Obj(w => { Json.Prop(w, "t", "user_exit_room"); WriteRoom(w, left); WriteUser(w, u); }));
					break;
				case "password_change":
					string cur = p.GetStr("cur_password"), next = p.GetStr("new_password");
					bool ok = cur == u.Password && !string.IsNullOrWhiteSpace(next);
					if (ok) u.Password = next;
					client.SendExt("password_change", new SfsObject().PutBool("success", ok));
					break;
				default:
					// dummy (keep-alive), current_time and paySlip get no answer.
					game.Handle(u, cmd, p);
					break;
			}
		}
	}
}
