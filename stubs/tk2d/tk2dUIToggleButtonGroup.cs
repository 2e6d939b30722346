// Replacement for tk2d's tk2dUIToggleButtonGroup: keeps exactly one of its toggle buttons on.
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour {
	[SerializeField] tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
	[SerializeField] int selectedIndex;

	/// <summary>Raised whenever a button is selected (by a tap or by SelectedIndex).</summary>
	public event System.Action<tk2dUIToggleButtonGroup> OnChange;

	public tk2dUIToggleButton[] ToggleBtns { get { return toggleBtns; } }

	/// <summary>Setting it turns that button on, the others off, and raises OnChange.</summary>
	public int SelectedIndex {
		get { return selectedIndex; }
		set {
			selectedIndex = value;
			ApplySelection();
			if (OnChange != null) OnChange(this);
		}
	}

	void Awake () {
		Setup();
	}

	/// <summary>Replaces the group's buttons.</summary>
	public void AddNewToggleButtons (tk2dUIToggleButton[] newToggleBtns) {
		foreach (tk2dUIToggleButton btn in toggleBtns) {
			if (btn == null) continue;
			btn.OnToggle -= ButtonToggle;
			btn.isInToggleGroup = false;
		}
		toggleBtns = newToggleBtns ?? new tk2dUIToggleButton[0];
		Setup();
	}

	void Setup () {
		foreach (tk2dUIToggleButton btn in toggleBtns) {
			if (btn == null) continue;
			btn.OnToggle -= ButtonToggle;
			btn.OnToggle += ButtonToggle;
			btn.isInToggleGroup = true;
		}
		ApplySelection();
	}

	void ApplySelection () {
		for (int i = 0; i < toggleBtns.Length; i++)
			if (toggleBtns[i] != null)
				toggleBtns[i].IsOn = i == selectedIndex;
	}

	void ButtonToggle (tk2dUIToggleButton btn) {
		int index = System.Array.IndexOf(toggleBtns, btn);
		if (btn.IsOn && index != selectedIndex)
			SelectedIndex = index;
	}
}
