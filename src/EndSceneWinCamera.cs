/*
 * During the Outro state, this fades the scene to night over secondsToFullSleep seconds. The
 * spotlight rises to intensity 6, both directional lights drop to zero, ambient light dims to a
 * dark grey, and the night sky plane and light beam move toward fixed alphas. Awake finds these
 * objects by name and records the starting values that Update interpolates from.
 */
using UnityEngine;

            
public class EndSceneWinCamera : MonoBehaviour {
    private float lastTime;
    private float endTime;
    private Color ambientStart;
    private float spotlightIntensityStart;
    private float primaryLightIntensityStart;
    private float secondaryLightIntensityStart;
    private Color nightSkyPlaneStart;
    private Color nightSkyPlaneEnd;
    private Color lightbeamStart;
    private Color lightbeamEnd;
    
    private Color ambientEnd = new Color(19/255f, 19/255f, 19/255f);
    private float spotlightIntensityEnd = 6;
    private Transform nightSkyPlane;
    private Light spotlight;
    private Transform lightbeam;
    private Light primaryLight;
    private Light secondaryLight;

    public float secondsToFullSleep = 2;

	void Awake () {
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if (t.name == "NightSkyPlane") {
				nightSkyPlane = t;
				break;
			}
		}
		spotlight = GameObject.Find("Spotlight").GetComponent<Light>();
		lightbeam = GameObject.Find("light_beam").transform;
		primaryLight = GameObject.Find("Directional light 1").GetComponent<Light>();
		secondaryLight = GameObject.Find("Directional light 2").GetComponent<Light>();
		
		// The spotlight is optional, and Update checks it before each use.
		spotlightIntensityStart = spotlight ? spotlight.intensity : 0;
		primaryLightIntensityStart = primaryLight.intensity;
		secondaryLightIntensityStart = secondaryLight.intensity;
		ambientStart = RenderSettings.ambientLight;
		nightSkyPlaneStart = nightSkyPlane.renderer.material.color;
		nightSkyPlaneEnd = nightSkyPlane.renderer.material.color;
		// The start and end colors differ only in alpha, so the lerp changes only transparency.
		nightSkyPlaneEnd.a = 1;
        lightbeamStart = lightbeam.renderer.material.GetColor("_TintColor");
        lightbeamEnd = lightbeam.renderer.material.GetColor("_TintColor");
        lightbeamEnd.a = 114f/255f;
		
	}
	
	void Update () {
        if(WorldState.CurrentState == WorldState.State.Outro) {
            lastTime = Time.time;
            // endTime being 0 marks the first Outro frame; the end time is fixed then and is not
            // reset afterwards.
            if (endTime == 0) {
                endTime = Time.time+secondsToFullSleep;
            }
            if(endTime >= lastTime) {
                // t is the fraction of time elapsed: with secondsToFullSleep at 2, one second into
                // Outro gives t = 0.5. Once Time.time passes endTime, updates stop and the last
                // values stay.
                float t = (lastTime - (endTime - secondsToFullSleep)) / secondsToFullSleep;
                if (spotlight) {
                    spotlight.intensity = Mathf.Lerp(spotlightIntensityStart, spotlightIntensityEnd, t);
                }
                primaryLight.intensity = Mathf.Lerp(primaryLightIntensityStart, 0, t);
                secondaryLight.intensity = Mathf.Lerp(secondaryLightIntensityStart, 0, t);
    		    if (nightSkyPlane) {
     		        nightSkyPlane.renderer.material.color = Color.Lerp(nightSkyPlaneStart, nightSkyPlaneEnd, t);
    		    }
    		    if (lightbeam) {
                    lightbeam.renderer.material.SetColor("_TintColor",Color.Lerp(lightbeamStart, lightbeamEnd, t));
    		    }
    			RenderSettings.ambientLight = Color.Lerp(ambientStart, ambientEnd, t);	
            }
        }
	}
}
