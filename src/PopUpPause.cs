/*
 * Pauses the multiplayer game while shown; resume unpauses it, closes the popup and fires OnHide
 * once. Restart and main menu first ask for confirmation through the exit popup.
 */
using UnityEngine;

public class PopUpPause : PopUpBaseController
{
	[SerializeField]private tk2dUIItem btn_resume;

	protected override void OnEnable(){
		base.OnEnable();

		if(btn_resume!=null)
			btn_resume.OnClick += OnResume;
		
		// Runs on every enable, including the reshow after a cancelled confirmation.
		GameControllerMultiplayer.Instance.PauseGame(true);
	}

	protected override void OnDisable(){
		base.OnDisable();
		
		if(btn_resume!=null)
			btn_resume.OnClick -= OnResume;
	}

	void OnResume(){
		GameControllerMultiplayer.Instance.PauseGame(false);
		gameObject.SetActive(false);

		if(OnHide!=null)OnHide(this);
		OnHide = null;
	}

	protected override void RestartLevel(){
		gameObject.SetActive(false);
		var pop = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Exit) as PopUpExit;
		pop.transform.localPosition = Vector3.back;
		// Added with +=, but PopUpExit clears OnConfirm when it closes, so handlers do not pile up
		// across showings.
		pop.OnConfirm += (confirmed)=>{
			if(confirmed){
				// Confirming runs the base restart; cancelling shows the pause popup again, which
				// pauses anew.
				base.RestartLevel();
			}else{
				gameObject.SetActive(true);
			}

		};
	}

	protected override void GoToMainMenu(){
		gameObject.SetActive(false);

		var pop = PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Exit) as PopUpExit;
		pop.transform.localPosition = Vector3.back;
		pop.OnConfirm += (confirmed)=>{
			if(confirmed){
				Singleton<SoundController>.Instance.PlayBack(SoundController.BackClip.main_menu);
				base.GoToMainMenu();
			}else{
				gameObject.SetActive(true);
			}
			
		};
	}
}
