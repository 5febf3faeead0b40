/// <summary>
/// Why a level was left, for analytics.
/// </summary>
public enum LevelEndReason {
	Completed,
	Retry,
	MainMenu,
	Quit,
}
