// Stand-in for the engine's Time (UnityEngine): each frame is a fixed step of 1/60 s; timeScale scales deltaTime.
namespace UnityEngine {
	public static class Time {
		/// <summary>The real time a frame stands for.</summary>
		public const float Step = 1f / 60f;
		internal static double timeD, realD;
		static int frames;
		static float scale = 1f;

		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
		public static float deltaTime { get { return Step * scale; } }
		public static float maximumDeltaTime = 1f / 3f;
		public static float realtimeSinceStartup { get { return (float)realD; } }
		public static int frameCount { get { return frames; } }

		internal static void BeginFrame() {
			frames++;
			timeD += deltaTime;
			realD += Step;
		}

		internal static void Reset() {
			timeD = realD = 0;
			frames = 0;
			scale = 1f;
			maximumDeltaTime = 1f / 3f;
		}
	}
}
