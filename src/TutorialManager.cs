using UnityEngine;

/// <summary>
/// The level's tutorials. A level with an intro tutorial shows it after the intro camera flight
/// (HUDController sets EarlyTutorial and calls StartIntroTutorial); a tap, click or key press then
/// hides it and the level goes on to PrePlay.
/// </summary>
public class TutorialManager : MonoBehaviour {
	/// <summary>
	/// The level's tutorial manager; null in scenes without one.
	/// </summary>
	public static TutorialManager Instance { get; private set; }

	public Tutorial introTutorial;

	private int introStartFrame;

	void Awake() {
		Instance = this;
	}

	public void StartIntroTutorial() {
		introTutorial.isActive = true;
		introStartFrame = Time.frameCount;
	}

	/// <summary>
	/// Lets the player spawn: PlayerSpawnController starts its jump in PrePlay.
	/// </summary>
	public static void StartPreplay() {
		WorldState.SetState(WorldState.State.PrePlay);
	}

	void Update() {
		// The input that started the tutorial does not also end it.
		if (introTutorial != null && introTutorial.isActive && Time.frameCount > introStartFrame && Dismissed()) {
			introTutorial.isActive = false;
			StartPreplay();
		}
	}

	private static bool Dismissed() {
		return Input.anyKeyDown || Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
	}
}
