/*
 * Lazily created singleton wrapping ad and sharing SDKs: it starts RevMob and caches Chartboost
 * more-apps on creation, toggles a RevMob top banner, shows Chartboost interstitials and
 * more-apps, and shares images to Instagram. UI input is disabled while Chartboost more-apps is
 * open and re-enabled by the close callback subscribed in the constructor.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;

public class ThirdPartyController {
	
#region Flurry + fb-id 

	private const string	FLURRY_ID = "";
	
	private const string	CB_AppId = "YOUR_CHARTBOOST_APP_ID";
	private const string	Cb_AppSecret = "YOUR_CHARTBOOST_APP_SECRET";
	
	private const string	FB_AppId = "YOUR_FACEBOOK_APP_ID";
	
	private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>()
	{
        {"Android", "YOUR_REVMOB_APP_ID"},
        {"IOS", "YOUR_REVMOB_APP_ID"}
	};
	private RevMob revmob = null;
	private RevMobBanner banner;

#endregion
	
	private static ThirdPartyController _instance = null;
	
	public static ThirdPartyController Instance
	{
		get {
			return _instance ?? (_instance = new ThirdPartyController());
			
		}
	}

	protected ThirdPartyController()
	{
		OnEnable();
		Chartboost.didCloseMoreApps += (obj) =>
		{
			tk2dUIManager.Instance.InputEnabled = true;
		};
	}

	/// <summary>
	/// Repeat calls start RevMob only once and cache more-apps only when none is cached.
	/// </summary>
	public void OnEnable()
	{
		if (revmob == null)
		{
			revmob = RevMob.Start(REVMOB_APP_IDS);
		}
		if (!Chartboost.hasMoreApps(CBLocation.Default)) {
			Chartboost.cacheMoreApps(CBLocation.Default);
		}
	}

	private void FlurryLogEvent(string eventName)
	{
		
	}
	
	public void RevMobBanner(bool visible)
	{
		// The banner shows only when ads are enabled; hiding releases it, so the next show creates
		// a new one.
		visible = visible && PlayerAttributes.Instance.IsAds;
		
		if (revmob == null) return;
		if (banner == null && !visible) return;
		
		// Banner is 39% of screen width and 10% of height, centred at the top: on 1000x500, w=390,
		// h=50, x=305.
		int w = (int)(Screen.width * 0.39f);
		int h = (int)(Screen.height * 0.1f);
		int x = (Screen.width - w) / 2;
		int y = 0;
		
		banner = banner ?? revmob.CreateBanner(RevMob.Position.Top, x, y, w, h);
		if (banner == null) return;
		if (visible) {
			banner.Show();
		} else {
			banner.Hide();	
			banner.Release();
			banner = null;
		}
	}

	public void InstaGramShare(Texture2D shareTexture)
	{
		// The handler unsubscribes itself on completion, so each share gets one result callback.
		SA_Singleton<AndroidInstagramManager>.instance.OnPostingCompleteAction += OnPostingCompleteAction;		
		SA_Singleton<AndroidInstagramManager>.instance.Share(shareTexture, string.Empty);
	}

	private void OnPostingCompleteAction(InstagramPostResult result)
	{
		SA_Singleton<AndroidInstagramManager>.instance.OnPostingCompleteAction -= OnPostingCompleteAction;		
		switch (result) {
		case InstagramPostResult.NO_APPLICATION_INSTALLED:
			UIAlertController.Show("Instagram unavailable. You need to install Instagram in your device in order to share this image.");
			break;
		}
	}

	public void ChartboostInterstitial()
	{
		Chartboost.showInterstitial(CBLocation.Default);
	}

	public void ChartboostMoreApps()
	{
		Chartboost.showMoreApps(CBLocation.Default);
		tk2dUIManager.Instance.InputEnabled = false;
	}
}
