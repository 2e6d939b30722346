// Replacement for SecurePlayerPrefs: a plain store here, bools kept in PlayerPrefs as the int 1 or 0 (nothing hidden).
using UnityEngine;

public static class SecurePlayerPrefs {

	public static bool GetBool(string key, bool defaultValue = false) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
