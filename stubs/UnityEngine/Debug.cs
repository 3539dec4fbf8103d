// Stand-in for the Unity engine's Debug: messages go to Host.Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context object is ignored in this stub, while Unity uses it to point at that object
		/// in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Write("Warning: " + message); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
		public static void LogException(Exception exception) { Host.Write("Exception: " + exception); }
	}
}
