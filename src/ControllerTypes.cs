/// <summary>
/// Menu screens; ControllersArchive's controllers array follows this order.
/// </summary>
public enum ControllerTypes {
	GamePlayMode,
	PracticeMode,
	ChampionShipMode,
	WorldFinalMode,
	MultiplayerMode,
	MultiplayerCreateSearch,
	MultiplayerRaceInfoController,
	UpgradeShop,
	MoreCoins,
	Settings,
	About,
	HowToPlay
}
