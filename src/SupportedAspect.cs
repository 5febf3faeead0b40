/// <summary>
/// The screen aspects the GUI is laid out for; the values are GUIScaleUtility's indices.
/// </summary>
public enum SupportedAspect {
	A4x3 = 0,
	A16x10 = 1,
}
