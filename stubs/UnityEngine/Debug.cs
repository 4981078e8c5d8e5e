// Unity engine stand-in: Debug (one line per message on standard output; a release build).
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here; Unity returns true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here; Unity uses it to highlight that object in the editor
		/// console.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void LogException(Exception exception)
		{
			string at = "";
			if (exception.StackTrace != null)
			{
				string first = exception.StackTrace.Split('\n')[0].Trim();
				if (first.StartsWith("at "))
					first = first.Substring(3);
				at = " (at " + first + ")";
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + at);
		}
	}
}
