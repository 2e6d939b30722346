// Stand-in for the engine's Object (UnityEngine): names, ids, null-when-destroyed, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		static int lastId;
		int instanceId = ++lastId;
		string objectName = "";
		internal bool isDestroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.isDestroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an && bn) return true;
			if (bn) return !Alive(a);
			if (an) return !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object other) {
			if (other == null) return !Alive(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

		/// <summary>A copy of a plain asset (material, texture, clip); game objects and components go through Cloner.</summary>
		internal virtual Object CloneAsset() {
			Object o = (Object)MemberwiseClone();
			o.instanceId = ++lastId;
			return o;
		}

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, position, rotation);
		}

		/// <summary>Destroys at the end of the frame (OnDisable, then OnDestroy, children too).</summary>
		public static void Destroy(Object obj) { EngineHost.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

		/// <summary>Keeps the object's whole root hierarchy through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
				go = ((Component)target).gameObject;
			if (!ReferenceEquals(go, null))
				go.dontDestroyOnLoad = true;
		}

		/// <summary>Components (or game objects) of the type on objects active in the hierarchy, in scene order.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.AllGameObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
				foreach (Component c in go.components)
					if (!c.isDestroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}
		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
