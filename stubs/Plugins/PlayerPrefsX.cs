// Replacement for the PlayerPrefsX helper: bools kept in PlayerPrefs as the int 1 or 0.
using UnityEngine;

public static class PlayerPrefsX {

	public static bool GetBool(string name, bool defaultValue = false) {
		return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
}
