/*
 * Multiplayer entry screen with three buttons: the shop, host, and join. Host and join both open
 * the same lobby controller, set to the Server or Search panel before it is pushed, and a shop
 * promotion badge may pop in each time the screen is enabled.
 */
using UnityEngine;

public class MultiplayerModeController : BaseBehaviourScript {

	#region Serialize variable

	[SerializeField]
	private tk2dUIItem 				btn_shop;
	[SerializeField]
	private tk2dUIItem 				btn_client;
	[SerializeField]
	private tk2dUIItem 				btn_server;
	[SerializeField]
	private tk2dSprite 				spr_promotion;
	#endregion

	#region Template

	protected override void OnEnable() {
		base.OnEnable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_server != null) {
			btn_server		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_client != null) {
			btn_client		.OnClickUIItem 		+= ButtonClick;
		}
		checkShopPromotion();
	}

	protected override void OnDisable() {
		base.OnDisable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_server != null) {
			btn_server		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_client != null) {
			btn_client		.OnClickUIItem 		-= ButtonClick;
		}
	}

	#endregion

	#region ButtonCallback

	/// <summary>
	/// Any non-shop button is treated as a lobby choice: btn_server selects Server and every other
	/// button selects Search.
	/// </summary>
	protected void ButtonClick (tk2dUIItem item) {
		if (btn_shop == item) {
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.UpgradeShop), true);
		} else {
			MultiplayerClientServerController controller = ControllersArchive.GetByType(ControllerTypes.MultiplayerCreateSearch) as MultiplayerClientServerController;
			// Assigning popUpType here already starts the server or the host-list refresh before
			// the lobby is shown.
			controller.popUpType									= btn_server == item ? MultiplayerClientServerController.Type.Server : MultiplayerClientServerController.Type.Search;
			UINavigationController.Instance.PushViewController(controller, true);
		}
	}

	private void checkShopPromotion() {
		spr_promotion.gameObject.SetActive(false);
		// Same threshold as the lobby: the badge shows when ShopPromotionIndex is 2 or more and
		// resets the counter to 0.
		if (PlayerAttributes.ShopPromotionIndex >= 2) {
			PlayerAttributes.ShopPromotionIndex = 0;
			// Shown at scale zero first (a tween on a hidden object never runs), so it grows from nothing.
			spr_promotion.gameObject.SetActive(true);
			spr_promotion.transform.localScale = Vector3.zero;
			iTween.ScaleTo(spr_promotion.gameObject, iTween.Hash("delay", 0.3f,  "easetype", iTween.EaseType.easeOutBack, "scale", Vector3.one, "time", 0.5f));
		}
	}

	#endregion
}
