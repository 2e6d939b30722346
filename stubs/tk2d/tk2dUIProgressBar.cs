// Replacement for tk2d's tk2dUIProgressBar: a 0..1 value.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour {
	[SerializeField] float percent;

	public float Value {
		get { return percent; }
		set { percent = Mathf.Clamp01(value); }
	}
}
