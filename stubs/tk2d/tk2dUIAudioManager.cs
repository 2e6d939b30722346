// Replacement for tk2d's tk2dUIAudioManager: plays UI sound clips through one AudioSource.
using UnityEngine;

/// <summary>
/// In the real tk2d UI audio manager, Play does nothing with the clip unless UI audio is enabled;
/// this stub plays any non-null clip.
/// </summary>
public class tk2dUIAudioManager : MonoBehaviour {
	static tk2dUIAudioManager instance;
	AudioSource source;

	public static tk2dUIAudioManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(tk2dUIAudioManager)) as tk2dUIAudioManager;
				if (instance == null) {
					GameObject go = new GameObject("tk2dUIAudioManager");
					instance = go.AddComponent<tk2dUIAudioManager>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}

	public void Play (AudioClip clip) {
		if (clip == null) return;
		if (source == null) source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}
