using UnityEngine;

/// <summary>
/// A hint to the player: its child objects are shown while it is active.
/// </summary>
public class Tutorial : MonoBehaviour {
	public bool isActive;

	void Update() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(isActive);
		}
	}
}
