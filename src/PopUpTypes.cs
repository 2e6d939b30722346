/// <summary>
/// Race popups; PopUpNavigation's controllers array follows this order.
/// </summary>
public enum PopUpTypes {
	Pause,
	Exit,
	Win,
	WinChampionship,
	WinMultiplayer,
	Championship,
	Waiting,
	LostConnection
}
