// Stand-in for Unity's UnityEngine.Debug: Log/LogWarning to standard output, LogError/LogException to standard error, one line per call; nothing is drawn.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static Logger unityLogger { get; } = new Logger();
		public static Logger logger => unityLogger;

		public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { if (unityLogger.logEnabled) Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
		public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}
}
