/// <summary>
/// Scene indexes: LoadSceneManager.SceneId names the scene the loading scene opens next.
/// </summary>
public enum ScenesId {
	MainMenu	= 1,
	Game		= 2,
	LoadScene	= 3
}
