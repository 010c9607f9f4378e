// Stand-in for the game server: reads the command line and the users file, then runs the SmartFox
// side, the rounds of every room and the admin HTTP API, all on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LitJson;

namespace GameServer
{
	static class Program
	{
		const string Usage = "GameServer.exe [--port 9945] [--http 9946] [--round 30] [--pause 15] [--users users.json] [--min-version 0]";

		static int Main(string[] args)
		{
			int port = 9945, http = 9946, round = 30, pause = 15;
			string users = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");
			string minVersion = "0";
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				bool ok = value != null;
				switch (args[i])
				{
					case "--port": ok = ok && int.TryParse(value, out port); break;
					case "--http": ok = ok && int.TryParse(value, out http); break;
					case "--round": ok = ok && int.TryParse(value, out round) && round > 5; break;
					case "--pause": ok = ok && int.TryParse(value, out pause) && pause >= 0; break;
					case "--users": users = value; break;
					case "--min-version": minVersion = value; break;
					default: ok = false; break;
				}
				if (!ok)
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
				i++;
			}

			Game game = new Game(LoadUsers(users), round, pause, minVersion);
			new SfsServer(game, port).Start();
			new AdminHttp(game, http).Start();
			game.StartRounds();
			Console.WriteLine("GameServer listening on 127.0.0.1:" + port + " (SmartFox) and 127.0.0.1:" + http + " (HTTP); round " + round + " s, pause " + pause + " s, users " + users + ", min version " + minVersion);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		// users.json: [{"name": "demo", "password": "demo", "balance": 10000}, ...]
		static List<User> LoadUsers(string path)
		{
			List<User> list = new List<User>();
			JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
			for (int i = 0; i < data.Count; i++)
			{
				JsonData b = data[i]["balance"];
				long balance = b.IsInt ? (int)b : b.IsLong ? (long)b : (long)(double)b;
				list.Add(new User { Id = i + 1, Name = (string)data[i]["name"], Password = (string)data[i]["password"], Balance = balance });
			}
			return list;
		}
	}
}
