// Replacement for tk2d's tk2dSpriteAnimation: a library of animation clips.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour {
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	/// <summary>The clip called name, or null.</summary>
	public tk2dSpriteAnimationClip GetClipByName (string name) {
		foreach (tk2dSpriteAnimationClip clip in clips)
			if (clip != null && clip.name == name)
				return clip;
		return null;
	}
}
