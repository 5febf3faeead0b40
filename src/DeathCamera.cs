/*
 * While the sleepwalker is dead, plays the background eye animation and a one-off sound, then a
 * bell once that sound ends. Over secondsToMaxBloomIntensity it also raises bloom to
 * maxBloomIntensity and moves the ambient light to a fixed grey.
 */
using UnityEngine;

public class DeathCamera : Script {

	private float lastTime;
	private float endTime;

	public float maxBloomIntensity = 1.6f;
	public float secondsToMaxBloomIntensity = 2;

	private Bloom bloomScript;
	private float startBloomIntensity;

	private Color ambientLightEnd = new Color(120f/255f,120f/255f,120f/255f);	//0.47058824,0.47058824,0.47058824
	private Color ambientLightStart;
	private Animation backgroundEye;

	public AudioSource backToRealitySource;
	public AudioSource bellSource;
	private bool backToRealitySoundStarted;
	private bool bellSourceStarted;

	void Awake () {
		bloomScript = Camera.main.GetComponent<Bloom>();

		startBloomIntensity = bloomScript.bloomIntensity;

		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if(t.name == "bg_eye_open") {
				backgroundEye = t.GetComponent<Animation>();
				break;
			}
		}
		ambientLightStart = RenderSettings.ambientLight;

		backToRealitySoundStarted = false;
		bellSourceStarted = false;
	}
	
	void Update () {
		if(SleepwalkerState.CurrentState == SleepwalkerState.State.Dead) {

			// The eye animation restarts whenever it stops, but the sound starts only once.
			if(!backgroundEye.isPlaying) {
				backgroundEye.Play();
				
				if(backToRealitySource != null && !backToRealitySoundStarted) {
					backToRealitySource.Play();
					backToRealitySoundStarted = true;
				}			
			}

			if (bellSource != null && backToRealitySoundStarted && !backToRealitySource.isPlaying && !bellSourceStarted) {
				bellSource.Play();
				bellSourceStarted = true;
			}

			lastTime = Time.time;

			// Zero marks that the ramp has not started; the first dead frame fixes its end.
			if(endTime == 0) {
				endTime = Time.time + secondsToMaxBloomIntensity;
			}

			// Fraction of the ramp elapsed: with 2 seconds, one second after the first dead frame
			// gives 0.5.
			float lerpAmount = (lastTime - (endTime-secondsToMaxBloomIntensity))/ secondsToMaxBloomIntensity;

			// The first frame past endTime still applies, with lerpAmount clamped to 1 by Lerp.
			if(endTime >= lastTime - Time.deltaTime) {
				// Bloom only changes while its component is enabled, so a disabled effect keeps
				// its value.
				if (bloomScript.enabled)
					bloomScript.bloomIntensity = Mathf.Lerp(startBloomIntensity, maxBloomIntensity, lerpAmount);
				RenderSettings.ambientLight = Color.Lerp(ambientLightStart, ambientLightEnd, lerpAmount);
			}
		}
	}
}
