/*
 * Plays this object's bird call at random intervals while any bird of the chosen fowl type is on
 * screen. When none is visible, the volume fades toward 30% of its starting level at fadeSpeed per
 * second. Birds are gathered once in Start as the root transforms of the matching flying objects.
 */
using UnityEngine;

[ RequireComponent( typeof ( AudioSource ) ) ]
public class BirdSounds : MonoBehaviour {
	public FowlType fowlType;
	public float fadeSpeed = 1f;
	public float minimumDelay = 8f;
	public float maximumDelay = 16f;
	private Transform[] birds;
	private AudioSource audioSource;
	private float volume;
	private float nextSound;

	private void Start() {
		birds = FindObjectsOfType<ObjectRandomFlying>().Where(b => b.fowlType == fowlType).Select(b => b.transform.root).ToArray();
		audioSource = audio;
		volume = audioSource.volume;
	}

	private void Update() {
		float target;
		if (AnyBirdVisible()) {
			HandlePlaySound();
			target = volume;
		} else {
			target = volume * 0.3f;
		}
		audioSource.volume = Mathf.MoveTowards(audioSource.volume, target, fadeSpeed * Time.deltaTime);
	}

	private void HandlePlaySound() {
		// nextSound starts at zero, so the first visible frame plays at once. Later calls then
		// wait 8 to 16 seconds with the default delays.
		if (Time.time > nextSound) {
			audioSource.Play();
			nextSound = Time.time + Random.Range(minimumDelay, maximumDelay);
		}
	}

	private bool AnyBirdVisible() {
		foreach (Transform bird in birds) {
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(bird.position);
			if (screenPoint.x >= 0f && screenPoint.x <= Screen.width && screenPoint.y >= 0f && screenPoint.y <= Screen.height) {
				return true;
			}
		}
		return false;
	}
}
