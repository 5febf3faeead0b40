/// <summary>
/// What the player's input asks for.
/// </summary>
public enum InputState {
	Idle,
	FreeMovement,
	Interact,
}
