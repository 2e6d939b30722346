using UnityEngine;

/// <summary>
/// A menu screen with a back button; back pops the screen off the navigation stack.
/// </summary>
public class BaseBehaviourScript : UIViewController {

	[SerializeField]
	protected tk2dUIItem btn_back;

	protected virtual void Start () {
	}

	protected virtual void OnEnable () {
		if (btn_back != null)
			btn_back.OnClickUIItem += BackClick;
	}

	protected virtual void OnDisable () {
		if (btn_back != null)
			btn_back.OnClickUIItem -= BackClick;
	}

	protected virtual void BackClick (tk2dUIItem item) {
		UINavigationController.Instance.PopViewController(true);
	}
}
