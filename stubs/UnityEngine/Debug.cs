// Stand-in for the Unity engine API: Debug and the logger, writing to the console.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogHandler
	{
		void LogFormat(LogType logType, Object context, string format, params object[] args);
		void LogException(Exception exception, Object context);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		/// <summary>
		/// This stub stores the handler but never calls it, because Write prints straight to the
		/// console. Unity's logger passes messages through this handler.
		/// </summary>
		public ILogHandler logHandler { get; set; }

		public bool IsLogTypeAllowed(LogType logType)
		{
			if (!logEnabled) return false;
			return logType == LogType.Exception || logType <= filterLogType;
		}
		public void Log(LogType logType, object message) { Write(logType, message == null ? "Null" : message.ToString()); }
		public void Log(object message) { Log(LogType.Log, message); }
		public void Log(string tag, object message) { Log(LogType.Log, tag + ": " + message); }
		public void LogWarning(string tag, object message) { Log(LogType.Warning, tag + ": " + message); }
		public void LogError(string tag, object message) { Log(LogType.Error, tag + ": " + message); }
		public void LogFormat(LogType logType, string format, params object[] args) { Write(logType, string.Format(format, args)); }
		public void LogFormat(LogType logType, Object context, string format, params object[] args) { Write(logType, string.Format(format, args)); }
		public void LogException(Exception exception) { LogException(exception, null); }
		public void LogException(Exception exception, Object context)
		{
			if (IsLogTypeAllowed(LogType.Exception)) Write(LogType.Exception, exception.ToString());
		}

		internal void Write(LogType type, string text)
		{
			if (!IsLogTypeAllowed(type)) return;
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + text);
			Application.RaiseLog(text, type == LogType.Exception ? text : Environment.StackTrace, type);
		}
	}

	public static class Debug
	{
		static readonly Logger s_Logger = new Logger();
		public static ILogger unityLogger { get { return s_Logger; } }
		[Obsolete("use unityLogger")]
		public static ILogger logger { get { return s_Logger; } }
		/// <summary>
		/// This stub fixes the value to true, while Unity gives false in a release player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		public static void Log(object message) { s_Logger.Log(LogType.Log, message); }
		/// <summary>
		/// This stub drops the context object, while Unity links the message to that object in the
		/// Editor console.
		/// </summary>
		public static void Log(object message, Object context) { s_Logger.Log(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Log, format, args); }
		public static void LogFormat(Object context, string format, params object[] args) { s_Logger.LogFormat(LogType.Log, format, args); }
		public static void LogWarning(object message) { s_Logger.Log(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { s_Logger.Log(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Warning, format, args); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { s_Logger.LogFormat(LogType.Warning, format, args); }
		public static void LogError(object message) { s_Logger.Log(LogType.Error, message); }
		public static void LogError(object message, Object context) { s_Logger.Log(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Error, format, args); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { s_Logger.LogFormat(LogType.Error, format, args); }
		public static void LogException(Exception exception) { s_Logger.LogException(exception); }
		public static void LogException(Exception exception, Object context) { s_Logger.LogException(exception, context); }
		public static void LogAssertion(object message) { s_Logger.Log(LogType.Assert, message); }
		public static void Assert(bool condition) { if (!condition) s_Logger.Log(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) s_Logger.Log(LogType.Assert, message); }
		public static void Assert(bool condition, string message) { if (!condition) s_Logger.Log(LogType.Assert, message); }
		/// <summary>
		/// All the DrawLine and DrawRay overloads do nothing in this stub, while Unity draws the
		/// line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		/// <summary>
		/// This stub does nothing here, while Unity pauses the Editor.
		/// </summary>
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}

	public interface ILogger : ILogHandler
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		ILogHandler logHandler { get; set; }
		bool IsLogTypeAllowed(LogType logType);
		void Log(LogType logType, object message);
		void Log(object message);
		void Log(string tag, object message);
		void LogWarning(string tag, object message);
		void LogError(string tag, object message);
		void LogFormat(LogType logType, string format, params object[] args);
		void LogException(Exception exception);
	}
}
