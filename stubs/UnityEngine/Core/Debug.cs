// Stand-in for UnityEngine.Debug (plain .NET replacement): writes to standard output; hosts may listen through Debug.logged.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Raised for every line logged (the stand-in's own hook, for the host and tests).</summary>
		public static event Action<string> logged;

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.WriteLine(line);
			if (logged != null) logged(line);
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context is ignored; Unity ties the message to that object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		/// <summary>
		/// These and Break do nothing here; Unity draws in the Scene view and pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
		public static bool isDebugBuild { get { return true; } }
	}
}
