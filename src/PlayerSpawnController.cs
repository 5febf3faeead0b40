/*
 * Plays the player's entry jump. Start freezes physics, picks the start and end points and
 * precomputes a parabola. Update moves the player along it once the world is in PrePlay and the
 * camera has finished zooming. At the end physics resumes, the player is set to Landing and the
 * sleepwalker is paused.
 */
using UnityEngine;

public class PlayerSpawnController : Script {

	public float spawnDuration;
	public float bobHeadHeightOfset;
	public float jumpHeight;
	public AudioSource spawnSound;
	public float sleepwalkerPauseDuration = 2f;

	Vector3 start;
	Vector3 end;
	float CachedConstA;
	float CachedConstB;
	float t;
	bool spawnSoundPlayed;
	CameraScript cameraScript;
	bool isLevelOne;

	void OnDrawGizmos() {
	}

	void Start () {
		Transform.rigidbody.isKinematic = true;
		WorldState.SetState(WorldState.State.FadeIn);
		isLevelOne = Application.loadedLevelName == "W1 01 - Basic intro" || Application.loadedLevelName == "W1 01 - Basic intro HARD";
		// On level one the player drops from 10 units above the spawn point and the jump takes 1.5
		// times as long.
		if (isLevelOne) {
			start = PlayerSpawnpoint.Instance.Transform.position + Vector3.up * 10;
			end = PlayerSpawnpoint.Instance.Transform.position;
			spawnDuration *= 1.5f;	
		} else {
			start = new Vector3(SleepwalkerSpawnpoint.Instance.Transform.position.x, SleepwalkerSpawnpoint.Instance.Transform.position.y + bobHeadHeightOfset, SleepwalkerSpawnpoint.Instance.Transform.position.z);
			end = PlayerSpawnpoint.Instance.Transform.position;
		}
		PlayerAnimationHandler.SpawnTime = spawnDuration;
		
		float diffY = end.y - start.y;
		// These make A*t^2 + B*t run from 0 at t = 0 to diffY at t = 1, since A + B = diffY. With
		// diffY 0 and jumpHeight 1: A = -4 and B = 4, so the height peaks at 1 when t = 0.5.
		CachedConstA = -2f * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(diffY - jumpHeight)) + diffY - 2f * jumpHeight;
		CachedConstB = diffY - ( -2f * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(diffY - jumpHeight)) + diffY - 2f * jumpHeight );
		
		spawnSoundPlayed = false;
		
		cameraScript = Camera.main.GetComponent<CameraScript>();
	}
	
	void Update () {
		if (WorldState.CurrentState == WorldState.State.PrePlay && cameraScript.DoneZooming) {
			PlayerState.SetState(PlayerState.State.Spawning);
			
			// t grows by the share of spawnDuration that has passed and stays within 0..1.
			// Horizontal position is lerped while height follows the parabola.
			t += Time.deltaTime / spawnDuration;
			if (t >= 1) t = 1;
			if (t <= 0) t = 0;	

			Transform.position = new Vector3(Vector3.Lerp(start, end, t).x, start.y + JumpHeightFunc(t), Vector3.Lerp(start, end, t).z);
			
			if (t >= 1) {
				Transform.rigidbody.isKinematic = false;
				PlayerState.SetState(PlayerState.State.Landing);
				SleepwalkerState.SetPause(sleepwalkerPauseDuration);
			}
			
			if (!spawnSoundPlayed) {
				spawnSound.Play();
				spawnSoundPlayed = true;
			}
		}
	}
		
	float JumpHeightFunc(float x) {
		return CachedConstA * Mathf.Pow(t, 2f) + CachedConstB * t;
	}
}
