/// <summary>
/// What the player stands on.
/// </summary>
public enum GroundState {
	Floor,
	Slope,
	Stairs,
}
