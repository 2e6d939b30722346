/// <summary>
/// The four race boards, indexed like SwimmingStyle, then the view that lists them all.
/// </summary>
public enum LeaderboardType {
	Backstroke,
	Breaststroke,
	Butterfly,
	Freestyle,
	AllLeaderboards
}
