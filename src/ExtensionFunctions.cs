using UnityEngine;

namespace ExtensionFunctions {

	public static class GameObjectExtensions {

		/// <summary>
		/// The object's T, added first when it has none.
		/// </summary>
		public static T GetOrAddComponent<T> (this GameObject go) where T : Component {
			T component = go.GetComponent<T>();
			if (component == null)
				component = go.AddComponent<T>();
			return component;
		}
	}
}
