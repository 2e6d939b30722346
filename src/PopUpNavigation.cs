/*
 * Holds every popup in controllers, indexed by the numeric value of PopUpTypes, so the array order
 * must match that enum. Awake publishes the static Instance, Start hides all popups, and ShowPopUp
 * activates one and resets its local position to zero. The CreatePopUp overloads instead
 * instantiate a separate, active copy under a given parent.
 */
using UnityEngine;
using ExtensionFunctions;

public class PopUpNavigation : MonoBehaviourExt {

	[SerializeField]PopUpBaseController[] controllers;

	public static PopUpNavigation Instance{get;protected set;}

	public PopUpBaseController ShowPopUp(PopUpTypes type){
		var item = controllers[(int)type];
		item.gameObject.SetActive(true);
		item.transform.localPosition = Vector3.zero;
		return item;
	}

	#region mono

	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}

	void Start () {
		foreach(var item in controllers){
			item.gameObject.SetActive(false);
		}
	}
	void Update () {
	
	}
	#region copy

	T CreatePopUp<T>( PopUpTypes type,Transform parent = null) where T : Component{
		return CreatePopUp<T>(controllers [(int)type].gameObject,parent);
	}

	T CreatePopUp<T>( T prefab,Transform parent = null) where T : Component{
		return CreatePopUp<T>(prefab.gameObject,parent);
	}

	T CreatePopUp<T>( GameObject prefab,Transform parent = null) where T : Component{
		// A null prefab yields null instead of an instance.
		if(prefab == null)return null;
		var obj = (GameObject)Instantiate(prefab,Vector3.zero,Quaternion.identity);
		obj.transform.parent             = parent;
		obj.transform.localPosition      = Vector3.zero;
		obj.SetActive(true);
		// Returns the copy's existing T component, or adds one.
		T item = obj.GetOrAddComponent<T>();
		return item;
	}

	#endregion copy

	void OnDestroy(){
		// Clears the static so nothing reaches a destroyed navigator.
		Instance = null;
	}

	#endregion mono

}
