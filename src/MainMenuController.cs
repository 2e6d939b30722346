/*
 * Root menu screen that resets the navigation stack, time scale and input when it starts. Its
 * buttons go to pushed controllers, the leaderboard, a purchase or the ads service. Handlers for
 * the buttons and for the ad and more-apps events are added in OnEnable and removed in OnDisable.
 * The remove-ads and more-apps buttons are shown or hidden from the ad state and the cached
 * more-apps content. The banner is hidden while the menu is enabled and shown again once it
 * disappears.
 */
using UnityEngine;
using ChartboostSDK;

public class MainMenuController : BaseBehaviourScript
{
		[SerializeField]
		tk2dUIItem	btn_moreApps;
		[SerializeField]
		tk2dUIItem	btn_removeAds;
		[SerializeField]
		tk2dUIItem	btn_about;
		[SerializeField]
		tk2dUIItem	btn_gameCenter;
		[SerializeField]
		tk2dUIItem	btn_swim;
		[SerializeField]
		tk2dUIItem	btn_howToPlay;
		[SerializeField]
		tk2dUIItem	btn_settings;
		[SerializeField]
		tk2dSprite	spr_background;
		
		protected override void Awake ()
		{
				base.Awake ();
				// Multi-touch is turned on and hover tracking off on the shared UI manager.
				tk2dUIManager.Instance.UseMultiTouch = true;
				tk2dUIManager.Instance.areHoverEventsTracked = false;
		}
		
		protected override void Start ()
		{
				Application.targetFrameRate = 60;
				base.Start ();
				// Clearing first leaves this menu as the only entry once it is set as root.
				UINavigationController.Instance.ClearNavigation ();
				UINavigationController.Instance.SetRootViewController (this);
				// Time scale and UI input are reset, so the menu runs unpaused and accepts clicks
				// whatever state came before it.
				Time.timeScale = 1;
				tk2dUIManager.Instance.enabled = true;
				tk2dUIManager.Instance.InputEnabled = true;
				// The back button takes the about button's spot, about takes the Game Center spot,
				// and the Game Center button is hidden.
				var pos = btn_gameCenter.transform.localPosition;
				btn_back.transform.localPosition = btn_about.transform.localPosition;
				btn_about.transform.localPosition = pos;
				btn_back.gameObject.SetActive(true);
				btn_gameCenter.gameObject.SetActive(false);
		}
		
		protected override void OnEnable ()
		{
				base.OnEnable ();
				ThirdPartyController.Instance.OnEnable();
				SoundController.Instance.PlayBack (SoundController.BackClip.ui_back);
				if (btn_howToPlay != null)
						btn_howToPlay.OnClickUIItem += BtnClick;
				if (btn_settings != null)
						btn_settings.OnClickUIItem += BtnClick;
				if (btn_swim != null)
						btn_swim.OnClickUIItem += BtnClick;
				if (btn_about != null)
						btn_about.OnClickUIItem += BtnClick;
				if (btn_gameCenter != null)
						btn_gameCenter.OnClickUIItem += BtnGCLeaderbords;
				if (btn_removeAds != null) {
						btn_removeAds.OnClickUIItem += BtnRemoveAds;
						// This direct call makes the button match the current ad state before any
						// change event fires.
						DidChangedAds (PlayerAttributes.Instance);
				}
				if (btn_moreApps != null) {
						btn_moreApps.OnClickUIItem += BtnChartboostMoreApp;
						Chartboost.didCacheMoreApps += DidCacheMoreApps;
						// Availability is checked once now for the default location, then again
						// each time the SDK reports a cache.
						DidCacheMoreApps (CBLocation.Default);
				}
				PlayerAttributes.Instance.OnChangeAds += DidChangedAds;
		
				ThirdPartyController.Instance.RevMobBanner (false);
		}
		
		
		protected override void OnDisable ()
		{
				base.OnDisable ();
				if (btn_howToPlay != null)
						btn_howToPlay.OnClickUIItem -= BtnClick;
				if (btn_settings != null)
						btn_settings.OnClickUIItem -= BtnClick;
				if (btn_swim != null)
						btn_swim.OnClickUIItem -= BtnClick;
				if (btn_about != null)
						btn_about.OnClickUIItem -= BtnClick;
				if (btn_gameCenter != null)
						btn_gameCenter.OnClickUIItem -= BtnGCLeaderbords;
				if (btn_removeAds != null)
						btn_removeAds.OnClickUIItem -= BtnRemoveAds;
				if (btn_moreApps != null) {
						btn_moreApps.OnClickUIItem -= BtnChartboostMoreApp;
						Chartboost.didCacheMoreApps -= DidCacheMoreApps;
				}
				PlayerAttributes.Instance.OnChangeAds -= DidChangedAds;
		}
	
		private void DidCacheMoreApps (CBLocation loc)
		{
				btn_moreApps.gameObject.SetActive (Chartboost.hasMoreApps (loc));
		}
		
		private void DidChangedAds (PlayerAttributes attr)
		{
				btn_removeAds.gameObject.SetActive (attr.IsAds);
		}
	
		void BtnGCLeaderbords (tk2dUIItem item)
		{
				GameCenterSingletone.Instance.ShowLeaderboard (LeaderboardType.AllLeaderboards);
		}
		
		protected override void BackClick (tk2dUIItem item)
		{
				// Only a real click quits. A call with a null item does nothing.
				if (item != null)
						Application.Quit ();
		}
		
		void BtnRemoveAds (tk2dUIItem item)
		{
				
				InAppsManager.Instance.purchase (InAppsManager.remove_ads);
		}
		
		void BtnChartboostMoreApp (tk2dUIItem item)
		{
				ThirdPartyController.Instance.ChartboostMoreApps ();
		}
		
		
		
		void BtnClick (tk2dUIItem item)
		{
				// Items that match none of these buttons are ignored.
				if (item.Equals (btn_howToPlay)) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.HowToPlay));
				} else if (item.Equals (btn_about)) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.About));
				} else if (item.Equals (btn_swim)) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.GamePlayMode));
				} else if (item.Equals (btn_settings)) {
						UINavigationController.Instance.PushViewController (ControllersArchive.GetByType (ControllerTypes.Settings));
				}
		}

		public override void viewDidDisappear (bool animated)
		{
				base.viewDidDisappear(animated);
				ThirdPartyController.Instance.RevMobBanner(true);
		}
}
