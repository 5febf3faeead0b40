/*
 * Turns the camera's bloom, colour correction and vignette effects on or off to match
 * QualityManager settings. Refresh can be called again when those settings change, and absent
 * effects are skipped.
 */
using UnityEngine;

public class FullscreenEffects : Script {
	private Bloom bloom;
	private ColorCorrectionCurves colorCorrectionCurves;
	private Vignetting highQualityVignetting;
	private GameObject lowQualityVignetting;

	void Awake () {
		GetScreenEffects();
		Refresh();
	}

	public void Refresh() {
		if(bloom != null)
			bloom.enabled = QualityManager.Instance.Bloom;
		if(colorCorrectionCurves != null)
			colorCorrectionCurves.enabled = QualityManager.Instance.ColorCorrectionCurvesEnabled;
		if(highQualityVignetting != null)
			highQualityVignetting.enabled = QualityManager.Instance.HighQualityVignettingEnabled;

		// The low-quality vignette child shows only when the high-quality vignette is off and the
		// low-quality setting is on.
		if(lowQualityVignetting != null) {
			if(QualityManager.Instance.HighQualityVignettingEnabled) {
				lowQualityVignetting.SetActive(false);
			}
			else {
				lowQualityVignetting.SetActive(QualityManager.Instance.LowQualityVignettingEnabled);
			}
		}
	}

	private void GetScreenEffects() {
		bloom = GetComponent<Bloom>();
		colorCorrectionCurves = GetComponent<ColorCorrectionCurves>();
		highQualityVignetting = GetComponent<Vignetting>();
		Transform lqVignette = transform.FindChild("Vignette");

		if(lqVignette != null) {
			lowQualityVignetting = lqVignette.gameObject;
		}
	}
}
