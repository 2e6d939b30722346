using UnityEngine;

/// <summary>
/// Base of the game's scripts: gives them an Awake that subclasses override and call through.
/// </summary>
public class MonoBehaviourExt : MonoBehaviour {

	protected virtual void Awake () {
	}
}
