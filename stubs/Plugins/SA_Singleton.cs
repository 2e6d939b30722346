// Stand-in for the Android plug-in's singleton base (SA_Singleton<T>): one instance per type on its own object kept through scene loads, made on first use.
using UnionAssets.FLE;
using UnityEngine;

public abstract class SA_Singleton<T> : EventDispatcher where T : SA_Singleton<T> {
	static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}
