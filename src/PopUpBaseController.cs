using UnityEngine;
using System;

/// <summary>
/// Base of the race popups: the restart and main-menu buttons go through the loading scene, and
/// the backdrop takes solidColor when the popup first starts.
/// </summary>
public class PopUpBaseController : MonoBehaviourExt {

	[SerializeField]
	protected tk2dUIItem btn_restart;
	[SerializeField]
	protected tk2dUIItem btn_mainMen;
	[SerializeField]
	protected tk2dSprite backdrop;

	/// <summary>
	/// Raised by a popup when it is closed to go back to the race (see PopUpPause).
	/// </summary>
	public Action<PopUpBaseController> OnHide;

	/// <summary>
	/// The backdrop dims the race behind the popup; subclasses set it before base.Start.
	/// </summary>
	protected Color solidColor = new Color(0f, 0f, 0f, 0.5f);

	protected virtual void Start () {
		if (backdrop != null)
			backdrop.color = solidColor;
	}

	protected virtual void OnEnable () {
		if (btn_restart != null)
			btn_restart.OnClick += RestartLevel;
		if (btn_mainMen != null)
			btn_mainMen.OnClick += GoToMainMenu;
	}

	protected virtual void OnDisable () {
		if (btn_restart != null)
			btn_restart.OnClick -= RestartLevel;
		if (btn_mainMen != null)
			btn_mainMen.OnClick -= GoToMainMenu;
	}

	/// <summary>
	/// Races the same stage again; the loading scene opens the race scene.
	/// </summary>
	protected virtual void RestartLevel () {
		LoadSceneManager.SceneId = (int)ScenesId.Game;
		Application.LoadLevel((int)ScenesId.LoadScene);
	}

	protected virtual void GoToMainMenu () {
		LoadSceneManager.SceneId = (int)ScenesId.MainMenu;
		Application.LoadLevel((int)ScenesId.LoadScene);
	}
}
