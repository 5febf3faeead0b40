/*
 * During the outro, switches the global light to night once. Over secondsToFullSleep it raises the
 * spotlight to intensity 6, makes the night sky plane opaque, brings the light beam's tint alpha
 * to 114/255 and darkens the ambient light. Start values are read in Awake, so they are whatever
 * the scene holds then.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour {
	private float lastTime;
	private float endTime;

	private Color ambientEnd = new Color(19f/255f,19f/255f,19f/255f);

	public float secondsToFullSleep = 2;
	
	private Color ambientStart;

	private float spotlightIntensityStart;
	private float spotlightIntensityEnd = 6;

	private Color nightSkyPlaneStart;
	private Color nightSkyPlaneEnd;

	private Transform nightSkyPlane;

	private Color lightbeamStart;
	private Color lightbeamEnd;

	private Transform lightbeam;

	private Light spotlight;
	
	private GlobalLight globalLight;

	void Awake () {
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if (t.name == "NightSkyPlane") {
				nightSkyPlane = t;
				break;
			}
		}

		spotlight = GameObject.Find("Spotlight").GetComponent<Light>();
		spotlightIntensityStart = spotlight ? spotlight.intensity : 0;

		lightbeam = GameObject.Find("light_beam").transform;

		ambientStart = RenderSettings.ambientLight;

		// Start and end colours differ only in alpha, so only opacity changes.
		nightSkyPlaneStart = nightSkyPlane.renderer.material.color;
		nightSkyPlaneEnd = nightSkyPlane.renderer.material.color;
		nightSkyPlaneEnd.a = 1f;

		lightbeamStart = lightbeam.renderer.material.GetColor("_TintColor");
		lightbeamEnd = lightbeam.renderer.material.GetColor("_TintColor");
		lightbeamEnd.a= 114f/255f;
	}

	void Start() {
		globalLight = FindObjectOfType<GlobalLight>();
	}

	void Update () {
		if(WorldState.CurrentState == WorldState.State.Outro) {
			lastTime = Time.time;

			// Zero marks that the outro fade has not started; the first Outro frame sets it.
			if(endTime == 0) {
				endTime = Time.time + secondsToFullSleep;
				globalLight.State = GlobalLight.LightState.Night;
			}
			// Updates stop once endTime passes, so values stay at the last frame applied at or
			// before it.
			if(endTime >= lastTime) {
			// With 2 seconds, half a second into the outro gives 0.25.
			float lerpAmount = (lastTime - (endTime-secondsToFullSleep))/ secondsToFullSleep;

				if(spotlight)
					spotlight.intensity = Mathf.Lerp(spotlightIntensityStart, spotlightIntensityEnd, lerpAmount);
				if(nightSkyPlane)
					nightSkyPlane.renderer.material.color = Color.Lerp(nightSkyPlaneStart, nightSkyPlaneEnd, lerpAmount);
				if(lightbeam)
					lightbeam.renderer.material.SetColor("_TintColor", Color.Lerp(lightbeamStart, lightbeamEnd, lerpAmount));

				RenderSettings.ambientLight = Color.Lerp(ambientStart, ambientEnd, lerpAmount);
			}
		}
	}
}
