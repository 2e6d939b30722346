/// <summary>
/// Stroke of a lap. Arrays indexed by the style (names, leaderboards, world records) follow this
/// order.
/// </summary>
public enum SwimmingStyle {
	Backstroke,
	Breaststroke,
	Butterfly,
	Freestyle
}
