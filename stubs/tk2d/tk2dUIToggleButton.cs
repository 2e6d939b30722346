// Replacement for tk2d's tk2dUIToggleButton: a tap flips IsOn, showing onStateGO or offStateGO.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl {
	public GameObject onStateGO;
	public GameObject offStateGO;
	[SerializeField] bool isOn;
	/// <summary>Set by a group: a tap then only turns the button on.</summary>
	internal bool isInToggleGroup;

	/// <summary>Raised when IsOn changes.</summary>
	public event System.Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn {
		get { return isOn; }
		set {
			if (isOn == value) return;
			isOn = value;
			SetState();
			if (OnToggle != null) OnToggle(this);
		}
	}

	protected override void Awake () {
		base.Awake();
		SetState();
	}

	void OnEnable () {
		if (uiItem != null) uiItem.OnClick += ButtonClick;
	}

	void OnDisable () {
		if (uiItem != null) uiItem.OnClick -= ButtonClick;
	}

	void ButtonClick () {
		if (!isInToggleGroup || !isOn)
			IsOn = !isOn;
	}

	void SetState () {
		if (onStateGO != null) onStateGO.SetActive(isOn);
		if (offStateGO != null) offStateGO.SetActive(!isOn);
	}
}
