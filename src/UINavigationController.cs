using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stack of menu screens; only the top one shows. Pushing hides the top and shows the new screen,
/// popping hides the top and shows the one under it again. Kept across scene loads.
/// </summary>
public class UINavigationController : Singleton<UINavigationController> {

	private List<UIViewController> stack = new List<UIViewController>();

	UIViewController Top {
		get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
	}

	protected override void Awake () {
		// A copy from a reloaded scene leaves the first one in charge.
		if (Instance != this) {
			Destroy(this);
			return;
		}
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Forgets the stack (the screens of a former scene went with it).
	/// </summary>
	public void ClearNavigation () {
		stack.Clear();
	}

	public void SetRootViewController (UIViewController controller) {
		ClearNavigation();
		stack.Add(controller);
		controller.gameObject.SetActive(true);
		controller.viewDidAppear(false);
	}

	public void PushViewController (UIViewController controller, bool animated = false) {
		var top = Top;
		if (top == controller)
			return;
		if (top != null) {
			top.gameObject.SetActive(false);
			top.viewDidDisappear(animated);
		}
		stack.Add(controller);
		controller.gameObject.SetActive(true);
		controller.viewDidAppear(animated);
	}

	/// <summary>
	/// The root screen stays; popping it does nothing.
	/// </summary>
	public void PopViewController (bool animated) {
		if (stack.Count < 2)
			return;
		var top = Top;
		stack.RemoveAt(stack.Count - 1);
		if (top != null) {
			top.gameObject.SetActive(false);
			top.viewDidDisappear(animated);
			if (IsCopy(top))
				top.dealloc();
		}
		var under = Top;
		if (under != null) {
			under.gameObject.SetActive(true);
			under.viewDidAppear(animated);
		}
	}

	/// <summary>
	/// A screen that is not one of ControllersArchive's shared screens was made for one lookup.
	/// </summary>
	bool IsCopy (UIViewController controller) {
		var archive = ControllersArchive.Instance_NoCreate;
		return archive != null && System.Array.IndexOf(archive.controllers, controller) < 0;
	}
}
