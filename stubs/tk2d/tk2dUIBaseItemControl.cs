// Replacement for tk2d's tk2dUIBaseItemControl: base of controls driven by a tk2dUIItem.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour {
	public tk2dUIItem uiItem;

	protected virtual void Awake () {
		if (uiItem == null)
			uiItem = GetComponent<tk2dUIItem>();
	}
}
