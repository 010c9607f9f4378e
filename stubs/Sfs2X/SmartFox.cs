// Stand-in for the SmartFoxServer 2X client API: the client, speaking over TCP one JSON message a line (requests as in Requests.cs, values as in Data.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
		readonly List<Room> joinedRooms = new List<Room>();
		readonly Dictionary<int, long> pingsSent = new Dictionary<int, long>();
		readonly object sendLock = new object();
		TcpClient client;
		StreamWriter writer;
		Timer lagTimer;
		int pingNo;
		volatile bool connected, connecting, manualDisconnect;

		public bool ThreadSafeMode { get; set; }
		public bool IsConnected { get { return connected; } }
		public bool IsConnecting { get { return connecting; } }
		public string CurrentZone { get; private set; }
		public Room LastJoinedRoom { get; private set; }
		public User MySelf { get; private set; }
		public UserManager UserManager { get; } = new UserManager();
		/// <summary>
		/// This is always false because no UDP channel exists here; the SmartFoxServer 2X client
		/// reports true once InitUDP has succeeded.
		/// </summary>
		public bool UdpInited { get { return false; } }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
				list.Add(listener);
			}
		}

		public void RemoveAllEventListeners()
		{
			lock (listeners) listeners.Clear();
		}

		// Delivers the events queued in thread-safe mode.
		public void ProcessEvents()
		{
			while (true)
			{
				BaseEvent e;
				lock (queue)
				{
					if (queue.Count == 0) return;
					e = queue.Dequeue();
				}
				Dispatch(e);
			}
		}

		void Dispatch(BaseEvent e)
		{
			EventListenerDelegate[] list;
			lock (listeners)
			{
				if (!listeners.TryGetValue(e.Type, out var l)) return;
				list = l.ToArray();
			}
			foreach (var listener in list) listener(e);
		}

		static BaseEvent Event(string type, params object[] keyValues)
		{
			var args = new Dictionary<string, object>();
			for (int i = 0; i < keyValues.Length; i += 2) args[(string)keyValues[i]] = keyValues[i + 1];
			return new BaseEvent(type, args);
		}

		void Raise(BaseEvent e)
		{
			if (ThreadSafeMode)
			{
				lock (queue) queue.Enqueue(e);
			}
			else
			{
				Dispatch(e);
			}
		}

		// Connects on a background thread and raises CONNECTION with success true or false.
		// The environment variables SFS_HOST and SFS_PORT, when set, name the host and port instead of cfg's.
		public void Connect(ConfigData cfg)
		{
			if (connected || connecting) return;
			connecting = true;
			manualDisconnect = false;
			CurrentZone = cfg.Zone;
			// cfg.UseBlueBox and cfg.Debug are never read here, so a socket that fails to connect
			// gives CONNECTION with success false; the SmartFoxServer 2X client with BlueBox on
			// would try an HTTP tunnel first.
			string host = Environment.GetEnvironmentVariable("SFS_HOST");
			if (string.IsNullOrEmpty(host)) host = cfg.Host;
			string portSetting = Environment.GetEnvironmentVariable("SFS_PORT");
			int port = string.IsNullOrEmpty(portSetting) ? cfg.Port : int.Parse(portSetting);
			new Thread(() =>
			{
				var c = new TcpClient();
				try
				{
					c.Connect(host, port);
				}
				catch (Exception)
				{
					c.Close();
					connecting = false;
					Raise(Event(SFSEvent.CONNECTION, "success", false));
					return;
				}
				var stream = c.GetStream();
				client = c;
				writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
				connected = true;
				connecting = false;
				Raise(Event(SFSEvent.CONNECTION, "success", true));
				Read(c, new StreamReader(stream, new UTF8Encoding(false)));
			}) { IsBackground = true, Name = "SFS reader" }.Start();
		}

		// Reads one message a line until the socket closes, then raises CONNECTION_LOST.
		void Read(TcpClient c, StreamReader reader)
		{
			while (true)
			{
				BaseEvent e;
				try
				{
					string line = reader.ReadLine();
					if (line == null) break;
					e = line.Trim().Length > 0 ? Handle(JsonMapper.ToObject(line)) : null;
				}
				catch (Exception)
				{
					// A broken socket or an unreadable message ends the connection.
					break;
				}
				if (e != null) Raise(e);
			}
			connected = false;
			EnableLagMonitor(false, 0);
			c.Close();
			// Only "manual" or "unknown" is given here, while the SmartFoxServer 2X client also
			// reports server-side reasons such as idle, kick and ban.
			Raise(Event(SFSEvent.CONNECTION_LOST, "reason", manualDisconnect ? "manual" : "unknown"));
		}

		// The event a message raises, null for none.
		BaseEvent Handle(JsonData m)
		{
			switch ((string)m["t"])
			{
				case "login":
					var me = UserManager.Get(m["user"]);
					me.IsItMe = true;
					MySelf = me;
					// The LOGIN event carries user and zone here, and no data object of custom
					// login parameters as the SmartFoxServer 2X client's does.
					return Event(SFSEvent.LOGIN, "user", me, "zone", (string)m["zone"]);
				case "login_error":
					int code = (int)m["code"];
					return Event(SFSEvent.LOGIN_ERROR, "errorMessage", SFSErrorCodes.GetErrorMessage(code), "errorCode", (short)code);
				case "logout":
					MySelf = null;
					LastJoinedRoom = null;
					lock (joinedRooms) joinedRooms.Clear();
					UserManager.Clear();
					return Event(SFSEvent.LOGOUT);
				case "room_join":
					var room = new Room(m["room"]);
					lock (joinedRooms)
					{
						joinedRooms.RemoveAll(r => r.Id == room.Id);
						joinedRooms.Add(room);
					}
					LastJoinedRoom = room;
					return Event(SFSEvent.ROOM_JOIN, "room", room);
				case "user_exit_room":
					var left = new Room(m["room"]);
					var user = UserManager.Get(m["user"]);
					if (MySelf != null && user.Id == MySelf.Id)
					{
						// The room I leave is no longer joined; the last one still joined becomes the last joined room.
						lock (joinedRooms)
						{
							joinedRooms.RemoveAll(r => r.Id == left.Id);
							if (LastJoinedRoom != null && LastJoinedRoom.Id == left.Id)
								LastJoinedRoom = joinedRooms.Count > 0 ? joinedRooms[joinedRooms.Count - 1] : null;
						}
					}
					return Event(SFSEvent.USER_EXIT_ROOM, "room", left, "user", user);
				case "user_vars":
					var u = UserManager.Get(m["user"]);
					JsonData vars = m["vars"];
					for (int i = 0; i < vars.Count; i++) u.SetVariable(new UserVariable((string)vars[i]["name"], (string)vars[i]["v"]));
					return Event(SFSEvent.USER_VARIABLES_UPDATE, "user", u);
				case "ext":
					return Event(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)m["cmd"], "params", SFSObject.Read(m["params"]));
				case "pong":
					int n = (int)m["n"];
					long sent;
					lock (pingsSent)
					{
						if (!pingsSent.TryGetValue(n, out sent)) return null;
						pingsSent.Remove(n);
					}
					// Each lagValue is a single round trip, whereas the SmartFoxServer 2X client
					// reports an average over its recent pings.
					return Event(SFSEvent.PING_PONG, "lagValue", (int)((Stopwatch.GetTimestamp() - sent) * 1000 / Stopwatch.Frequency));
			}
			return null;
		}

		public void Send(BaseRequest request)
		{
			SendLine(request.ToJson());
		}

		void SendLine(string line)
		{
			if (!connected) return;
			try
			{
				lock (sendLock) writer.WriteLine(line);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				// The reader sees the closed socket and raises CONNECTION_LOST.
				client.Close();
			}
		}

		public void Disconnect()
		{
			if (!connected) return;
			manualDisconnect = true;
			client.Close();
		}

		// While enabled, sends a ping every interval seconds; each pong raises PING_PONG with the round trip in ms.
		public void EnableLagMonitor(bool enabled, int interval)
		{
			lock (pingsSent)
			{
				lagTimer?.Dispose();
				lagTimer = null;
				pingsSent.Clear();
				if (enabled) lagTimer = new Timer(_ => Ping(), null, interval * 1000, interval * 1000);
			}
		}

		void Ping()
		{
			int n;
			lock (pingsSent)
			{
				n = ++pingNo;
				pingsSent[n] = Stopwatch.GetTimestamp();
			}
			var w = new JsonWriter();
			w.WriteObjectStart();
			w.WritePropertyName("t"); w.Write("ping");
			w.WritePropertyName("n"); w.Write(n);
			w.WriteObjectEnd();
			SendLine(w.ToString());
		}
	}
}
