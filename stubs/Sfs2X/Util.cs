// Stand-in for the SmartFoxServer 2X client API: connection settings and login error texts.
using System.Collections.Generic;

namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host;
		public int Port;
		public string Zone;
		public bool Debug;
		public bool UseBlueBox;
	}

	public static class SFSErrorCodes
	{
		static readonly Dictionary<int, string> messages = new Dictionary<int, string>();

		public static void SetErrorMessage(int code, string message)
		{
			lock (messages) messages[code] = message;
		}

		internal static string GetErrorMessage(int code)
		{
			lock (messages) return messages.TryGetValue(code, out var m) ? m : "Error code " + code;
		}
	}
}
