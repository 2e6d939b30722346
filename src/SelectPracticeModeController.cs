/*
 * Practice-mode picker: the shop button opens the upgrade shop, and each of the four stroke
 * buttons stores its swimming style, switches the game to practice mode and loads the game through
 * the loading scene.
 */
using UnityEngine;

public class SelectPracticeModeController : BaseBehaviourScript {

	#region Serialize variable
	[SerializeField]
	private tk2dUIItem 				btn_shop;
	
	[SerializeField]
	private tk2dUIItem				btn_free;
	[SerializeField]
	private tk2dUIItem				btn_butterfly;
	[SerializeField]
	private tk2dUIItem				btn_breast;
	[SerializeField]
	private tk2dUIItem				btn_backStrocke;

	#endregion

	#region Template
	protected override void OnEnable() {
		base.OnEnable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_free != null) {
			btn_free		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_butterfly != null) {
			btn_butterfly	.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_breast != null) {
			btn_breast		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_backStrocke != null) {
			btn_backStrocke	.OnClickUIItem 		+= ButtonClick;
		}
	}
	protected override void OnDisable() {
		base.OnDisable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_free != null) {
			btn_free		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_butterfly != null) {
			btn_butterfly	.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_breast != null) {
			btn_breast		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_backStrocke != null) {
			btn_backStrocke	.OnClickUIItem 		-= ButtonClick;
		}
	}
	#endregion

	#region ButtonCallback
	/// <summary>
	/// The shop path returns early; a button matching no stroke keeps the previously stored
	/// PracticeSwimmingStyle but still starts practice.
	/// </summary>
	protected void ButtonClick (tk2dUIItem item) {
		if (btn_shop == item) {
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.UpgradeShop), true);
			return;
		} else if (btn_free == item){ 
			PlayerAttributes.PracticeSwimmingStyle				= SwimmingStyle.Freestyle;
		} else if (btn_butterfly == item) {
			PlayerAttributes.PracticeSwimmingStyle				= SwimmingStyle.Butterfly;
		} else if (btn_breast == item) {
			PlayerAttributes.PracticeSwimmingStyle				= SwimmingStyle.Breaststroke;
		} else if (btn_backStrocke == item) {
			PlayerAttributes.PracticeSwimmingStyle				= SwimmingStyle.Backstroke;
		} 

		PlayerAttributes.GameMode								= GamePlayMode.Practice;
		// Input is blocked so no further taps are handled while the loading scene takes over;
		// SceneId tells it to continue to the game scene.
		tk2dUIManager.Instance.InputEnabled						= false;
		LoadSceneManager.SceneId								= (int)ScenesId.Game;
		Application.LoadLevel((int)ScenesId.LoadScene);
	}
	#endregion
}
