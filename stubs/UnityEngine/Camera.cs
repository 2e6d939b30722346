// Stand-in for the engine's Camera (UnityEngine): an orthographic camera mapping pixels (origin bottom-left) to world units.
namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>Half the visible height in world units.</summary>
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera on an active object (the scenes hold one).</summary>
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled) return c;
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((p.x - c.x) / u + Screen.width / 2f, (p.y - c.y) / u + Screen.height / 2f, p.z - c.z);
		}
	}
}
