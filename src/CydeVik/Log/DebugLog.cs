using UnityEngine;

namespace CydeVik.Log
{
	public static class DebugLog
	{
		public static void Log(string message) {
			Debug.Log(message);
		}

		// Each "{}" in the message is replaced in turn by the next argument.
		public static void Log(string message, params string[] args) {
			int at = 0;
			foreach (string arg in args) {
				int index = message.IndexOf("{}", at);
				if (index < 0) {
					break;
				}
				message = message.Substring(0, index) + arg + message.Substring(index + 2);
				at = index + (arg == null ? 0 : arg.Length);
			}
			Debug.Log(message);
		}
	}
}
