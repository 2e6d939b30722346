/// <summary>
/// Kind of race; stored in PlayerPrefs by its value.
/// </summary>
public enum GamePlayMode {
	Practice,
	Championship,
	Multiplayer
}
