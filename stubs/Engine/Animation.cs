// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode, PlayMode
// and QueueMode (the Unity engine is not available here). Nothing is posed: a playing state's time advances
// each frame (Host.FrameUpdate) by deltaTime * speed, the clip's events are sent to the Animation's object
// as the time passes them, and the state stops at the clip's end unless its wrap mode keeps it going.
// Cross-fades move the states' weights over the fade time; a faded-out state stops.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
	}

	public class AnimationClip : Object
	{
		public float length;             // set by the host, as there are no clip files
		public float frameRate = 60f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		internal float targetWeight, fadeSpeed;   // cross-fade: weight moves to targetWeight by fadeSpeed per second

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time;
		public float speed = 1f;
		public int layer;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;              // the default clip, played by Play()
		public bool playAutomatically = true;   // plays the default clip when first updated
		public WrapMode wrapMode;

		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<KeyValuePair<string, float>> queue = new List<KeyValuePair<string, float>>();   // CrossFadeQueued: name, fade
		bool started;

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the other states of the layer; a state already playing goes on from where it is.
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState target = this[name];
			if (target == null) return false;
			queue.RemoveAll(q => this[q.Key].layer == target.layer);
			Start(target, 0f, mode);
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) StopState(s);
			queue.Clear();
		}

		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState target = this[name];
			if (target == null) return;
			queue.RemoveAll(q => this[q.Key].layer == target.layer);
			Start(target, fadeLength, mode);
		}

		// Plays the state, fading it in and the others of the layer out over fadeLength (none: at once).
		void Start(AnimationState target, float fadeLength, PlayMode mode)
		{
			foreach (AnimationState s in states)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer))
				{
					if (fadeLength <= 0f) StopState(s);
					else if (s.enabled) Fade(s, 0f, fadeLength);
				}
			if (!target.enabled) target.weight = 0f;
			target.enabled = true;
			if (fadeLength <= 0f) target.weight = target.targetWeight = target.fadeSpeed = 1f;
			else Fade(target, 1f, fadeLength);
		}

		// Cross-fades to the state once the other states of its layer have stopped. Play and CrossFade drop
		// what is queued on their layer.
		public void CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			if (this[name] == null) return;
			if (queue == QueueMode.PlayNow) CrossFade(name, fadeLength);
			else this.queue.Add(new KeyValuePair<string, float>(name, fadeLength));
		}

		static void Fade(AnimationState s, float to, float fadeLength)
		{
			s.targetWeight = to;
			s.fadeSpeed = 1f / fadeLength;
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.weight = s.targetWeight = s.fadeSpeed = 0f;
		}

		// One frame: auto-play, fades, time and events, the end of clips, then the queue.
		internal void Advance(float dt)
		{
			if (!started)
			{
				started = true;
				if (playAutomatically && clip != null) Play();
			}
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				s.weight = Mathf.MoveTowards(s.weight, s.targetWeight, s.fadeSpeed * dt);
				if (s.fadeSpeed > 0f && s.targetWeight == 0f && s.weight == 0f)
				{
					StopState(s);
					continue;
				}
				float from = s.time, len = s.length;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
				bool repeats = mode == WrapMode.Loop || mode == WrapMode.PingPong;
				if (repeats && len > 0f)
				{
					// Time keeps growing; each pass through the clip fires its events.
					for (float start = Mathf.Floor(from / len) * len; start < s.time; start += len)
						Fire(s, Mathf.Max(from, start) - start, Mathf.Min(s.time, start + len) - start, false);
				}
				else if (s.time >= len)
				{
					Fire(s, from, len, true);
					if (mode == WrapMode.ClampForever) s.time = len;
					else StopState(s);
				}
				else Fire(s, from, s.time, false);
			}
			for (int i = 0; i < queue.Count; i++)
			{
				AnimationState next = this[queue[i].Key];
				if (states.Exists(s => s.enabled && s.layer == next.layer)) continue;
				float fade = queue[i].Value;
				queue.RemoveAt(i);
				Start(next, fade, PlayMode.StopSameLayer);
				break;
			}
		}

		// Sends the events whose time lies in [from, to) (or [from, to] at the clip's end).
		void Fire(AnimationState s, float from, float to, bool end)
		{
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if (e.time >= from && (e.time < to || (end && e.time <= to)))
					gameObject.SendMessage(e.functionName, e, e.messageOptions);
		}

		// Each frame (Host.FrameUpdate): every enabled Animation on an active object.
		internal static void UpdateAll(float dt)
		{
			foreach (Animation a in Object.FindObjectsOfType<Animation>())
				if (a.enabled) a.Advance(dt);
		}
	}
}
