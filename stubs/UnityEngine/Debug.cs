// Stand-in for Unity's UnityEngine.Debug: one console line per call, prefixed with the level
// (Log to stdout; warnings, errors and exceptions to stderr).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Stand-in only: false quiets every Debug call.</summary>
		public static bool Enabled = true;

		static void Write(bool err, string level, object message)
		{
			if (!Enabled) return;
			string line = "[" + level + "] " + (message?.ToString() ?? "Null").Replace("\r\n", " | ").Replace('\n', '|').Replace("\r", "");
			if (err) Console.Error.WriteLine(line); else Console.Out.WriteLine(line);
		}

		public static void Log(object message) => Write(false, "Log", message);
		public static void LogFormat(string format, params object[] args) => Write(false, "Log", string.Format(format, args));
		public static void LogWarning(object message) => Write(true, "Warning", message);
		public static void LogError(object message) => Write(true, "Error", message);
		public static void LogException(Exception exception) => Write(true, "Exception", exception);
	}
}
