// Stand-in for the SmartFoxServer 2X client API: rooms, users, user variables.
using System.Collections.Generic;
using LitJson;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public class Room
	{
		public int Id { get; }
		public string Name { get; }
		public bool IsGame { get; }

		internal Room(JsonData d)
		{
			Id = (int)d["id"];
			Name = (string)d["name"];
			IsGame = (bool)d["isGame"];
		}
	}

	public class User
	{
		public int Id { get; }
		public string Name { get; internal set; }
		public bool IsItMe { get; internal set; }

		internal User(int id, string name)
		{
			Id = id;
			Name = name;
		}
	}

	public class SFSUser : User
	{
		readonly List<UserVariable> variables = new List<UserVariable>();

		internal SFSUser(int id, string name) : base(id, name) { }

		public List<UserVariable> GetVariables()
		{
			lock (variables) return new List<UserVariable>(variables);
		}

		// A variable of the same name is replaced, a new one added.
		internal void SetVariable(UserVariable v)
		{
			lock (variables)
			{
				variables.RemoveAll(x => x.Name == v.Name);
				variables.Add(v);
			}
		}
	}

	// The users seen on this connection, by id.
	public class UserManager
	{
		readonly Dictionary<int, SFSUser> users = new Dictionary<int, SFSUser>();

		public User GetUserById(int id)
		{
			lock (users) return users.TryGetValue(id, out var u) ? u : null;
		}

		// The known user of {"id","name"}, added when first seen.
		internal SFSUser Get(JsonData d)
		{
			int id = (int)d["id"];
			lock (users)
			{
				if (!users.TryGetValue(id, out var u)) users[id] = u = new SFSUser(id, (string)d["name"]);
				else u.Name = (string)d["name"];
				return u;
			}
		}

		internal void Clear()
		{
			lock (users) users.Clear();
		}
	}
}

namespace Sfs2X.Entities.Variables
{
	public class UserVariable
	{
		readonly string value;

		public string Name { get; }

		internal UserVariable(string name, string value)
		{
			Name = name;
			this.value = value;
		}

		public string GetStringValue() { return value; }
	}
}
