/// <summary>
/// Sprite states of the best-couple mark ball (the same states ScoreKeeper sets by number: 0
/// hidden, 1 waiting, 2 couple, 3 best couple).
/// </summary>
public static class PackedMarkball
{
	public enum State
	{
		Waiting = 1,	// まだのベストカップル
		Fired = 2,
		InJuliet = 3,	// ベストカップル
	}
}
