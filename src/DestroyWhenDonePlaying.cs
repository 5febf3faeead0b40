/*
 * Destroys its object once its AudioSource has stopped playing; AudioHolder makes one-shot sound
 * objects with it.
 */
using UnityEngine;

public class DestroyWhenDonePlaying : MonoBehaviour
{
	void Update() {
		if (!audio.isPlaying) {
			Destroy(gameObject);
		}
	}
}
