using UnityEngine;

/// <summary>
/// Pause and fast forward, both kept in Time.timeScale: 0 while the menu pauses the game,
/// FAST_FORWARD_SCALE while fast forward is held, 1 otherwise.
/// </summary>
public static class TimeManager {
	public enum State {
		Paused,
		Unpaused,
	}

	private const float FAST_FORWARD_SCALE = 3f;

	public static State CurrentState {
		get { return IsPaused ? State.Paused : State.Unpaused; }
	}

	public static bool IsPaused {
		get { return Time.timeScale == 0f; }
	}

	/// <summary>
	/// Pausing stops game time; resuming returns to normal speed.
	/// </summary>
	public static bool MenuPause {
		get { return IsPaused; }
		set { Time.timeScale = value ? 0f : 1f; }
	}

	/// <summary>
	/// Has no effect while paused.
	/// </summary>
	public static bool FastForward {
		get { return Time.timeScale > 1f; }
		set {
			if (!IsPaused) {
				Time.timeScale = value ? FAST_FORWARD_SCALE : 1f;
			}
		}
	}

	/// <summary>
	/// Audio pitch that follows the time scale.
	/// </summary>
	public static float Pitch {
		get { return Time.timeScale; }
	}
}
