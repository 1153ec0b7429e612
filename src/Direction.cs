/// <summary>
/// The four facings used for slash aim, block sides and staggering.
/// </summary>
public enum Direction {
	LEFT,
	RIGHT,
	UP,
	DOWN
}
