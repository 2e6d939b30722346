// Replacement for tk2d's tk2dSpriteAnimator: plays clips of a library on the sprite beside it.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimation Library;
	public bool playAutomatically;
	/// <summary>Clip of Library played at Start when playAutomatically.</summary>
	public int defaultClipId;

	float clipTime;
	int frame = -1;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool IsPlaying { get; private set; }

	void Start () {
		if (playAutomatically && Library != null && defaultClipId >= 0 && defaultClipId < Library.clips.Length)
			Play(Library.clips[defaultClipId]);
	}

	public tk2dSpriteAnimationClip GetClipByName (string name) {
		return Library != null ? Library.GetClipByName(name) : null;
	}

	/// <summary>Starts clip from its first frame, unless it is already playing.</summary>
	public void Play (tk2dSpriteAnimationClip clip) {
		if (clip == null || (clip == CurrentClip && IsPlaying)) return;
		CurrentClip = clip;
		clipTime = 0f;
		frame = -1;
		IsPlaying = true;
		SetFrame(0);
	}

	public virtual void LateUpdate () {
		UpdateAnimation(Time.deltaTime);
	}

	/// <summary>Moves the clip on by dt seconds: Loop wraps, Once stops on the last frame, Single holds the first.</summary>
	public void UpdateAnimation (float dt) {
		if (!IsPlaying || CurrentClip == null) return;
		int count = CurrentClip.frames.Length;
		if (count == 0 || CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single) {
			if (CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single) IsPlaying = false;
			return;
		}
		clipTime += dt * CurrentClip.fps;
		int index = (int)clipTime;
		if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once) {
			if (index >= count) {
				index = count - 1;
				IsPlaying = false;
			}
		} else {
			index %= count;
		}
		SetFrame(index);
	}

	void SetFrame (int index) {
		if (index == frame || index >= CurrentClip.frames.Length) return;
		frame = index;
		tk2dSpriteAnimationFrame f = CurrentClip.frames[index];
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null && f != null)
			sprite.SetSprite(f.spriteCollection, f.spriteId);
	}
}
