/*
 * Settings screen. It keeps the music, sound and device-music toggles in step with
 * PlayerAttributes and the device music player, and edits the player name from the text field or
 * from a Facebook login. Music and device music act as exclusive choices, and every name passes
 * through SetNameString before it is stored.
 */
using UnityEngine;

public class SettingsController : BaseBehaviourScript {

	#region Serialize variable
	
	[SerializeField]
	private tk2dUIToggleButton 				btn_music;
	[SerializeField]
	private tk2dUIToggleButton 				btn_sound;
	[SerializeField]
	private tk2dUIToggleButton				btn_ipod;

	
	
	[SerializeField]
	private tk2dUIItem 				btn_fbSignIn;
	[SerializeField]
	private tk2dUITextInput  		textInput;
	
	
	
	#endregion
	
	#region Template
	protected override void Start () {
		base.Start();
	}
	
	protected override void OnEnable() {
		base.OnEnable();
		// Toggle states are assigned before ButtonClick is subscribed, so these assignments cannot
		// run it; music shows on only while device music is not already playing.
		btn_ipod.IsOn				= SPMusicPlayerController.IsMusicPlaying();
		btn_music.IsOn				= PlayerAttributes.IsMusic && !btn_ipod.IsOn;
		btn_sound.IsOn				= PlayerAttributes.IsSFX;
		SetNameString				(PlayerAttributes.PlayerName);
		if (btn_music != null) {
			btn_music		.OnToggle 		+= ButtonClick;
		}
		if (btn_sound != null) {
			btn_sound		.OnToggle 		+= ButtonClick;
		}
		if (btn_ipod != null) {
			btn_ipod		.OnToggle 		+= ButtonClick;
		}
		if (btn_fbSignIn != null) {
			btn_fbSignIn	.OnClickUIItem 		+= FacebookLogin;
		}
		
		if (textInput != null) {
			textInput		.OnFocusChange		+= TextInputFocus;
		}
	}
	
	protected override void OnDisable() {
		base.OnDisable();
		if (btn_music != null) {
			btn_music		.OnToggle 		-= ButtonClick;
		}
		if (btn_sound != null) {
			btn_sound		.OnToggle 		-= ButtonClick;
		}
		if (btn_ipod != null) {
			btn_ipod		.OnToggle 		-= ButtonClick;
		}
		if (btn_fbSignIn != null) {
			btn_fbSignIn	.OnClickUIItem 		-= FacebookLogin;
		}
		
		if (textInput != null) {
			textInput		.OnFocusChange		-= TextInputFocus;
		}
	}
	#endregion
	
	#region ButtonCallback
	
	/// <summary>
	/// Turning music on switches device music off, and turning device music on switches music off
	/// and opens the picker; switching device music off stops playback.
	/// </summary>
	private void ButtonClick (tk2dUIToggleButton item) {
		if (item == btn_sound) {
			PlayerAttributes.IsSFX				= item.IsOn;
		} else if (item == btn_music) {
			PlayerAttributes.IsMusic			= item.IsOn;
			if (item.IsOn) {
				btn_ipod.IsOn					= false;
			}
		} else if (item == btn_ipod) {
			if (item.IsOn) {
				btn_music.IsOn					= false;
				SPMusicPlayerController.openPicker();
			} else {
				SPMusicPlayerController.StopPlay();
			}
		}
	}
	
	private void FacebookLogin(tk2dUIItem item) {
		// Without a connection an alert is shown and no login is attempted.
		if (!UDPBroadcast.IsInternetAvailable) {
			UIAlertController.Show("Please check your internet connection", string.Empty, "Ok");
			return;
		}
		// A new handler is added on every tap, and each one routes the returned name through
		// SetNameString.
		FBController.Instance().userName             += (string name) => {
			SetNameString(name);
		};
		FBController.Instance().CallFBLogin();
	}
	
	private void TextInputFocus(tk2dUITextInput input) {
		
		// While focused, the label alpha pulses between 1 and 0.4 every 0.5 seconds; losing focus
		// stops the pulse, restores full alpha and stores the typed text.
		if (!input.IsFocus) {
			iTween.Stop(input.inputLabel.gameObject);
			Color col = input.inputLabel.color;
			col.a = 1;
			input.inputLabel.color = col;
			SetNameString(input.Text);
		} else {
			iTween.Stop(input.inputLabel.gameObject);
			iTween.ValueTo(input.inputLabel.gameObject, iTween.Hash("from", 1.0f, "to", 0.4f, "looptype", iTween.LoopType.pingPong, "time", 0.5f, "onupdate", delegate(float newVal) {
				Color col = input.inputLabel.color;
				col.a = newVal;
				input.inputLabel.color = col;
			}));
		}
	}
	
	/// <summary>
	/// Null or empty becomes "Player". The full name is stored, but the field shows at most 19
	/// characters; e.g. a 25-character name is saved whole and displayed cut.
	/// </summary>
	private void SetNameString(string str) {
		string name				= string.IsNullOrEmpty(str) ? "Player" : str;
		PlayerAttributes.PlayerName = name;
		name					= name.Length > 19 ? name.Substring(0, 19) : name;
		textInput.Text			= name;
	}
	
	#endregion
	
	/// <summary>
	/// Destroys the whole GameObject when the navigation stack releases this view.
	/// </summary>
	public override void dealloc() {
		base.dealloc();
		Destroy(gameObject);
	}
}
