/// <summary>
/// How well an opponent turns at a wall; the value is the whole seconds each turn costs it.
/// </summary>
public enum Turns {
	kBest		= 1,
	kAverage	= 2,
	kWorst		= 3
}
