// Stand-in for the SmartFoxServer 2X client API: events and their listener type.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		/// <summary>
		/// Type is internal in this stub, while the SmartFox 2X client makes BaseEvent.Type public.
		/// </summary>
		internal string Type { get; }
		public Dictionary<string, object> Params { get; }

		internal BaseEvent(string type, Dictionary<string, object> args)
		{
			Type = type;
			Params = args;
		}
	}

	public static class SFSEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string ROOM_JOIN = "roomJoin";
		public const string ROOM_JOIN_ERROR = "roomJoinError";
		public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string USER_EXIT_ROOM = "userExitRoom";
		public const string PING_PONG = "pingPong";
	}
}
