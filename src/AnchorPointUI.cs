using UnityEngine;

/// <summary>
/// Places its object at an anchor of the screen (a corner, an edge's middle or the centre),
/// moved by AnchorOffsetPixels; the depth is kept.
/// </summary>
public class AnchorPointUI : MonoBehaviour {

	public tk2dBaseSprite.Anchor _anchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
	public Vector2 AnchorOffsetPixels;

	void Start () {
		UpdateLocation();
	}

	public void UpdateLocation () {
		Camera cam = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
		if (cam == null)
			cam = Camera.main;
		// The anchor's name says where it sits: Lower/Middle/Upper and Left/Center/Right.
		string anchor = _anchorPoint.ToString();
		float x = anchor.EndsWith("Left") ? 0f : anchor.EndsWith("Right") ? 1f : 0.5f;
		float y = anchor.StartsWith("Lower") ? 0f : anchor.StartsWith("Upper") ? 1f : 0.5f;
		Vector3 screen = new Vector3(x * Screen.width + AnchorOffsetPixels.x,
		                             y * Screen.height + AnchorOffsetPixels.y,
		                             transform.position.z - cam.transform.position.z);
		Vector3 pos = cam.ScreenToWorldPoint(screen);
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
