// Replacement for tk2d's tk2dSpriteAnimationFrame: one frame, a sprite of a collection.
[System.Serializable]
public class tk2dSpriteAnimationFrame {
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}
