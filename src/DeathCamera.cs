using UnityEngine;

public class DeathCamera : Script {

	private float lastTime;
	private float endTime;

	public float maxBloomIntensity = 1.6f;
	public float secondsToMaxBloomIntensity = 2;

	private Bloom bloomScript;
	private float currentbloomIntensity;

	private Color ambientLightEnd = new Color(120f/255f,120f/255f,120f/255f);	//0.47058824,0.47058824,0.47058824
	private Color ambientLightStart;
	private Animation backgroundEye;

	public AudioSource backToRealitySource;
	public AudioSource bellSource;
	private bool backToRealitysoundStarted;
	private bool bellSourceStarted;

	void Awake () {
		bloomScript = Camera.main.GetComponent<Bloom>();

		currentbloomIntensity = bloomScript.bloomIntensity;

		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if(t.name == "bg_eye_open") {
				backgroundEye = t.GetComponent<Animation>();
				break;
			}
		}
		ambientLightStart = RenderSettings.ambientLight;

		backToRealitysoundStarted = false;
		bellSourceStarted = false;
	}
	
	void Update () {
		if(SleepwalkerState.CurrentState == SleepwalkerState.State.Dead) {

			if(!backgroundEye.isPlaying) {
				backgroundEye.Play();
				
				if(backToRealitySource != null && !backToRealitysoundStarted) {
					backToRealitySource.Play();
					backToRealitysoundStarted = true;
				}			
			}

			if (bellSource != null && backToRealitysoundStarted && !backToRealitySource.isPlaying && !bellSourceStarted) {
				bellSource.Play();
				bellSourceStarted = true;
			}

			lastTime = Time.time;

			if(endTime == 0) {
				endTime = Time.time + secondsToMaxBloomIntensity;
			}

			float lerpAmount = (lastTime - (endTime-secondsToMaxBloomIntensity))/ secondsToMaxBloomIntensity;

			// The first frame past endTime still applies, with lerpAmount clamped to 1 by Lerp.
			if(endTime >= lastTime - Time.deltaTime) {
				if (bloomScript.enabled)
					bloomScript.bloomIntensity = Mathf.Lerp(currentbloomIntensity, maxBloomIntensity, lerpAmount);
				RenderSettings.ambientLight = Color.Lerp(ambientLightStart, ambientLightEnd, lerpAmount);
			}
		}
	}
}
