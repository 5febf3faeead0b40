/*
 * Flips global sound on or off by muting the listener, and saves the choice in the configuration.
 */
using UnityEngine;

public static class AudioManager {

	public static bool active = true;

	public static void ToggleSound()
	{
		active = !active;
		AudioListener.volume = active ? 1 : 0;
		PersistenceManager.Configuration.SetBool(InitializeGame.AUDIO_KEY, active);
	}

}
