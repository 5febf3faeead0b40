/*
 * Raises the bed's glow intensity while the sleepwalker is within maxDistance of the bed. The
 * intensity rises linearly from the glow's starting value to maxGlowIntensity at zero distance.
 */
using UnityEngine;

public class BedGlow : Script {
    private float minDistance;
    private float maxDistance = 5f;
    private GlowEffect bedGlow;
    private GameObject sleepwalker;
    private GameObject bed;
    private Transform sleepwalkerTransform;
    private Transform bedTransform;
    private float startBedGlowIntensity;
    private float maxGamma = 150f;
    private float maxGlowIntensity = 5f;


    private void Start() {
        bedGlow = GetComponent<GlowEffect>();
        startBedGlowIntensity = bedGlow.glowIntensity;
        sleepwalker = GameObject.FindGameObjectWithTag("Sleepwalker");
        bed = GameObject.FindGameObjectWithTag("Bed");

        if (sleepwalker != null) {
            sleepwalkerTransform = sleepwalker.transform;
        }
        if (bed != null) {
            bedTransform = bed.transform;
        }
    }

    void Update() {
        if (bedGlow != null) {
            float distance = Vector3.Distance(sleepwalkerTransform.position, bedTransform.position);
            // Outside maxDistance the intensity is not reset, so it stays at its last value.
            if (distance <= maxDistance) {
                // minDistance stays 0, so totalRate is 5. At distance 2 with a starting intensity
                // of 1, the glow becomes 1 + (4 / 5) × 3 = 3.4.
                float totalRate = maxDistance - minDistance;
                float currentRate = maxDistance - distance;
                float newGamma = (maxGamma / totalRate) * currentRate;
                newGamma = Mathf.Clamp(newGamma, 0, 255);

                float newIntensity = ((maxGlowIntensity - startBedGlowIntensity) / totalRate) * currentRate;
                bedGlow.glowIntensity = startBedGlowIntensity + newIntensity;
            }
        }
    }
}
