// Stand-in for the engine's Transform (UnityEngine): hierarchy, local and world position/rotation/scale, path lookup.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		void SetParent(Transform newParent) {
			if (newParent == parentTransform) return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = ReferenceEquals(newParent, null) || newParent.isDestroyed ? null : newParent;
			if (parentTransform != null) parentTransform.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			Lifecycle.ActivityChanged(gameObject, wasActive);
		}
		/// <summary>Re-parents without keeping the world values or calling anything (for cloning).</summary>
		internal void SetParentRaw(Transform newParent) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position {
			get { return parentTransform != null ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return parentTransform != null ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale {
			get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform != null ? parentTransform.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = parentTransform != null ? parentTransform.InverseTransformPoint(p) : p;
			Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		/// <summary>Moves by the translation, turned by the rotation (relative to Self).</summary>
		public void Translate(Vector3 translation, Space relativeTo) {
			// relativeTo is ignored here, so the move is always turned by the rotation as with
			// Space.Self, unlike Unity, which moves along the world axes for Space.World.
			position += rotation * translation;
		}

		/// <summary>The descendant at a path of child names such as "left/btn_left", or null.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
