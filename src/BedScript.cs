/*
 * Dims the scene's ambient light and widens and brightens a spotlight as the sleepwalker nears
 * this object, measuring distance on the ground plane only. The original ambient colour is saved
 * in Start, so each frame scales from that colour and not from the previous frame's result.
 */
using UnityEngine;

public class BedScript : Script {
	public Light spotlight;
	private Transform sleepwalkerTransform;
	private Color ambientColor;
	public float maxRadius = 6f;
	public float minRadius = 2f;
	public float maxLightIntensity = 1.75f;
	public float maxLightSpotAngle = 60f;

	private void Start() {
		GameObject sleepwalker = GameObject.FindGameObjectWithTag("Sleepwalker");
		if (sleepwalker != null) {
			sleepwalkerTransform = sleepwalker.transform;
		}
		ambientColor = RenderSettings.ambientLight;
	}

	private void Update() {
		Vector2 sleepwalkerPosition;
		sleepwalkerPosition.x = sleepwalkerTransform.position.x;
		sleepwalkerPosition.y = sleepwalkerTransform.position.z;
		Vector2 bedPosition;
		bedPosition.x = Transform.position.x;
		bedPosition.y = Transform.position.z;
		// Height is ignored. With maxRadius 6, minRadius 2 and distance 4 the ratio is 0.5, which
		// gives intensity 0.875, spot angle 30 and half the ambient brightness.
		float distance = Vector2.Distance(sleepwalkerPosition, bedPosition);
		// Beyond maxRadius nothing is written, so the light and ambient colour keep their last
		// values.
		if (distance > maxRadius) {
			return;
		}
		if (distance <= minRadius) {
			distance = minRadius;
		}
		float ratio = (maxRadius - distance) / (maxRadius - minRadius);
		float ambientFactor = 1f - ratio;
		float intensity = maxLightIntensity * ratio;
		float spotAngle = maxLightSpotAngle * ratio;
		Color color;
		color.a = ambientColor.a;
		color.r = ambientColor.r * ambientFactor;
		color.g = ambientColor.g * ambientFactor;
		color.b = ambientColor.b * ambientFactor;
		spotlight.intensity = intensity;
		spotlight.spotAngle = spotAngle;
		RenderSettings.ambientLight = color;
	}

	private float Interpolate(float minValue, float maxValue, float minRange, float maxRange, float currentRange) {
		if (currentRange > maxRange) {
			return maxValue;
		}
		if (currentRange <= minRange) {
			currentRange = minRange;
		}
		float ratio = (maxRange - currentRange) / (maxRange - minRange);
		return maxValue * ratio;
	}
}
