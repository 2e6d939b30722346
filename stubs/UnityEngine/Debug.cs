// Stand-in for the engine's Debug (UnityEngine): logs print to standard output; drawing does nothing.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
