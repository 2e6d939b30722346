// Replacement for tk2d's tk2dUIProgressBar: a 0..1 value, shown by the x scale of a bar.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour {
	/// <summary>Optional bar whose x scale follows Value.</summary>
	public Transform scalableBar;
	[SerializeField] float percent;

	public float Value {
		get { return percent; }
		set {
			percent = Mathf.Clamp01(value);
			if (scalableBar != null)
				scalableBar.localScale = new Vector3(percent, scalableBar.localScale.y, scalableBar.localScale.z);
		}
	}
}
