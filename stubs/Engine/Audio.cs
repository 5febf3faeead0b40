// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (the Unity engine is not available
// here). Nothing is heard: a source "plays" its clip for clip.length / pitch seconds of game time (advanced
// each frame by Host.FrameUpdate), then stops unless it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// For the host, which has no sound files: a clip of that name and length in seconds.
		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float m_volume = 1f;
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }	// 0..1, as in Unity
		public float pitch = 1f;
		public bool loop;

		bool playing, paused;
		float oneShots;   // seconds of clip time left of the longest one-shot

		// Position in the clip, in seconds.
		public float time { get; set; }

		public bool isPlaying { get { return (playing && !paused) || oneShots > 0f; } }

		// From the start, or on from where Pause left it. A disabled source does not play.
		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			if (!paused) time = 0f;
			playing = true;
			paused = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && enabled && gameObject.activeInHierarchy) oneShots = Mathf.Max(oneShots, clip.length);
		}

		public void Stop()
		{
			playing = paused = false;
			time = 0f;
			oneShots = 0f;
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		internal void Advance(float dt)
		{
			if (!enabled || (playing && clip == null))
			{
				Stop();
				return;
			}
			float step = dt * pitch;
			oneShots = Mathf.Max(0f, oneShots - step);
			if (!playing || paused) return;
			time += step;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time = Mathf.Repeat(time, clip.length);
			else Stop();
		}

		// Each frame (Host.FrameUpdate): every source on an active object.
		internal static void UpdateAll(float dt)
		{
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) s.Advance(dt);
		}
	}
}
