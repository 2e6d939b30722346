using UnityEngine;

/// <summary>
/// Places its object at an anchor of the screen (the middle of the left or right edge, or the
/// centre), moved by AnchorOffsetPixels; the depth is kept.
/// </summary>
public class AnchorPointUI : MonoBehaviour {

	public tk2dBaseSprite.Anchor _anchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
	public Vector2 AnchorOffsetPixels;

	void Start () {
		UpdateLocation();
	}

	public void UpdateLocation () {
		Camera cam = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
		// MiddleLeft, MiddleCenter, MiddleRight: 0, 1/2, 1 of the width.
		Vector3 screen = new Vector3((int)_anchorPoint / 2f * Screen.width + AnchorOffsetPixels.x,
		                             0.5f * Screen.height + AnchorOffsetPixels.y,
		                             transform.position.z - cam.transform.position.z);
		Vector3 pos = cam.ScreenToWorldPoint(screen);
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
