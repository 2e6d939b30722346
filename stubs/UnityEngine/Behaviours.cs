// Stand-in for the engine's Component, Behaviour and MonoBehaviour (UnityEngine): component access, enabled, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;
		internal bool awoken, enabledState, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		// The engine's shortcut properties of its era.
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component {
		bool enabledFlag = true;

		/// <summary>Toggling on an active object calls OnEnable or OnDisable.</summary>
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				Lifecycle.EnabledChanged(this);
			}
		}
		internal void SetEnabledRaw(bool value) { enabledFlag = value; }
	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Runs the routine to its first yield now; the engine goes on with it each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) return null;
			if (isDestroyed || !owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			EngineHost.Register(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
		}
	}
}
