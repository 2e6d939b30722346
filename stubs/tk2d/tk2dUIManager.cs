// Replacement for tk2d's tk2dUIManager: turns the host's touches into tk2dUIItem events each frame.
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour {
	static tk2dUIManager instance;

	/// <summary>The live manager; a new "tk2dUIManager" object that survives scene loads when none.</summary>
	public static tk2dUIManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(tk2dUIManager)) as tk2dUIManager;
				if (instance == null) {
					GameObject go = new GameObject("tk2dUIManager");
					instance = go.AddComponent<tk2dUIManager>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}

	/// <summary>The live manager, or null; never creates one.</summary>
	public static tk2dUIManager Instance__NoCreate { get { return instance; } }

	/// <summary>When false every touch is dropped and held items are let go.</summary>
	public bool InputEnabled = true;
	public bool UseMultiTouch;
	public bool areHoverEventsTracked = true;

	/// <summary>Raised once a frame while a touch is held.</summary>
	public event System.Action OnInputUpdate;
	/// <summary>Raised when any item is pressed (after the item is marked pressed).</summary>
	public event System.Action OnAnyPress;

	struct HostEvent { public tk2dUIItem item; public TouchPhase phase; public Vector2 position; }
	readonly List<HostEvent> queue = new List<HostEvent>();
	readonly List<tk2dUIItem> held = new List<tk2dUIItem>();

	void Awake () {
		if (instance == null)
			instance = this;
		tk2dUITime.Init();
	}

	void OnDestroy () {
		if (instance == this)
			instance = null;
	}

	/// <summary>Host entry: a finger touches, moves on or leaves item at screenPosition (pixels).</summary>
	public void HostTouch (tk2dUIItem item, TouchPhase phase, Vector2 screenPosition) {
		queue.Add(new HostEvent { item = item, phase = phase, position = screenPosition });
	}

	/// <summary>The camera that sees the UI: the main camera, else the first one.</summary>
	public Camera GetUICameraForControl (GameObject go) {
		Camera cam = Camera.main;
		return cam != null ? cam : FindObjectOfType(typeof(Camera)) as Camera;
	}

	static bool Live (tk2dUIItem item) {
		return item != null && item.enabled && item.gameObject.activeInHierarchy;
	}

	void Update () {
		tk2dUITime.Update();
		HostEvent[] events = queue.ToArray();
		queue.Clear();
		if (!InputEnabled) {
			foreach (tk2dUIItem item in held)
				if (item != null) item.IsPressed = false;
			held.Clear();
			return;
		}
		foreach (HostEvent e in events) {
			tk2dUIItem item = e.item;
			if (!Live(item))
				continue;
			if (e.phase == TouchPhase.Began) {
				if (held.Contains(item))
					continue;
				item.Touch = new tk2dUITouch(e.phase, tk2dUITouch.MOUSE_POINTER_FINGER_ID, e.position, Vector2.zero, tk2dUITime.deltaTime);
				held.Add(item);
				item.IsPressed = true;
				if (OnAnyPress != null) OnAnyPress();
				item.RaiseDown();
			} else if (held.Contains(item)) {
				item.Touch = new tk2dUITouch(e.phase, tk2dUITouch.MOUSE_POINTER_FINGER_ID, e.position, e.position - item.Touch.position, tk2dUITime.deltaTime);
				if (e.phase == TouchPhase.Ended) {
					held.Remove(item);
					item.IsPressed = false;
					item.RaiseRelease();
					// A finger lifted on the item counts as a click.
					item.RaiseClick();
				}
			}
		}
		// Items hidden or destroyed while held are let go without events.
		held.RemoveAll(i => {
			if (Live(i)) return false;
			if (i != null) i.IsPressed = false;
			return true;
		});
		if (held.Count > 0 && OnInputUpdate != null)
			OnInputUpdate();
	}
}
