// Stand-in for the engine's physics queries (UnityEngine): colliders and Physics.Raycast against axis-aligned boxes.
using System;

namespace UnityEngine {
	public class Collider : Component {
	}

	/// <summary>A box around the transform's position: size in local units, scaled by the lossy scale.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 size2 = Vector3.Scale(size, s);
				size2 = new Vector3(Math.Abs(size2.x), Math.Abs(size2.y), Math.Abs(size2.z));
				return new Bounds(transform.position, size2);
			}
		}
	}

	public struct RaycastHit {
		public float distance { get; internal set; }
	}

	public static class Physics {
		/// <summary>The nearest box on an active object of the layer mask within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				float d;
				if (Hit(ray, box.bounds, out d) && d <= maxDistance && (!any || d < hitInfo.distance)) {
					any = true;
					hitInfo = new RaycastHit { distance = d };
				}
			}
			return any;
		}

		/// <summary>Slab test; a ray starting inside the box hits it at distance 0.</summary>
		static bool Hit(Ray ray, Bounds b, out float distance) {
			distance = 0;
			if (b.Contains(ray.origin)) return true;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], dir = ray.direction[i];
				if (Math.Abs(dir) < 1e-8f) {
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o) / dir, t2 = (max[i] - o) / dir;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far || far < 0) return false;
			}
			distance = near;
			return near >= 0;
		}
	}
}
