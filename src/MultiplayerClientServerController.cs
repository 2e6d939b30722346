/*
 * Runs the multiplayer lobby screen. Setting popUpType switches which content panel is visible and
 * either starts hosting or refreshes the host list. Network events then move the screen to the
 * client or lost panel, refill the player-name slots and, once a room starts, load the game. The
 * race-info button opens MultiplayerRaceInfoController with this screen's level table, and that
 * controller reports the chosen level back through OnLevelSettingsChoosed. The choice is kept in
 * PlayerAttributes.StageChoosed for the swim button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MultiplayerClientServerController : BaseBehaviourScript {

	/// <summary>
	/// Each value's number is also the index of its panel in content, and MAX only serves as the
	/// bound in popUpType's setter.
	/// </summary>
	public enum Type {
		Search	= 0,
		Server	= 1,
		Client	= 2,
		Lost	= 3,
		
		MAX
	}

	/// <summary>
	/// Maps level id to style label; built in Start and handed by reference to the race-info
	/// screen, so both screens index the same key set.
	/// </summary>
	private Dictionary<int, string>levelsInfo;

	#region Serialize Variable

	[SerializeField]
	private GameObject[] 			content;
	[SerializeField]
	private tk2dUIItem 				btn_shop;
	[SerializeField]
	private tk2dUIItem 				btn_swim;
	[SerializeField]
	private tk2dUIItem 				btn_raceInfo;
	[SerializeField]
	private tk2dUIItem 				btn_cancel;
	[SerializeField]
	private tk2dUIItem 				btn_exit;
	[SerializeField]
	private tk2dTextMesh[] 			tm_names;
	[SerializeField]
	private tk2dSprite 				spr_promotion;
	#endregion

	#region Property

	/// <summary>
	/// Write-only: shows only content[value] and hides the rest; a value at or above MAX skips the
	/// loop and changes no panel. Client and Lost only switch panels.
	/// </summary>
	public Type popUpType 		{ set {
			for (int i = 0; i < content.Length && (int)value < (int)Type.MAX; i++) {
				content[i].SetActive((int)value == i);
			}
			switch (value) {
			case Type.Server	:
				NetworkManager.Instance.StartServer();
				// Subscribed only when hosting, and removed again when the race starts from the
				// swim button or the room is left.
				NetworkManager.Instance.OnPlayerStateChange += OnPlayerStateChange;
				break;
			case Type.Search	:
				NetworkManager.Instance.RefreshHostList();
				break;
			}
		}
	}

	#endregion

	#region Template

	/// <summary>
	/// These two handlers stay subscribed for the object's lifetime, not just while enabled, and
	/// are removed in OnDestroy.
	/// </summary>
	protected override void Start() {
		base.Start();
		NetworkManager.Instance.OnStateChange	+= OnNetworkStateChange;
		NetworkManager.Instance.OnStartRoom		+= OnStartRoom;

		levelsInfo		= new Dictionary<int, string>();
		levelsInfo.Add(0, "Freestyle");
		levelsInfo.Add(1, "Breast Stroke");
		levelsInfo.Add(2, "Butterfly");
		levelsInfo.Add(3, "Back Stroke");
		levelsInfo.Add(4, " Individual Medley");
		levelsInfo.Add(5, "Freestyle");
		levelsInfo.Add(8, "Breast Stroke");
		levelsInfo.Add(6, "Butterfly");
		levelsInfo.Add(7, "Back Stroke");
		levelsInfo.Add(9, " Individual Medley");

		// Picks the dictionary's first key so StageChoosed and the race-info labels hold a valid
		// level before the player picks one.
		OnLevelSettingsChoosed(levelsInfo.Keys.ToArray()[0]);
	}

	/// <summary>
	/// The promotion badge appears only once ShopPromotionIndex reaches 2, and the counter is reset
	/// to 0 at that point.
	/// </summary>
	private void checkShopPromotion() {	
		spr_promotion.gameObject.SetActive(false);
		if (PlayerAttributes.ShopPromotionIndex >= 2) {
			PlayerAttributes.ShopPromotionIndex = 0;
			// Shown at scale zero first (a tween on a hidden object never runs), so the badge grows from nothing.
			spr_promotion.gameObject.SetActive(true);
			spr_promotion.transform.localScale = Vector3.zero;
			iTween.ScaleTo(spr_promotion.gameObject, iTween.Hash("delay", 0.3f,  "easetype", iTween.EaseType.easeOutBack, "scale", Vector3.one, "time", 0.5f));
		}
	}

	protected override void OnEnable() {
		base.OnEnable();

		PlayerAttributes.GameMode = GamePlayMode.Multiplayer;
		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_cancel != null) {
			btn_cancel		.OnClickUIItem 		+= BackClick;
		}
		if (btn_exit != null) {
			btn_exit		.OnClickUIItem 		+= BackClick;
		}
		if (btn_swim != null) {
			btn_swim		.OnClickUIItem 		+= ButtonClick;
		}
		if (btn_raceInfo != null) {
			btn_raceInfo	.OnClickUIItem 		+= ButtonClick;
		}
		// Called with a default player just to refill the name slots from the current player list
		// whenever the screen appears.
		OnPlayerStateChange(default(NetworkPlayer), NetworkManager.State.Connected);
		// Drops the forwarding handler that ButtonClick adds when the shop is opened, so item
		// upgrades are sent to the network only while the shop is shown.
		PlayerAttributes.Instance.OnChangeItemLevel -= DidChangeItemLevel;
		checkShopPromotion();
	}

	protected override void OnDisable() {
		base.OnDisable();

		if (btn_shop != null) {
			btn_shop		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_cancel != null) {
			btn_cancel		.OnClickUIItem 		-= BackClick;
		}
		if (btn_exit != null) {
			btn_exit		.OnClickUIItem 		-= BackClick;
		}
		if (btn_swim != null) {
			btn_swim		.OnClickUIItem 		-= ButtonClick;
		}
		if (btn_raceInfo != null) {
			btn_raceInfo	.OnClickUIItem 		-= ButtonClick;
		}
	}

	/// <summary>
	/// Instance_NoCreate is checked first so unsubscribing during teardown does not go through
	/// Instance.
	/// </summary>
	public void OnDestroy() {
		if (NetworkManager.Instance_NoCreate != null) {
			NetworkManager.Instance.OnStateChange	-= OnNetworkStateChange;
			NetworkManager.Instance.OnStartRoom		-= OnStartRoom;
		}
	}

	#endregion

	#region Function

	/// <summary>
	/// Pushes the local player's upgraded items to the network after any item level change.
	/// </summary>
	private void DidChangeItemLevel(PlayerAttributes attr, UpgradeItems item) {
		NetworkManager.Instance.UpdateItems();
	}
	private void OnNetworkStateChange(NetworkManager.State state) {
		switch (state) {
		case NetworkManager.State.Client		:
			popUpType														= Type.Client;
			break;
		case NetworkManager.State.Disconected	:
			popUpType														= Type.Lost;
			break;
		}
	}

	/// <summary>
	/// Raised by NetworkManager when a room starts: applies the room's level, blocks UI input,
	/// records Game as the target scene and loads the loading scene.
	/// </summary>
	private void OnStartRoom(int level) {
		OnLevelSettingsChoosed(level);
		tk2dUIManager.Instance.InputEnabled									= false;
		LoadSceneManager.SceneId											= (int)ScenesId.Game;
		Application.LoadLevel((int)ScenesId.LoadScene);
	}

	/// <summary>
	/// level must be a key of levelsInfo, or the lookup throws; e.g. level 3 gives "Back Stroke"
	/// and "&lt;lapsCount&gt; laps" from the stage settings.
	/// </summary>
	private void OnLevelSettingsChoosed(int level) {
		StageVal stage														= PlayerAttributes.Instance.GetStageValue(level);
		PlayerAttributes.StageChoosed 										= stage;

		// Expects child objects named tm_style and tm_laps under the race-info button.
		tk2dTextMesh tm														= btn_raceInfo.transform.FindChild("tm_style").GetComponent<tk2dTextMesh>();
		tm		  															.text = levelsInfo[level];
		tm																	= btn_raceInfo.transform.FindChild("tm_laps").GetComponent<tk2dTextMesh>();
		tm		  															.text = stage.settings.lapsCount + " laps";
	}

	#endregion

	#region ButtonCallback

	/// <summary>
	/// Leaving the lobby stops name-slot updates and disconnects, whatever panel is showing.
	/// </summary>
	protected override void BackClick (tk2dUIItem item)
	{
		base.BackClick (item);
		NetworkManager.Instance.OnPlayerStateChange						-= OnPlayerStateChange;
		NetworkManager.Instance.Disconnect();
	}

	protected void ButtonClick (tk2dUIItem item)
	{
		if (btn_shop == item) {
			UINavigationController.Instance.PushViewController(ControllersArchive.GetByType(ControllerTypes.UpgradeShop), true);
			// Subscribed on each shop visit and removed in OnEnable when this screen returns.
			PlayerAttributes.Instance.OnChangeItemLevel			+= DidChangeItemLevel;
		} else if (btn_raceInfo == item) {
			MultiplayerRaceInfoController controller 			= ControllersArchive.GetByType(ControllerTypes.MultiplayerRaceInfoController) as MultiplayerRaceInfoController;
			controller.levelsInfo								= levelsInfo;
			// The race-info screen clears its event after firing once, so each push adds one
			// handler that runs one time at most.
			controller.OnLevelSettingsChoosed					+= OnLevelSettingsChoosed;
			UINavigationController.Instance.PushViewController(controller, true);
		} else if (btn_swim == item) {
			// Unsubscribed before starting so the player list no longer drives the name slots once
			// the race begins.
			NetworkManager.Instance.OnPlayerStateChange			-= OnPlayerStateChange;
			NetworkManager.Instance.StartRoom(PlayerAttributes.StageChoosed.level);
		}
	}

	/// <summary>
	/// Slot i shows players entry i+1, skipping the first entry; e.g. 3 entries and 4 slots fill
	/// slots 0 and 1 and blank slots 2 and 3. Names are cut to 28 characters.
	/// </summary>
	private void OnPlayerStateChange(NetworkPlayer player, NetworkManager.State state) {
		NetworkManager.PlayerInfo[] infos						= NetworkManager.Instance.players.Values.ToArray();
		for (int i = 0; i < tm_names.Length; ++i) {
			string name = string.Empty;
			if (i + 1 <= infos.Length - 1) {
				name												= infos[i + 1].name;
				name												= name.Length > 28 ? name.Substring(0, 28) : name;
			}
			tm_names[i].text										= name;
		}
	}

	#endregion
}
