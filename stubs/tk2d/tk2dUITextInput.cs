// Replacement for tk2d's tk2dUITextInput: a text field focused by a tap; the host types into it.
using UnityEngine;

public class tk2dUITextInput : tk2dUIBaseItemControl {
	/// <summary>Label showing the text.</summary>
	public tk2dTextMesh inputLabel;
	[SerializeField] string text = "";
	bool isFocus;

	/// <summary>Raised when IsFocus changes.</summary>
	public event System.Action<tk2dUITextInput> OnFocusChange;

	public string Text {
		get { return text; }
		set {
			text = value ?? "";
			if (inputLabel != null) inputLabel.text = text;
		}
	}

	public bool IsFocus {
		get { return isFocus; }
		set {
			if (isFocus == value) return;
			isFocus = value;
			if (isFocus) tk2dUIManager.Instance.OnAnyPress += AnyPress;
			else if (tk2dUIManager.Instance__NoCreate != null) tk2dUIManager.Instance__NoCreate.OnAnyPress -= AnyPress;
			if (OnFocusChange != null) OnFocusChange(this);
		}
	}

	/// <summary>Host entry: types s when focused; '\b' deletes the last char, '\n' ends typing.</summary>
	public void HostType (string s) {
		if (!isFocus) return;
		foreach (char c in s) {
			if (c == '\n' || c == '\r') { IsFocus = false; return; }
			if (c == '\b') { if (text.Length > 0) Text = text.Substring(0, text.Length - 1); }
			else Text = text + c;
		}
	}

	void OnEnable () {
		if (uiItem != null) uiItem.OnClick += Focus;
	}

	void OnDisable () {
		if (uiItem != null) uiItem.OnClick -= Focus;
		IsFocus = false;
	}

	void Focus () {
		IsFocus = true;
	}

	// A press on any other item takes the focus away.
	void AnyPress () {
		if (uiItem == null || !uiItem.IsPressed)
			IsFocus = false;
	}
}
