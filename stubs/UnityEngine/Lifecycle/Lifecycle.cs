// Stand-in for the engine's message dispatch (UnityEngine): life-cycle methods found by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Lifecycle {
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most derived method of that name (any access) taking that many arguments.</summary>
		internal static MethodInfo Find(Type type, string message, int arguments = 0) {
			MethodInfo found;
			if (cache.TryGetValue((type, message, arguments), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == arguments)
						found = m;
			cache[(type, message, arguments)] = found;
			return found;
		}

		internal static bool Has(Component c, string message) { return Find(c.GetType(), message) != null; }

		/// <summary>
		/// Calls the message on the component with the arguments; a returned IEnumerator runs as a
		/// coroutine, and an exception is logged and the frame goes on.
		/// </summary>
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = Find(c.GetType(), message, args.Length);
			if (m == null) return;
			try {
				object result = m.Invoke(c, args.Length == 0 ? null : args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
		}

		static bool Enabled(Component c) { Behaviour b = c as Behaviour; return b == null || b.enabled; }

		/// <summary>Awake (once), then OnEnable when enabled on an active object.</summary>
		internal static void Awaken(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!c.isDestroyed && !c.enabledState && Enabled(c) && c.owner.activeInHierarchy) {
				c.enabledState = true;
				Send(c, "OnEnable");
			}
		}

		internal static void Disable(Component c) {
			if (c.enabledState) {
				c.enabledState = false;
				Send(c, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			if (b.owner == null || b.isDestroyed || !b.awoken || !b.owner.activeInHierarchy) return;
			if (b.enabled) Awaken(b);
			else Disable(b);
		}

		/// <summary>After an activation change of go (was: active in hierarchy before), tells the hierarchy.</summary>
		internal static void ActivityChanged(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (now == was) return;
			if (now) { if (!EngineHost.Building) Activate(go); }
			else Deactivate(go);
		}

		internal static void Activate(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (!c.isDestroyed && go.activeInHierarchy) Awaken(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Activate(child.gameObject);
		}

		/// <summary>OnDisable down the hierarchy; the engine stops coroutines of deactivated objects.</summary>
		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Disable(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Deactivate(child.gameObject);
		}
	}
}
