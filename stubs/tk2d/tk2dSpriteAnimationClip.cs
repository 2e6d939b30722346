// Replacement for tk2d's tk2dSpriteAnimationClip: named frames played at fps in a wrap mode.
[System.Serializable]
public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once, Single }

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}
