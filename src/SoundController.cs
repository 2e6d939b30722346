/*
 * Persistent singleton playing looping background music on one AudioSource and looping splashes on
 * another, while one-shot effects go through the tk2d UI audio manager; music and effects each
 * honour their PlayerAttributes setting.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundController : Singleton<SoundController> {

	public enum BackClip
	{
		ui_back,
		first_place,
		first_place_world,
		secon_third,
		revelation_louder,
		main_menu,
		gameplay_var1,
		gameplay_var2
	}
	
	public enum SFXClips
	{
		ThreeTwoOne,
		SplashEntry,
		GoSignal
	}
	
	[SerializeField] AudioClip[] BackgroundClip;
	[SerializeField] AudioClip[] SFXClip;
	
	[SerializeField] AudioSource audio;
	[SerializeField] AudioSource audioSplash;
	protected override void Awake ()
	{
		// Any extra copy is destroyed, so only the first instance survives scene loads.
		if(Singleton<SoundController>.Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
		audio.loop = true;
		audioSplash.loop = true;
		
		mute(!PlayerAttributes.IsMusic);
	}
	
	void Start () {
		audio.clip = null;
		audio.Stop();
	}
	
	public void mute(bool val) {
		audio.mute = val;
		if (val) {
			audio.Stop();
		}
		else audio.Play();
	}
	
	public void PlayBack(BackClip clip)
	{
		if (BackgroundClip == null) return;
		
		// BackgroundClip must be ordered like BackClip, since the enum value is the array index.
		AudioClip song =  BackgroundClip[(int)clip];
		// A ui_back request keeps the named menu theme playing instead of switching.
		if (audio.clip != null && audio.clip.name == "Main Menu Fanfare And Theme For Sporting Heroes" && clip == BackClip.ui_back) {
			return;
		}
			
		if (song == audio.clip)
			return;
		// Break Current audio clip (transition to next track)
		
		audio.loop = true;
		
		audio.clip = song;
		// When muted the clip is still set, so a later mute(false) starts it.
		if (!audio.mute)
			audio.Play ();
	}
	
	public void PlaySFX(SFXClips clip)
	{
		if(PlayerAttributes.IsSFX)
			tk2dUIAudioManager.Instance.Play (SFXClip[(int)clip]);
	}

	public void PlaySplashes(bool play = true)
	{
		play = play && PlayerAttributes.IsSFX;
		
		if (play)
			audioSplash.Play ();
		else
			audioSplash.Stop ();
	}
	
}
