/// <summary>
/// The state of the level being played, shared by every script. A level runs FadeIn (set by the
/// spawn controllers), Intro (SceneFader), EarlyTutorial (HUDController, when the level has an intro
/// tutorial), PrePlay (TutorialManager), ShortPause and Playing (the sleepwalker's state), then
/// Losing and GameOver, or YouWin (GoalTrigger) and Outro (SceneFader), and FadeOut (IngameMenu),
/// after which SceneFader loads the next scene. Outside levels it is Overworld (SceneManager sets it
/// on every load).
/// </summary>
public static class WorldState {
	public enum State {
		Overworld,
		Intro,
		FadeIn,
		EarlyTutorial,
		PrePlay,
		ShortPause,
		Playing,
		Losing,
		Outro,
		YouWin,
		GameOver,
		FadeOut,
	}

	public enum SubState {
		None,
		OnTheWayToDestruction,
	}

	public static State CurrentState { get; private set; }

	public static SubState CurrentSubState { get; private set; }

	public static void SetState(State state) {
		CurrentState = state;
	}

	public static void SetSubState(SubState subState) {
		CurrentSubState = subState;
	}
}
