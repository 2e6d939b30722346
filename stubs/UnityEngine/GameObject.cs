// Stand-in for the engine's GameObject (UnityEngine): components, activation and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool dontDestroyOnLoad, isPrefab;
		Transform _transform;
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool active) {
			this.name = name;
			activeSelfFlag = active;
			_transform = new Transform();
			Attach(_transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				Transform t = _transform;
				for (; t.parentTransform != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag) return false;
				return t.gameObject.activeSelfFlag && !t.gameObject.isPrefab && !isDestroyed;
			}
		}

		/// <summary>Activation changes run Awake/OnEnable or OnDisable down the hierarchy.</summary>
		public void SetActive(bool value) {
			if (value == activeSelfFlag || isDestroyed) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Lifecycle.ActivityChanged(this, was);
		}

		/// <summary>Adds a component without any life-cycle call.</summary>
		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
			EngineHost.Register(c);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			// While a scene builder runs, Awake is left for the scene load's pass over all
			// components, whereas Unity calls Awake inside AddComponent whenever the object is
			// active.
			if (activeInHierarchy && !EngineHost.Building)
				Lifecycle.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) {
			var list = new List<Component>();
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		/// <summary>First component of the type on this object or a child, depth first, on active objects only.</summary>
		public Component GetComponentInChildren(Type type) {
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in _transform.children.ToArray()) {
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
	}
}
