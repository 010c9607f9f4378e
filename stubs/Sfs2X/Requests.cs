// Stand-in for the SmartFoxServer 2X client API: requests, each written as one wire message, a JSON object {"t": type, ...fields}.
using LitJson;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public abstract class BaseRequest
	{
		readonly string type;

		protected BaseRequest(string type) { this.type = type; }

		// Writes {"t": type, ...fields}.
		internal string ToJson()
		{
			var w = new JsonWriter();
			w.WriteObjectStart();
			w.WritePropertyName("t");
			w.Write(type);
			WriteFields(w);
			w.WriteObjectEnd();
			return w.ToString();
		}

		internal virtual void WriteFields(JsonWriter w) { }

		internal static void WriteParams(JsonWriter w, ISFSObject p)
		{
			w.WritePropertyName("params");
			SFSObject.Write(w, p ?? new SFSObject());
		}
	}

	public class LoginRequest : BaseRequest
	{
		readonly string user, pass, zone;
		readonly ISFSObject parameters;

		/// <summary>
		/// A null zoneName is written out as null here, whereas the SmartFoxServer 2X client uses
		/// the zone from the connection settings when none is given.
		/// </summary>
		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base("login")
		{
			user = userName;
			pass = password;
			zone = zoneName;
			this.parameters = parameters;
		}

		internal override void WriteFields(JsonWriter w)
		{
			w.WritePropertyName("user"); w.Write(user);
			w.WritePropertyName("pass"); w.Write(pass);
			w.WritePropertyName("zone"); w.Write(zone);
			WriteParams(w, parameters);
		}
	}

	public class LogoutRequest : BaseRequest
	{
		public LogoutRequest() : base("logout") { }
	}

	public class LeaveRoomRequest : BaseRequest
	{
		readonly Room room;

		public LeaveRoomRequest(Room room) : base("leave") { this.room = room; }

		internal override void WriteFields(JsonWriter w)
		{
			w.WritePropertyName("room"); w.Write(room != null ? room.Id : -1);
		}
	}

	public class ExtensionRequest : BaseRequest
	{
		readonly string cmd;
		readonly ISFSObject parameters;
		readonly Room room;

		// useUDP: no UDP channel here, every request goes over the TCP connection.
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP) : base("ext")
		{
			cmd = extCmd;
			this.parameters = parameters;
			this.room = room;
		}

		internal override void WriteFields(JsonWriter w)
		{
			w.WritePropertyName("cmd"); w.Write(cmd);
			w.WritePropertyName("room"); w.Write(room != null ? room.Id : -1);
			WriteParams(w, parameters);
		}
	}
}
