/*
 * On each enable, shows the localized string for keyForLocalization in a tk2dTextMesh, taken from
 * the same object if unassigned.
 */
using UnityEngine;

public class LocalizationText : MonoBehaviour {
	public string keyForLocalization;

	[SerializeField] tk2dTextMesh label;

	void OnEnable() {
		if (this.label == null) {
			this.label = gameObject.GetComponent<tk2dTextMesh>();
		}
		if (this.label != null) {
			string value = LanguageManager.Instance.LocalizableString (keyForLocalization);
			// An empty result leaves the label's existing text.
			if (string.IsNullOrEmpty (value) == false) {
				// The character limit is matched to the string's length.
				this.label.maxChars = value.Length;
				this.label.text = value;
			}
		}
	}

	void OnDisable() {

	}
}
