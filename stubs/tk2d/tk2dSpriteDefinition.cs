// Replacement for tk2d's tk2dSpriteDefinition: one sprite of a collection (its name only).
[System.Serializable]
public class tk2dSpriteDefinition {
	public string name = "";
}
