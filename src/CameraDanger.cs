/*
 * Drives the camera's danger feedback. In Start it picks the eye and background textures for the
 * current world and time of day, then subscribes to the sleepwalker's danger event. That event
 * switches the global light and the world sub-state. Update then follows the sub-state: it raises
 * the looping suspense music with danger progress, fades the music out after danger ends, and
 * plays a stop clip when the sleepwalker falls.
 */
using System;
using UnityEngine;

public class CameraDanger : MonoBehaviour {
	private float lastTime;
	public float shakeDistance = 0.2f;
	public float shakeSpeed = 0.05f;
	public float transitionBetweenShift = 1f;
	[HideInInspector]
	public Material backgroundEye;
	public Texture dayNormal;
	public Texture dayDanger;
	public Texture nightNormal;
	public Texture nightDanger;
	public Texture W2DayNormal;
	public Texture W2DayDanger;
	public Texture W2NightNormal;
	public Texture W2NightDanger;
	public Texture2D eyeW1Day;
	public Texture2D eyeW1Night;
	public Texture2D eyeW2Day;
	public Texture2D eyeW2Night;
	public AudioSource suspenseSource;
	public AudioClip suspense;
	public AudioClip suspenceStop;
	private WorldState.SubState previousWorldSubState;
	private bool finishNonDestruction;
	private SleepwalkerFootprints sleepwalkerFootprints;
	private float endTime;
	public CameraDayCycle timeOfDay;
	private GlobalLight globalLight;

	public enum CameraDayCycle {
		Day,
		Night
	}

	private void Start() {
		globalLight = FindObjectOfType<GlobalLight>();
		Texture2D[] eyeTextures = {
			eyeW1Day,
			eyeW1Night,
			eyeW2Day,
			eyeW2Night
		};

		int worldIndex = 0;
		if (SceneManager.Instance.CurrentLevel != null) {
			worldIndex = SceneManager.Instance.CurrentLevel.WorldID;
		}

		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if (t.name == "Eye") {
				// The index is world parity times two plus day or night. World 1 at night gives 1
				// * 2 + 1 = 3, which is eyeW2Night; world 2 wraps back to the first-world
				// textures.
				t.renderer.material.mainTexture = eyeTextures[worldIndex % 2 * 2 + (int)timeOfDay];
				break;
			}
		}

		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if (t.name == "bg_eye_open") {
				backgroundEye = t.FindChild("Cube").renderer.material;
				break;
			}
		}

		int worldID = (SceneManager.Instance.CurrentLevel != null) ? SceneManager.Instance.CurrentLevel.WorldID : 0;
		Texture normalTexture, dangerTexture;
		// Only worlds 1 and 3 use the second set of background textures. Every other ID, including
		// the fallback 0, uses the first set.
		switch (worldID) {
			case 1:
			case 3:
				if (timeOfDay == CameraDayCycle.Day) {
					normalTexture = W2DayNormal;
					dangerTexture = W2DayDanger;
				} else {
					normalTexture = W2NightNormal;
					dangerTexture = W2NightDanger;
				}
				break;
			default:
				if (timeOfDay == CameraDayCycle.Day) {
					normalTexture = dayNormal;
					dangerTexture = dayDanger;
				} else {
					normalTexture = nightNormal;
					dangerTexture = nightDanger;
				}
				break;
		}
		// The normal texture goes into the _MainTex slot of the background eye material and the
		// danger texture into _SecTex.
		backgroundEye.SetTexture("_MainTex", normalTexture);
		backgroundEye.SetTexture("_SecTex", dangerTexture);

		GameObject sleepwalkerObject = GameObject.Find("Sleepwalker");
		if (sleepwalkerObject != null) {
			sleepwalkerFootprints = sleepwalkerObject.GetComponent<SleepwalkerFootprints>();
		}
		if (sleepwalkerFootprints != null) {
			// Without a SleepwalkerFootprints component no handler is attached, so danger changes
			// never reach the light or sub-state from here.
			sleepwalkerFootprints.DangerChanged += new EventHandler<DangerChangedEventArgs>(SleepwalkerFootprintsOnDangerChanged);
		}
	}

	private void SleepwalkerFootprintsOnDangerChanged(object sender, DangerChangedEventArgs dangerChangedEventArgs) {
		if (dangerChangedEventArgs.InDanger) {
			globalLight.State = GlobalLight.LightState.Danger;
			globalLight.StateProgression = dangerChangedEventArgs.Progress;
			WorldState.SetSubState(WorldState.SubState.OnTheWayToDestruction);
		} else {
			globalLight.State = GlobalLight.LightState.Normal;
			WorldState.SetSubState(WorldState.SubState.None);
		}
	}

	private void Update() {
		if (previousWorldSubState != WorldState.CurrentSubState) {
			// Any sub-state change starts a window of transitionBetweenShift seconds that ends at
			// endTime.
			endTime = Time.time + transitionBetweenShift;
		}
		// finishNonDestruction keeps the fade-out running on later frames after the switch from
		// danger back to None. With a 1-second transition starting at time 10, time 10.5 gives fadeProgress
		// 0.5 and volume 0.06.
		if (((WorldState.CurrentSubState == WorldState.SubState.None && previousWorldSubState == WorldState.SubState.OnTheWayToDestruction) || finishNonDestruction)) {
			finishNonDestruction = true;
			lastTime = Time.time;
			float fadeProgress = (lastTime - (endTime - transitionBetweenShift)) / transitionBetweenShift;
			if (endTime >= lastTime) {
				suspenseSource.volume = Mathf.Lerp(0.12f, 0f, fadeProgress);
			} else {
				finishNonDestruction = false;
			}
		}

		if (WorldState.CurrentSubState == WorldState.SubState.OnTheWayToDestruction) {
			globalLight.StateProgression = sleepwalkerFootprints.Progress;
			lastTime = Time.time;
			PlaySuspense();
			// The volume follows danger progress from 0 up to 0.12.
			suspenseSource.volume = Mathf.Lerp(0f, 0.12f, sleepwalkerFootprints.Progress);
		}

		// Replaces the suspense loop with a single play of suspenceStop.
		if (SleepwalkerState.CurrentState == SleepwalkerState.State.Falling && suspenseSource.enabled && suspenseSource.clip != suspenceStop) {
			suspenseSource.Stop();
			suspenseSource.loop = false;
			suspenseSource.clip = suspenceStop;
			suspenseSource.Play();
		}
		// Stored last, so the checks above compare against the previous frame's sub-state.
		previousWorldSubState = WorldState.CurrentSubState;
	}

	private void PlaySuspense() {
		// Returns while a clip is already playing, so the loop is not restarted every frame.
		if (!suspenseSource.enabled || suspenseSource.isPlaying) {
			return;
		}
		suspenseSource.clip = suspense;
		suspenseSource.loop = true;
		suspenseSource.Play();
	}
}
