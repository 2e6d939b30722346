using UnityEngine;

/// <summary>
/// A menu screen handled by UINavigationController, which tells it when it shows and hides.
/// </summary>
public class UIViewController : MonoBehaviourExt {

	public virtual void viewDidAppear (bool animated) {
	}

	public virtual void viewDidDisappear (bool animated) {
	}

	/// <summary>
	/// Called when a screen made for one visit is popped: it goes away with its object.
	/// </summary>
	public virtual void dealloc () {
		Destroy(gameObject);
	}
}
