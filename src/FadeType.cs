/// <summary>
/// What a cutscene part does on the way to the next part.
/// </summary>
public enum FadeType {
	FadeScreenIn,
	FadeScreenOut,
	FadeSoundIn,
	FadeSoundOut,
	Movement,
}
