/*
 * Plays the attached audio once, wait seconds of game time after Awake.
 */
using UnityEngine;

public class SoundDelay : Script {
	private bool played;
	private float waitUntill;
	public float wait = 1.0f;

	void Awake () {
		waitUntill = Time.time + wait;
		played = false;
	}
	
	void Update () {
		if(!played && Time.time >= waitUntill) {
			played = true;
			Audio.Play();
		}
	}
}
