/*
 * Checks the sound components: the mute toggle and its button, the music and danger loop following
 * the world state and game speed, bird calls tied to a bird on screen, a one-shot that outlives a
 * scene load, and delayed playback. Each test builds audio sources by hand and drives state
 * through the static managers. It then advances the host and reads volume, pitch and playing
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FxSoundTests : GameTest
{
	/// <summary>
	/// Each source gets a clip of the given name and length before the listed script types are
	/// added in order, so those scripts find the clip already set.
	/// </summary>
	static AudioSource Source(string name, float length, params System.Type[] scripts)
	{
		GameObject go = new GameObject(name, typeof(AudioSource));
		go.audio.clip = AudioClip.Create(name, length);
		foreach (System.Type t in scripts) go.AddComponent(t);
		return go.audio;
	}

	[Fact]
	public void SoundToggleMutesStoresAndShowsOnTheSoundButton()
	{
		AudioManager.active = true;
		AudioListener.volume = 1f;
		Sprite on = Sprite.Create(null, new Rect(), Vector2.zero), off = Sprite.Create(null, new Rect(), Vector2.zero);
		GameObject button = new GameObject("Sound", typeof(Image), typeof(Toggle));
		// The button is inactive during the first toggle, so the binding is off when the sound is
		// muted; activating it afterwards must still show the muted state.
		button.SetActive(false);
		ToggleImage image = button.AddComponent<ToggleImage>();
		image.onSprites = new[] { on };
		image.offSprites = new[] { off };
		button.AddComponent<SoundButtonBinding>();

		AudioManager.ToggleSound();
		button.SetActive(true);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(PersistenceManager.Configuration.GetBool(InitializeGame.AUDIO_KEY, true));
		Assert.False(button.GetComponent<Toggle>().isOn);
		Assert.Same(off, button.GetComponent<Image>().sprite);

		AudioManager.ToggleSound();
		// Deactivating and activating again makes the binding read the restored state, so the on
		// sprite must replace the off one.
		button.SetActive(false);
		button.SetActive(true);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(PersistenceManager.Configuration.GetBool(InitializeGame.AUDIO_KEY, false));
		Assert.Same(on, button.GetComponent<Image>().sprite);
		Assert.Empty(Host.Exceptions);
	}

	// The music plays; the danger loop sounds only on the way to destruction; once playing, every
	// source's pitch follows the game speed.
	[Fact]
	public void MusicPlaysAndTheDangerLoopFollowsTheWorld()
	{
		WorldState.SetState(WorldState.State.PrePlay);
		WorldState.SetSubState(WorldState.SubState.None);
		GameObject go = new GameObject("Music", typeof(AudioSource));
		WorldMusicPlayer music = go.AddComponent<WorldMusicPlayer>();
		music.mainMusic = AudioClip.Create("main", 60f);
		music.dangerSound = AudioClip.Create("danger", 2f);
		music.dangerVolume = 0.8f;
		AudioSource other = Source("Fan", 10f);
		Host.Run(2);
		AudioSource[] sources = go.GetComponents<AudioSource>();
		// The music object holds a second AudioSource for the danger loop. sources[0] plays the
		// main music, and the loop already plays at volume 0 in PrePlay.
		AudioSource danger = sources[1];
		Assert.True(sources[0].isPlaying);
		Assert.Equal("main", sources[0].clip.name);
		Assert.True(danger.isPlaying);
		Assert.Equal(0f, danger.volume);

		WorldState.SetState(WorldState.State.Playing);
		WorldState.SetSubState(WorldState.SubState.OnTheWayToDestruction);
		TimeManager.FastForward = true;
		// Within three seconds of OnTheWayToDestruction the loop must reach dangerVolume 0.8. With
		// fast-forward on, every source's pitch, the unrelated fan included, equals
		// TimeManager.Pitch above 1.
		Host.RunSeconds(3f);
		Assert.Equal(0.8f, danger.volume);
		Assert.True(danger.isPlaying);
		Assert.Equal(TimeManager.Pitch, other.pitch);
		Assert.True(other.pitch > 1f);

		WorldState.SetSubState(WorldState.SubState.None);
		TimeManager.FastForward = false;
		// Leaving the sub state must silence the loop and restore pitch 1 within one frame.
		Host.Frame();
		Assert.Equal(0f, danger.volume);
		Assert.Equal(1f, other.pitch);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BirdCallsPlayWhileTheirBirdIsOnScreenAndFadeWhenItIsNot()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		GameObject gull = new GameObject("Gull", typeof(ObjectRandomFlying));
		// At z 10 the gull lies in front of the camera, so its call plays at full volume.
		gull.transform.position = new Vector3(0f, 0f, 10f);
		gull.GetComponent<ObjectRandomFlying>().fowlType = FowlType.Seagull;
		AudioSource call = Source("Call", 0.5f);
		call.gameObject.AddComponent<BirdSounds>().fowlType = FowlType.Seagull;
		Host.Frame();
		Assert.True(call.isPlaying);
		Assert.Equal(1f, call.volume);

		// Flying is disabled so the gull stays at x 100, off screen; one second later the call has
		// stopped and its volume reads 0.3.
		gull.GetComponent<ObjectRandomFlying>().enabled = false;
		gull.transform.position = new Vector3(100f, 0f, 10f);
		Host.RunSeconds(1f);
		Assert.False(call.isPlaying);
		Assert.Equal(0.3f, call.volume, 3);
	}

	// AudioHolder's one-shot keeps playing across a load while the other sounds fade out, and is
	// removed when done.
	[Fact]
	public void OneShotAndDelayedSoundsPlayOnceAndEnd()
	{
		AudioSource ambience = Source("Ambience", 30f);
		ambience.Play();
		AudioHolder holder = new GameObject("Audio", typeof(AudioHolder)).GetComponent<AudioHolder>();
		Host.Frame();
		// Once PlayClipOnce runs, the object named OneShot plays. Within 0.2 seconds the ambience
		// is at volume 0, and the object is gone once its 1.5 second clip has ended.
		holder.PlayClipOnce(AudioClip.Create("bell", 1.5f), true);
		Host.Frame();
		GameObject shot = GameObject.Find("OneShot");
		Assert.True(shot.audio.isPlaying);

		Host.RunSeconds(0.2f);
		Assert.Equal(0f, ambience.volume, 3);
		Load(SceneManager.Levels[0].Scene);
		Assert.True(shot);
		Assert.True(shot.audio.isPlaying);
		Host.RunSeconds(1.5f);
		Assert.False(shot);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SoundDelayWaitsBeforePlaying()
	{
		SoundDelay delayed = Source("Delayed", 1f).gameObject.AddComponent<SoundDelay>();
		// The delay lies between 0.9 and 1.1 seconds: the sound is not yet playing at 0.9 and is
		// playing by 1.1.
		Host.RunSeconds(0.9f);
		Assert.False(delayed.audio.isPlaying);
		Host.RunSeconds(0.2f);
		Assert.True(delayed.audio.isPlaying);
	}
}
