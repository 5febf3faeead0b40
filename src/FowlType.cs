/*
 * The kinds of flying birds; BirdSounds plays its call while a bird of its kind is on screen.
 */
public enum FowlType
{
	Seagull,
	Pigeon,
	Crow,
}
