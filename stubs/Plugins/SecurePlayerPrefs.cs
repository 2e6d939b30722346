// Replacement for SecurePlayerPrefs: a plain store here, the bools kept as PlayerPrefsX keeps them (nothing hidden).
public static class SecurePlayerPrefs {

	public static bool GetBool(string key, bool defaultValue = false) {
		return PlayerPrefsX.GetBool(key, defaultValue);
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefsX.SetBool(key, value);
	}
}
