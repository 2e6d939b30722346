// Stand-in for the Android plug-in's singleton base (SA_Singleton<T>): one plain instance per type, made on first use.
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcherBase where T : SA_Singleton<T>, new() {
	static T _instance;

	public static T instance {
		get { return _instance ?? (_instance = new T()); }
	}
}
