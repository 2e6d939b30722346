/*
 * Mode-selection screen that sends each of four buttons to a controller pushed from
 * ControllersArchive. Click handlers are attached in OnEnable and detached in OnDisable, so only
 * an enabled screen reacts, and unassigned buttons are skipped.
 */
using UnityEngine;

public class GamePlayModeController : BaseBehaviourScript
{
		[SerializeField]
		tk2dUIItem	btn_shop;
		[SerializeField]
		tk2dUIItem btn_multiplayer;
		[SerializeField]
		tk2dUIItem	btn_championship;
		[SerializeField]
		tk2dUIItem	btn_practice;
		
		protected override void OnEnable ()
		{
				base.OnEnable ();
				if (btn_shop != null) {
						
						btn_shop.OnClickUIItem += ButtonClick;
				}
				if (btn_championship != null) {
						
						btn_championship.OnClickUIItem += ButtonClick;
				}
				if (btn_multiplayer != null) {
						
						btn_multiplayer.OnClickUIItem += ButtonClick;
				}
				if (btn_practice != null) {
						
						btn_practice.OnClickUIItem += ButtonClick;
				}
		}
		
		/// <summary>
		/// Removing the same handler that OnEnable added keeps a re-enabled screen from running
		/// ButtonClick twice per tap.
		/// </summary>
		protected override void OnDisable ()
		{
				base.OnDisable ();
				if (btn_shop != null) {
						
						btn_shop.OnClickUIItem -= ButtonClick;
				}
				if (btn_championship != null) {
						
						btn_championship.OnClickUIItem -= ButtonClick;
				}
				if (btn_multiplayer != null) {
						
						btn_multiplayer.OnClickUIItem -= ButtonClick;
				}
				if (btn_practice != null) {
						
						btn_practice.OnClickUIItem -= ButtonClick;
				}
		}
		
		/// <summary>
		/// One handler serves every button. It compares the sender against each field and ignores
		/// any item that matches none of them.
		/// </summary>
		protected void ButtonClick (tk2dUIItem item)
		{
				if (btn_shop == item) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.UpgradeShop));
				} else if (btn_championship == item) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.ChampionShipMode));
				} else if (btn_practice == item) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.PracticeMode));
				} else if (btn_multiplayer == item) {
						// Multiplayer depends on the network being available. Without it an alert
						// is shown and nothing is pushed.
						if (!UDPBroadcast.IsNetworkAvailable()) {
								UIAlertController.Show("Please check your Wi-fi connection for play multiplayer mode");
								return;
						}
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.MultiplayerMode));
				}
		}
}
