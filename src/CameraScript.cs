/*
 * Moves the orthographic camera each frame according to WorldState. Before play it eases to the
 * sleepwalker, during play it follows the player, when losing and in the outro it tracks the
 * sleepwalker, and on fade-out it zooms onto a head object. Large gaps are closed by a timed tween
 * in Interpolate and small ones by MoveTowards steps. While following the player, the camera rises
 * only while YPlusUnlocked holds, and reaching the player's height clears the portal and target
 * flags.
 */
using UnityEngine;

public class CameraScript : Script {
	/// <summary>
	/// Stays true until the world first reaches ShortPause or Playing, because startLocked is only
	/// set then.
	/// </summary>
	public bool YPlusUnlocked {
		get {
			return YPlusPortalUnlocked || YPlusSlopeUnlocked || YPlusTargetUnlocked || !startLocked;
		}
	}

	public bool YPlusPortalUnlocked {
		get;
		set;
	}

	public bool YPlusSlopeUnlocked {
		get;
		set;
	}

	private bool YPlusTargetUnlocked {
		get;
		set;
	}

	public bool DoneZooming {
		get;
		set;
	}

	public Vector3 YLockedTarget {
		get { return yLockedTarget; }
		set { yLockedTarget = value; }
	}

	public Vector3 positionOffset = new Vector3(-6, 5, -6);
	public float zoomSpeed = 6.0f;
	public float outroTargetZoom = 3.0f;

	public float outroHeadZoomSpeed = 6.0f;
	public float outroHeadTargetZoom = 0.01f;

	public float cameraSpeed = 35;
	public float cameraYSpeed = 10;

	public Interpolation interpolation;
	public float interpolationSpeed = 15;
	public float interpolationTriggerDistance = 5;

	private float initialSize = 4.7f;
	private bool startLocked;
	private Transform player;
	private Transform sleepWalker;

	private bool interpolating; 
	private Vector3 interpolateStart; 
	private float interpolateStartTime;
	private float interpolateDuration;

	private float deathTimeEnd;

	private Transform fallOnBedHeadTrans;

	private float lastRealTime;
	private float realDeltaTime;

	private Vector3 yLockedTarget;
	
	void Awake() {
		interpolating = false;
		YPlusPortalUnlocked = false;
		YPlusSlopeUnlocked = false;
		sleepWalker = GameObject.FindGameObjectWithTag("Sleepwalker").transform;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		fallOnBedHeadTrans = GameObject.Find("FallOnBedHead").transform;
		DoneZooming = false;
		// An event mask of zero stops this camera from sending mouse events to any layer.
		camera.eventMask = 0;
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update () {
		HandleMovement();
		HandleStartLock();

		// This is measured after HandleMovement, so movement uses the previous frame's real time
		// step. Real time keeps the camera moving even when the time scale is zero.
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}

	private void HandleStartLock() {
		if(startLocked) {
			return;
		}

		if(WorldState.CurrentState == WorldState.State.ShortPause || 
			WorldState.CurrentState == WorldState.State.Playing) {
			startLocked = true;
		}
	}

	private void HandleMovement() {
		switch(WorldState.CurrentState) {
		case WorldState.State.FadeIn:
		case WorldState.State.Intro:
			YPlusTargetUnlocked = true;
			break;

		case WorldState.State.EarlyTutorial:
		case WorldState.State.PrePlay:
			if(SceneManager.Instance.IsLevelOne) {
				DoneZooming = true;
			} else {
				MoveCameraToSleepwalker();
			}
			break;

		case WorldState.State.ShortPause:
		case WorldState.State.Playing:
			MoveCameraWithPlayer(); 
			break;

		case WorldState.State.Losing:
			MoveCameraWithSleepwalker();
			// Refreshed on every Losing frame, so GameOver waits until two seconds after the last
			// Losing frame before following the player again.
			deathTimeEnd = Time.time + 2;
			break;

		case WorldState.State.Outro:
		case WorldState.State.YouWin:
			MoveCameraWithSleepwalker(); 
			ZoomToOutro();
			break;

		case WorldState.State.GameOver:
			if(Time.time > deathTimeEnd) {
				MoveCameraWithPlayer();
			}
			break;

		case WorldState.State.FadeOut:
			ZoomInFadeOut();
			break;
		}
	}
	private void MoveCameraToSleepwalker() {
		// Done only once no tween is running and the sleepwalker offset is within the trigger
		// distance; smaller gaps are not closed here.
		DoneZooming = !Interpolate(sleepWalker.position + positionOffset);
	}

	private void MoveCameraWithPlayer() {
		Vector3 followTarget = player.position + positionOffset;
		// Caps the height at the camera's current y, so the locked target never lies above the
		// camera. With camera y 10, a player target of 12 gives 10 and a target of 8 gives 8.
		yLockedTarget = followTarget.ReplaceY(Mathf.Min(transform.position.y, followTarget.y));

		if(!Interpolate(YPlusUnlocked ? followTarget : yLockedTarget)) {
			// The full-speed step heads for the height-capped target. When upward movement is
			// unlocked, y is then moved separately toward the real target at the slower
			// cameraYSpeed.
			Vector3 move = Vector3.MoveTowards(transform.position, yLockedTarget, cameraSpeed * realDeltaTime);

			if(YPlusUnlocked) {
				move.y = Mathf.MoveTowards(move.y, followTarget.y, cameraYSpeed * realDeltaTime);
			}

			if(YPlusPortalUnlocked) {
				// Compares the position from before this frame's move, so a flag clears on the
				// frame after the camera reaches the player's height exactly.
				if(transform.position.y == followTarget.y)
					YPlusPortalUnlocked = false;
			}

			if (YPlusTargetUnlocked) {
				if(transform.position.y == followTarget.y)
					YPlusTargetUnlocked = false;
			}

			transform.position = move;
		}
	}

	private void ZoomToOutro() {
		OrtographicSize.SetValue(Mathf.MoveTowards(OrtographicSize.GetValue(), outroTargetZoom, zoomSpeed * Time.deltaTime));
	}

	private void ZoomToInitial() {
		OrtographicSize.SetValue(Mathf.MoveTowards(OrtographicSize.GetValue(), initialSize, zoomSpeed * Time.deltaTime));
	}

	private bool Interpolate(Vector3 target) {
		if(!interpolating) {
			Vector3 distance = target - transform.position;

			if(distance.sqrMagnitude > interpolationTriggerDistance * interpolationTriggerDistance) {
				// Duration scales with distance: 30 units at speed 15 takes 2 seconds. The target
				// is read again each frame, so the tween ends on a moving target.
				interpolateDuration = Mathf.Max(distance.magnitude, float.Epsilon)/ interpolationSpeed;
				interpolateStart = transform.position;
				interpolateStartTime = Time.realtimeSinceStartup;
				interpolating = true; 
			}
		}

		if(interpolating) {
			float timePassed = (Time.realtimeSinceStartup - interpolateStartTime) / interpolateDuration;
			float progress = Mathf.Clamp01(timePassed);
			transform.position = global::Interpolate.Get(interpolateStart, target, progress, interpolation);

			// Still returns true on the final frame, so callers skip their own step that frame.
			if(progress >= 1) {
				interpolating = false;
			}
			return true;
		}

		return false;
	}

	private void MoveCameraWithSleepwalker() {
		float heightDiff;

		// The outro and win states aim one unit higher along the sleepwalker's up axis.
		if(WorldState.CurrentState == WorldState.State.Outro || WorldState.CurrentState == WorldState.State.YouWin)
			heightDiff = 1.0f;
		else 
			heightDiff = 0.0f;

		transform.position = Vector3.MoveTowards(transform.position, sleepWalker.position + sleepWalker.up * heightDiff + positionOffset, cameraSpeed * Time.deltaTime);
		// Allows upward following until the camera next reaches the player's height in
		// MoveCameraWithPlayer.
		YPlusTargetUnlocked = true;
	}

	public void PortalUnlock() {
		YPlusPortalUnlocked = true; 
	}

	private void ZoomInFadeOut() {
		Vector3 target = fallOnBedHeadTrans.position;

		transform.position = Vector3.Slerp(transform.position, target + positionOffset, cameraSpeed);
		OrtographicSize.SetValue (Mathf.MoveTowards(OrtographicSize.GetValue(), outroHeadTargetZoom, outroHeadZoomSpeed * Time.deltaTime));
	}
}
