// Stand-in for the engine's Input (UnityEngine): keys pressed by the host; no device touches (tk2dUIManager gets them from the host).
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>A device touch; the console has none (only tk2dUITouch's constructor names it).</summary>
	public struct Touch {
		public int fingerId { get { return 0; } }
		public Vector2 position { get { return Vector2.zero; } }
		public Vector2 deltaPosition { get { return Vector2.zero; } }
		public float deltaTime { get { return 0f; } }
		public TouchPhase phase { get { return TouchPhase.Began; } }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input {
		static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) { queued.Add(key); }

		/// <summary>Keys pressed since the last frame are down (and held) for this frame only.</summary>
		internal static void BeginFrame() {
			down.Clear();
			down.UnionWith(queued);
			queued.Clear();
		}

		internal static void Reset() { queued.Clear(); down.Clear(); }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}
}
