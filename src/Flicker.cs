/*
 * Drives the light's intensity between the two limits with Perlin noise, but only while the light
 * is on and no animation is playing.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
    
    public float minIntensity = 1.5f;
    public float maxIntensity = 2f;
    
    private float noiseOffset = 0;
    
    private void Start() {
        // A random row in the noise field lets separate instances flicker differently.
        noiseOffset = Random.Range(0f, 65535f);
    }
    
    private void Update() {
        if (light.enabled && !animation.isPlaying) {
            float t = Mathf.PerlinNoise(noiseOffset, Time.time * 5);
            light.intensity = Mathf.Lerp(minIntensity, maxIntensity, t);
        }
    }
    
}
