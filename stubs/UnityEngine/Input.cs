// Stand-in for the engine's Input (UnityEngine): keys pressed by the host; no device touches (tk2dUIManager gets them from the host).
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Ended = 3 }

	/// <summary>A device touch; the console has none (only tk2dUITouch's constructor names it).</summary>
	public struct Touch {
		public int fingerId { get { return 0; } }
		public Vector2 position { get { return Vector2.zero; } }
		public Vector2 deltaPosition { get { return Vector2.zero; } }
		public float deltaTime { get { return 0f; } }
		public TouchPhase phase { get { return TouchPhase.Began; } }
	}

	/// <summary>The keys the game reads, valued as in the engine.</summary>
	public enum KeyCode { Escape = 27, RightArrow = 275, LeftArrow = 276 }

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
