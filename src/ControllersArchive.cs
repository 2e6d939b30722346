/*
 * Scene-wide archive of view controllers indexed by ControllerTypes. GetByType hands out a fresh
 * instance for types in the prefab list and the stored instance for every other type.
 */
using UnityEngine;


public class ControllersArchive : Singleton<ControllersArchive>
{

		public UIViewController[] controllers;
	
		/// <summary>
		/// Types listed here are cloned on each request, so every push gets a new screen.
		/// </summary>
		private static readonly ControllerTypes[] prefabsController = new ControllerTypes[] {
				ControllerTypes.About,
				ControllerTypes.HowToPlay,
				ControllerTypes.Settings,
				ControllerTypes.WorldFinalMode
		};
	
		public static UIViewController GetByType (ControllerTypes type)
		{
				var index = System.Array.IndexOf (prefabsController, type);
				if (index > -1)
						return Singleton<ControllersArchive>.Instance.CreateController<UIViewController> (type);

				// The controllers array must follow the enum's numeric order, because the type is
				// cast straight to an index.
				return Singleton<ControllersArchive>.Instance.controllers [(int)type];
		}
		
		public T CreateController<T> (ControllerTypes type, Transform parent = null) where T:Component
		{
				var result = Instantiate (controllers [(int)type], Vector3.zero, Quaternion.identity) as T;
				result.transform.parent = parent;
				result.transform.localPosition = Vector3.zero;
				result.gameObject.SetActive (true);
				return result;
		}
}
