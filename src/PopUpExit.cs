/*
 * Two-choice confirmation: restart reports true and main menu reports false, then it hides;
 * OnConfirm is cleared on disable, so each showing needs a fresh subscriber.
 */
using UnityEngine;
using ExtensionFunctions;
using System;

public class PopUpExit : PopUpBaseController{

	public Action<bool> OnConfirm;

	protected override void OnDisable ()
	{
		base.OnDisable ();
		OnConfirm = null;
	}

	protected override void RestartLevel(){
		if(OnConfirm!=null)OnConfirm(true);
		gameObject.SetActive(false);
	}

	protected override void GoToMainMenu(){
		if(OnConfirm!=null)OnConfirm(false);
		gameObject.SetActive(false);
	}
}
