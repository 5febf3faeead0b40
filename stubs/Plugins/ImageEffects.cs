// Stand-in for the image effects of Unity's standard assets (Bloom, ColorCorrectionCurves, Vignetting,
// GlowEffect): camera components that hold their settings; nothing is rendered.
using UnityEngine;

public class Bloom : MonoBehaviour
{
	public float bloomIntensity = 0.5f;
}

public class ColorCorrectionCurves : MonoBehaviour
{
}

public class Vignetting : MonoBehaviour
{
}

public class GlowEffect : MonoBehaviour
{
	public float glowIntensity = 1.5f;
}
