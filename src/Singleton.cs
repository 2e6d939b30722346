using UnityEngine;

/// <summary>
/// One live T per game. Instance is the registered one, else the one found in the scene, else a
/// new GameObject named after T carrying it. Instance_NoCreate never creates.
/// </summary>
public class Singleton<T> : MonoBehaviourExt where T : Singleton<T> {

	static T _instance;

	public static T Instance {
		get {
			if (Instance_NoCreate == null) {
				var obj = new GameObject(typeof(T).Name);
				var created = obj.AddComponent<T>();
				// Its Awake has already registered it, unless another one got there first.
				if (_instance == null)
					_instance = created;
			}
			return _instance;
		}
	}

	/// <summary>
	/// The registered instance, else the one found in the scene; null when there is none.
	/// </summary>
	public static T Instance_NoCreate {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}

	/// <summary>
	/// The first one to wake is kept, so a later copy (e.g. from a reloaded scene) can compare
	/// itself with Instance and go away.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		if (_instance == null)
			_instance = (T)this;
	}

	protected virtual void OnDestroy () {
		if (ReferenceEquals(_instance, this))
			_instance = null;
	}
}
