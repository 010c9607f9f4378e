// Stand-in for the game server: users, rooms, rounds, results and tickets, all kept in memory,
// and the game room's extension commands (PRINTER_*).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace GameServer
{
	class User
	{
		public int Id;
		public string Name;
		public string Password;
		public long Balance;
		public bool AutoClaim;
		public Client Conn;
		public Room GameRoom;
	}

	class Bet
	{
		public string Group;
		public string Seat;
		public int Chips;
		public long Win;
	}

	class Round
	{
		public int GameId;
		public int SpinNo;
		public DateTime DrawAt;
		public DateTime ResetAt;
		public bool Drawn;
		public int Psv = 1;
		public string Lucky = string.Empty;
	}

	class Ticket
	{
		public long Id;
		public User User;
		public Room Room;
		public Round Round;
		public DateTime Time;
		public List<Bet> Bets = new List<Bet>();
		public bool Cancelled;
		public bool Claimed;

		public int Played { get { return Bets.Sum(b => b.Chips); } }
		public long Win { get { return Cancelled || !Round.Drawn ? 0 : Bets.Sum(b => b.Win); } }
		public bool Unclaimed { get { return Win > 0 && !Claimed; } }
	}

	class Room
	{
		public int Id;
		public string Name;
		public bool IsGame;
		public HashSet<string> Seats;
		public List<string> Outcomes;          // what a draw picks from
		public Func<string, int> Section;      // seat -> section of prize_chips
		public SortedDictionary<int, int> Prizes = new SortedDictionary<int, int>();
		public Func<string, string, bool> Wins; // seat, result
		public Func<string, string> Kind;      // seat -> single, double, triple, andhar, bahar
		public bool GroupBets;                 // the history lists the seats as group bets
		public string Rules;
		public Round Current;
		public List<Round> Results = new List<Round>(); // newest first
		public int SpinNo;
	}

	class Game
	{
		public readonly object Lock = new object();
		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		public readonly Room Lobby = new Room { Id = 1, Name = "Lobby", IsGame = false };
		public readonly List<Room> Rooms = new List<Room>();
		public readonly List<Ticket> Tickets = new List<Ticket>();
		public readonly string MinVersion;
		readonly int roundSeconds;
		readonly int pauseSeconds;
		readonly Random rnd = new Random();
		int nextGameId = 100001;
		long nextTicketId = 1000001;

		public const int BetLimit = 10000;
		public const int BetCloseSeconds = 3; // bets are refused in the last seconds before the draw
		const int ResultsSent = 10;

		public Game(IEnumerable<User> users, int roundSeconds, int pauseSeconds, string minVersion)
		{
			foreach (User u in users) Users[u.Name] = u;
			this.roundSeconds = roundSeconds;
			this.pauseSeconds = pauseSeconds;
			MinVersion = minVersion;
			DefineRooms();
		}

		static List<string> Numbers(int from, int to, string format)
		{
			List<string> list = new List<string>();
			for (int i = from; i <= to; i++) list.Add(i.ToString(format));
			return list;
		}

		Room AddRoom(string name, IEnumerable<string> seats, List<string> outcomes, string rules)
		{
			Room r = new Room
			{
				Id = Rooms.Count + 2, Name = name, IsGame = true,
				Seats = new HashSet<string>(seats), Outcomes = outcomes,
				Section = s => s.Length, Wins = (s, res) => s == res, Kind = s => "single",
				Rules = rules + " A draw every " + roundSeconds + " seconds; betting closes 5 seconds before it."
			};
			Rooms.Add(r);
			return r;
		}

		void DefineRooms()
		{
			List<string> d1 = Numbers(0, 9, "D1"), d2 = Numbers(0, 99, "D2"), d3 = Numbers(0, 999, "D3");

			// Single, double and triple number: the result is three digits; a single wins on its last
			// digit, a double on its last two, a triple on all three.
			foreach (string name in new[] { "TC1", "TCC" })
			{
				Room tc = AddRoom(name, d1.Concat(d2).Concat(d3), d3, "Single pays 9x, double 90x, triple 900x.");
				tc.Prizes[1] = 9; tc.Prizes[2] = 90; tc.Prizes[3] = 900;
				tc.Wins = (s, res) => res.EndsWith(s, StringComparison.Ordinal);
				tc.Kind = s => s.Length == 1 ? "single" : s.Length == 2 ? "double" : "triple";
			}

			Room stw = AddRoom("STW1", d1, d1, "A number pays 9x.");
			stw.Prizes[1] = 9;

			List<string> jj = Numbers(0, 3, "D2").Concat(Numbers(10, 13, "D2")).Concat(Numbers(20, 23, "D2")).ToList();
			Room joker = AddRoom("JJ1", jj, jj, "A card pays 11x.");
			joker.Prizes[2] = 11;
			joker.GroupBets = true;

			List<string> sc = new List<string>();
			for (int rank = 0; rank < 4; rank++) for (int suit = 0; suit < 4; suit++) sc.Add(rank + "" + suit);
			Room sixteen = AddRoom("SC1", sc, sc, "A card pays 15x.");
			sixteen.Prizes[2] = 15;
			sixteen.GroupBets = true;

			List<string> fc = new List<string>();
			for (int suit = 0; suit < 4; suit++) for (int rank = 0; rank < 13; rank++) fc.Add(suit + "" + rank);
			Room fiftyTwo = AddRoom("FC1", fc, fc, "A card pays 50x.");
			fiftyTwo.Prizes[2] = 50; fiftyTwo.Prizes[3] = 50;
			fiftyTwo.GroupBets = true;

			// Andar bahar: result "XY" wins bahar B<X>, andar A<Y> and double XY.
			List<string> ab = d1.Select(d => "A" + d).Concat(d1.Select(d => "B" + d)).ToList();
			Room andarBahar = AddRoom("AB1", ab.Concat(d2), d2, "Andar and bahar pay 9x, double 90x.");
			andarBahar.Prizes[1] = 9; andarBahar.Prizes[2] = 90;
			andarBahar.Section = s => s[0] == 'A' || s[0] == 'B' ? 1 : 2;
			andarBahar.Wins = (s, res) => s[0] == 'A' ? s[1] == res[1] : s[0] == 'B' ? s[1] == res[0] : s == res;
			andarBahar.Kind = s => s[0] == 'A' ? "andhar" : s[0] == 'B' ? "bahar" : "double";

			List<string> lc = Numbers(1, 12, "D");
			Room lucky12 = AddRoom("LC12_1", lc, lc, "A number pays 11x.");
			lucky12.Prizes[1] = 11; lucky12.Prizes[2] = 11;
			lucky12.GroupBets = true;

			Room horses = AddRoom("HR1", d1, d1, "A horse pays 9x.");
			horses.Prizes[1] = 9;
		}

		public Room FindGameRoom(string name)
		{
			return Rooms.FirstOrDefault(r => r.Name == name);
		}

		public static string Clock(DateTime d) { return d.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture); }
		public static string Stamp(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		public static int CompareVersions(string a, string b)
		{
			string[] x = a.Split('.'), y = b.Split('.');
			for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
			{
				string p = i < x.Length && x[i].Trim().Length > 0 ? x[i].Trim() : "0", q = i < y.Length && y[i].Trim().Length > 0 ? y[i].Trim() : "0";
				int c = long.TryParse(p, out long m) && long.TryParse(q, out long n) ? m.CompareTo(n) : string.CompareOrdinal(p, q);
				if (c != 0) return c;
			}
			return 0;
		}

		IEnumerable<User> Members(Room room)
		{
			return Users.Values.Where(u => u.GameRoom == room && u.Conn != null).ToList();
		}

		// ---- rounds ----

		public void StartRounds()
		{
			lock (Lock)
			{
				foreach (Room room in Rooms) NewRound(room, false);
			}
			Thread t = new Thread(() =>
			{
				while (true)
				{
					Thread.Sleep(100);
					lock (Lock)
					{
						DateTime now = DateTime.Now;
						foreach (Room room in Rooms)
						{
							if (!room.Current.Drawn && now >= room.Current.DrawAt) Draw(room);
							else if (room.Current.Drawn && now >= room.Current.ResetAt) NewRound(room, true);
						}
					}
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		void NewRound(Room room, bool announce)
		{
			DateTime now = DateTime.Now;
			Round r = new Round { GameId = nextGameId++, SpinNo = ++room.SpinNo, DrawAt = now.AddSeconds(roundSeconds) };
			r.ResetAt = r.DrawAt.AddSeconds(pauseSeconds);
			if (rnd.Next(5) == 0) r.Psv = 2;
			room.Current = r;
			if (!announce) return;
			foreach (User u in Members(room))
			{
				SfsObject p = new SfsObject();
				PutRoundInfo(p, room);
				p.PutInt("spin_no", r.SpinNo);
				p.PutInt("sec", roundSeconds);
				p.PutLong("game_id", r.GameId);
				p.PutText("next_spin", Clock(r.DrawAt));
				u.Conn.SendExt("reset", p);
			}
		}

		void Draw(Room room)
		{
			Round r = room.Current;
			r.Lucky = room.Outcomes[rnd.Next(room.Outcomes.Count)];
			r.Drawn = true;
			room.Results.Insert(0, r);

			Dictionary<User, Dictionary<string, long>> won = new Dictionary<User, Dictionary<string, long>>();
			foreach (Ticket t in Tickets.Where(t => t.Round == r && !t.Cancelled))
			{
				foreach (Bet b in t.Bets)
				{
					b.Win = room.Wins(b.Seat, r.Lucky) ? (long)b.Chips * room.Prizes[room.Section(b.Seat)] * r.Psv : 0;
					if (b.Win == 0) continue;
					if (!won.ContainsKey(t.User)) won[t.User] = new Dictionary<string, long>();
					string kind = room.Kind(b.Seat);
					won[t.User][kind] = (won[t.User].TryGetValue(kind, out long w) ? w : 0) + b.Win;
				}
				if (t.User.AutoClaim && t.Win > 0)
				{
					t.Claimed = true;
					t.User.Balance += t.Win;
				}
			}

			foreach (User u in Members(room))
			{
				SfsObject p = new SfsObject();
				p.PutText("tc", r.Lucky);
				p.PutInt("gid", r.GameId);
				p.PutInt("psv", r.Psv);
				p.PutArr("lucky_nos", LuckyNos(room));
				if (won.TryGetValue(u, out Dictionary<string, long> k))
				{
					Func<string, long> of = kind => k.TryGetValue(kind, out long v) ? v : 0;
					p.PutInt("win", (int)k.Values.Sum());
					p.PutInt("single_bet_won", (int)(of("single") + of("andhar") + of("bahar")));
					p.PutInt("double_bet_won", (int)of("double"));
					p.PutInt("triple_bet_won", (int)of("triple"));
					if (room.Name == "AB1")
					{
						p.PutInt("andhar_bet_won", (int)of("andhar"));
						p.PutInt("bahar_bet_won", (int)of("bahar"));
					}
					p.PutInt("balance", (int)u.Balance);
				}
				u.Conn.SendExt("lucky", p);
			}
		}

		SfsArray LuckyNos(Room room)
		{
			SfsArray a = new SfsArray();
			foreach (Round r in room.Results.Take(ResultsSent))
				a.AddObj(new SfsObject().PutText("time", Clock(r.DrawAt)).PutText("lucky_no", r.Lucky).PutInt("bonus", r.Psv));
			return a;
		}

		// Keys that init and reset share.
		void PutRoundInfo(SfsObject p, Room room)
		{
			p.PutText("rules", room.Rules);
			p.PutInt("single_bet_limit", BetLimit);
			p.PutInt("double_bet_limit", BetLimit);
			p.PutInt("triple_bet_limit", BetLimit);
			p.PutBool("power_spin_mode", room.Current.Psv > 1);
			if (room.Current.Psv > 1) p.PutInt("power_spin_value", room.Current.Psv);
			SfsArray prizes = new SfsArray();
			foreach (var kv in room.Prizes) prizes.AddObj(new SfsObject().PutInt("prize", kv.Value).PutInt("section", kv.Key));
			p.PutArr("prize_chips", prizes);
		}

		int SecondsLeft(Round r)
		{
			return r.Drawn ? 0 : Math.Max(0, (int)Math.Ceiling((r.DrawAt - DateTime.Now).TotalSeconds));
		}

		// ---- the game room's commands ----

		public void Handle(User u, string cmd, SfsObject p)
		{
			Room room = u.GameRoom;
			if (room == null) return;
			switch (cmd)
			{
				case "PRINTER_SPAWN_ME": Init(u, room); break;
				case "PRINTER_BET": SaveBet(u, room, p); break;
				case "PRINTER_CLAIM_TICKET": Claim(u, p.GetNum("ticket_id")); break;
				case "PRINTER_CLAIM_TODAY_TICKETS": ClaimAll(u, room, p.GetNum("from_date"), p.GetNum("to_date")); break;
				case "PRINTER_DELETE": Delete(u, p.GetNum("ticket_id")); break;
				case "PRINTER_AUTO_CLAIM":
					u.AutoClaim = p.GetBool("auto_claim");
					u.Conn.SendExt("auto_claim", new SfsObject().PutBool("auto_claim", u.AutoClaim));
					break;
			}
		}

		void Init(User u, Room room)
		{
			Round r = room.Current;
			SfsObject p = new SfsObject();
			p.PutInt("id", u.Id);
			p.PutInt("balance", (int)u.Balance);
			p.PutInt("inPlay", Tickets.Where(t => t.User == u && t.Round == r && !t.Cancelled).Sum(t => t.Played));
			p.PutInt("sec", SecondsLeft(r));
			PutRoundInfo(p, room);
			p.PutText("next_spin", Clock(r.DrawAt));
			p.PutBool("auto_claim", u.AutoClaim);
			p.PutArr("result", LuckyNos(room));
			p.PutInt("spin_no", r.SpinNo);
			p.PutBool("started", !r.Drawn);
			p.PutLong("game_id", r.GameId);
			u.Conn.SendExt("init", p);
		}

		void SaveBet(User u, Room room, SfsObject p)
		{
			Round r = room.Current;
			List<Bet> bets = new List<Bet>();
			bool valid = true;
			SfsArray arr = p.GetArr("bets");
			foreach (SfsVal v in arr != null ? arr.Items : new List<SfsVal>())
			{
				SfsObject o = v.V as SfsObject;
				if (o == null) { valid = false; continue; }
				long chips = o.GetNum("bet");
				SfsArray seats = o.GetArr("seats");
				List<string> names = seats == null ? new List<string> { o.GetStr("seat") }
					: seats.Items.Select(s => (s.V as SfsObject)?.GetStr("seat")).ToList();
				foreach (string seat in names)
				{
					if (seat == null || !room.Seats.Contains(seat) || chips <= 0 || chips > int.MaxValue) { valid = false; continue; }
					Bet same = bets.FirstOrDefault(b => b.Seat == seat);
					if (same != null) same.Chips += (int)chips;
					else bets.Add(new Bet { Group = o.GetStr("group_id") ?? seat, Seat = seat, Chips = (int)chips });
				}
			}
			long total = bets.Sum(b => (long)b.Chips);
			bool open = !r.Drawn && (r.DrawAt - DateTime.Now).TotalSeconds > BetCloseSeconds;

			SfsObject res = new SfsObject();
			if (!valid || bets.Count == 0 || !open || total > u.Balance)
			{
				res.PutLong("balance", u.Balance);
				res.PutLong("ticket_id", 0);
				res.PutText("next_spin", Clock(r.DrawAt));
				u.Conn.SendExt("bet_saved", res);
				return;
			}

			Ticket t = new Ticket { Id = nextTicketId++, User = u, Room = room, Round = r, Time = DateTime.Now, Bets = bets };
			Tickets.Add(t);
			u.Balance -= total;

			SfsArray seatsOut = new SfsArray();
			foreach (Bet b in bets) seatsOut.AddObj(new SfsObject().PutText("seat", b.Seat).PutFloat("chips", b.Chips));
			SfsObject data = new SfsObject()
				.PutInt("game_id", r.GameId)
				.PutLong("ticket_id", t.Id)
				.PutText("next_spin", Clock(r.DrawAt))
				.PutText("ticket_time", Stamp(t.Time))
				.PutArr("seats", seatsOut);
			res.PutObj("bet_data", data);
			res.PutLong("balance", u.Balance);
			res.PutLong("ticket_id", t.Id);
			res.PutText("next_spin", Clock(r.DrawAt));
			u.Conn.SendExt("bet_saved", res);
		}

		void Claim(User u, long ticketId)
		{
			Ticket t = Tickets.FirstOrDefault(x => x.Id == ticketId);
			bool ok = t != null && t.User == u && t.Room == u.GameRoom && t.Unclaimed;
			if (ok)
			{
				t.Claimed = true;
				u.Balance += t.Win;
			}
			u.Conn.SendExt("claim_ticket", new SfsObject().PutLong("ticket_id", ok ? t.Id : 0).PutLong("balance", u.Balance));
		}

		void ClaimAll(User u, Room room, long fromMs, long toMs)
		{
			DateTime from = Day(fromMs), to = Day(toMs).AddDays(1);
			foreach (Ticket t in Tickets.Where(x => x.User == u && x.Room == room && x.Unclaimed && x.Time >= from && x.Time < to))
			{
				t.Claimed = true;
				u.Balance += t.Win;
			}
			u.Conn.SendExt("claim_today_tickets", new SfsObject().PutLong("balance", u.Balance));
		}

		void Delete(User u, long ticketId)
		{
			Ticket t = Tickets.FirstOrDefault(x => x.Id == ticketId);
			bool ok = t != null && t.User == u && !t.Cancelled && t.Round == t.Room.Current && !t.Round.Drawn;
			if (ok)
			{
				t.Cancelled = true;
				u.Balance += t.Played;
			}
			u.Conn.SendExt("delete", new SfsObject().PutLong("ticket_id", ok ? t.Id : 0).PutLong("balance", u.Balance));
		}

		// The client sends a day as the milliseconds from 1970-01-01 to that day's local midnight,
		// the local wall clock counted as if it were UTC.
		public static DateTime Day(long ms)
		{
			return new DateTime(1970, 1, 1).AddMilliseconds(ms).Date;
		}
	}
}
