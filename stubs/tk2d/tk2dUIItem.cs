// Replacement for tk2d's tk2dUIItem: a touchable button raising down/release/click events.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event System.Action OnDown;
	public event System.Action OnRelease;
	public event System.Action OnClick;
	public event System.Action<tk2dUIItem> OnClickUIItem;

	/// <summary>The finger on this item (last known while it is held).</summary>
	public tk2dUITouch Touch { get; set; }
	public bool IsPressed { get; set; }

	public void RaiseDown () {
		if (OnDown != null) OnDown();
	}

	public void RaiseRelease () {
		if (OnRelease != null) OnRelease();
	}

	public void RaiseClick () {
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
	}
}
