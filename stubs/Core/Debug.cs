// Stand-in for UnityEngine's Debug: logs to the console and to Application.RegisterLogCallback's handler
// (the Unity engine is not available here).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool LogToConsole = true;	// host side: false keeps the console quiet
		public static bool isDebugBuild = false;	// the game is a release build; the host may set it

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }

		public static void LogException(Exception e)
		{
			Emit(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(LogType type, object message)
		{
			Emit(type, message == null ? "Null" : message.ToString(), new System.Diagnostics.StackTrace(2, true).ToString());
		}

		static void Emit(LogType type, string condition, string stackTrace)
		{
			if (LogToConsole)
			{
				if (type == LogType.Log) Console.WriteLine(condition);
				else Console.Error.WriteLine(type + ": " + condition);
			}
			Application.LogCallback handler = Application.logHandler;
			if (handler != null)
			{
				Application.logHandler = null;	// a handler that logs does not call itself
				try { handler(condition, stackTrace, type); }
				finally { if (Application.logHandler == null) Application.logHandler = handler; }
			}
		}
	}
}
