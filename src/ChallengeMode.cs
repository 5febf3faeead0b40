/*
 * Shows or hides its game object once on Awake by difficulty: Normal objects only outside hard
 * mode, Hard objects only in it, and Any always.
 */
using UnityEngine;

public class ChallengeMode : MonoBehaviour {

	public enum Difficulty {Any, Normal, Hard}
	public Difficulty enabledInMode;

	void Awake() {
		SetEnabled();
	}

	void SetEnabled() {
		gameObject.SetActive(CheckEnabled());
	}

	public bool CheckEnabled() {
		switch (enabledInMode) {
		case Difficulty.Normal: if(SceneManager.Instance.IsHard) { return false; } else { return true; }
		case Difficulty.Hard: if(!SceneManager.Instance.IsHard) { return false; } else { return true; }
		default: return true;
		}
	}
}
