// Replacement for tk2d's tk2dCamera: the 2D camera and the screen's extents in world units.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	/// <summary>The visible screen around the camera (x, y = lower left), in world units.</summary>
	public Rect ScreenExtents {
		get {
			Camera cam = GetComponent<Camera>();
			float h = cam != null ? cam.orthographicSize : Screen.height / 200f;
			float w = h * Screen.width / Screen.height;
			return new Rect(-w, -h, 2f * w, 2f * h);
		}
	}
}
