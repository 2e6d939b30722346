// Stand-in for the engine's player loop (UnityEngine): the host runs frames, loads scenes and feeds keys and pauses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>The console host's handle on the engine: scenes, frames, keys, pause, quit and reset.</summary>
	public static class EngineHost {
		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroys = new List<Object>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;

		/// <summary>True while a scene builder runs: Awake/OnEnable wait until the whole scene is there.</summary>
		internal static bool Building;
		internal static int loadedLevel = -1;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Registers the builder of a scene, which creates its objects as the scene file would hold them.</summary>
		public static void RegisterScene(int index, string name, Action build) {
			scenes[index] = build;
		}

		internal static void Register(GameObject go) { gameObjects.Add(go); }
		internal static void Register(Component c) { components.Add(c); }
		internal static void Register(Coroutine co) { coroutines.Add(co); }

		/// <summary>Live game objects in creation order (prefabs are not in the scene).</summary>
		public static IEnumerable<GameObject> AllGameObjects() {
			return gameObjects.Where(g => !g.isDestroyed && !g.transform.root.gameObject.isPrefab).ToList();
		}

		/// <summary>
		/// Turns a built object into a prefab: taken out of its parent and out of the scene (never awake,
		/// updated or found), it serves only as the original of Instantiate. It goes with the scene.
		/// </summary>
		public static void MakePrefab(GameObject go) {
			bool was = go.activeInHierarchy;
			go.transform.SetParentRaw(null);
			go.isPrefab = true;
			Lifecycle.ActivityChanged(go, was);
		}

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>Sends OnApplicationPause(paused) to every awake component on an active object.</summary>
		public static void Pause(bool paused) {
			foreach (Component c in components.ToArray())
				if (!c.isDestroyed && c.awoken && c.owner.activeInHierarchy)
					Lifecycle.Send(c, "OnApplicationPause", paused);
		}

		/// <summary>
		/// One frame: pending scene load, Start, FixedUpdate, Update, coroutines, LateUpdate,
		/// destroys of the frame, then a scene load asked for during the frame.
		/// </summary>
		public static void Frame() {
			Time.BeginFrame();
			Input.BeginFrame();
			LoadIfReady();
			foreach (Component c in components.ToArray())
				if (!c.isDestroyed && c.enabledState && !c.started) CallStart(c);
			if (Time.timeScale > 0) Run("FixedUpdate");
			Run("Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.finished) continue;
				if (co.owner.isDestroyed) co.Stop();
				else if (co.Ready) co.Step();
			}
			Run("LateUpdate");
			DestroyDue();
			LoadIfReady();
			gameObjects.RemoveAll(g => g.isDestroyed);
			components.RemoveAll(c => c.isDestroyed);
			coroutines.RemoveAll(co => co.finished);
		}

		static void CallStart(Component c) {
			c.started = true;
			Lifecycle.Send(c, "Start");
		}

		static void Run(string message) {
			foreach (Component c in components.ToArray()) {
				if (c.isDestroyed || !c.enabledState || !Lifecycle.Has(c, message)) continue;
				if (!c.started) {
					CallStart(c);
					if (c.isDestroyed || !c.enabledState) continue;
				}
				Lifecycle.Send(c, message);
			}
		}

		internal static void RequestLoad(int index, AsyncOperation operation) {
			pendingLevel = index;
			pendingOperation = operation;
		}

		static void LoadIfReady() {
			if (pendingLevel < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return;
			int index = pendingLevel;
			AsyncOperation operation = pendingOperation;
			pendingLevel = -1;
			pendingOperation = null;
			Action build;
			if (!scenes.TryGetValue(index, out build)) {
				Debug.LogError("Level " + index + " couldn't be loaded because it is not registered");
				if (operation != null) operation.done = true;
				return;
			}
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.isDestroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad)
					DestroyNow(go);
			loadedLevel = index;
			Building = true;
			try {
				build();
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				Building = false;
			}
			foreach (Component c in components.ToArray())
				if (!c.isDestroyed && !c.awoken && c.owner.activeInHierarchy)
					Lifecycle.Awaken(c);
			if (operation != null) operation.done = true;
		}

		internal static void DestroyLater(Object obj) {
			if (!ReferenceEquals(obj, null) && !obj.isDestroyed) destroys.Add(obj);
		}

		static void DestroyDue() {
			Object[] due = destroys.ToArray();
			destroys.Clear();
			foreach (Object obj in due) DestroyNow(obj);
		}

		/// <summary>OnDisable, then OnDestroy (for components that were awake), children too; then the object is null.</summary>
		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj.isDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy) Lifecycle.Deactivate(go);
				Finish(go);
				go.transform.SetParentRaw(null);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
			} else if (obj is Component) {
				Component c = (Component)obj;
				Lifecycle.Disable(c);
				FinishComponent(c);
				c.owner.components.Remove(c);
			} else {
				obj.isDestroyed = true;
			}
		}

		static void Finish(GameObject go) {
			foreach (Component c in go.components.ToArray()) FinishComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) Finish(child.gameObject);
			go.isDestroyed = true;
		}

		static void FinishComponent(Component c) {
			if (c.isDestroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) mb.StopAllCoroutines();
			if (c.awoken) Lifecycle.Send(c, "OnDestroy");
			c.isDestroyed = true;
		}

		/// <summary>
		/// Destroys every object (also those kept through scene loads) and resets time, input, the
		/// PlayerPrefs cache, pending loads and the quit flag, so a test can start over. The scene
		/// registry stays unless clearScenes.
		/// </summary>
		public static void Reset(bool clearScenes = false) {
			// OnDestroy may create objects (a singleton asked for again): those go too.
			for (int round = 0; round < 5 && gameObjects.Any(g => !g.isDestroyed); round++)
				foreach (GameObject go in gameObjects.ToArray())
					if (!go.isDestroyed && go.transform.parentTransform == null) DestroyNow(go);
			gameObjects.Clear();
			components.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = -1;
			pendingOperation = null;
			loadedLevel = -1;
			Building = false;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.ResetCache();
			if (clearScenes) scenes.Clear();
		}
	}
}
