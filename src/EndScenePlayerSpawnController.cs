/*
 * Animates the player's spawn drop from a start point to PlayerSpawnpoint over spawnDuration, then
 * hands the body over to physics. Start sets the start point, sets FadeIn and precomputes a
 * parabola. Update advances only while the world is in PrePlay.
 */
using UnityEngine;

public class EndScenePlayerSpawnController : Script 
{
	public  float sleepwalkerPauseDuration = 2f;
	public  float 	spawnDuration;
	public  float	bobHeadHeightOfset;
    public	float	jumpHeight;
	
	
	private Vector3 start;
	
	private Vector3 end;

	private float CachedConstA;
	
	private float CachedConstB;
	
	private	float	t;
	
	private bool spawnSoundPlayed;
	
	public AudioSource spawnSound;

	bool isLevelOne;
	
	private void OnDrawGizmos()
	{
		
	}
	
	
	private void Start()
	{
		Transform.rigidbody.isKinematic = true;
        WorldState.SetState(WorldState.State.FadeIn);
        // On the two level-one scenes the player drops from 10 units above its spawnpoint, and the
        // drop takes 1.5 times as long.
        isLevelOne = Application.loadedLevelName == "W1 01 - Basic intro" || Application.loadedLevelName == "W1 01 - Basic intro HARD";
        if (isLevelOne)
        {
            start = PlayerSpawnpoint.Instance.Transform.position + Vector3.up * 10;
            end = PlayerSpawnpoint.Instance.Transform.position;
            spawnDuration = spawnDuration * 1.5f;
        }
        else
        {
            start = new Vector3(SleepwalkerSpawnpoint.Instance.Transform.position.x,
            SleepwalkerSpawnpoint.Instance.Transform.position.y +
            this.bobHeadHeightOfset,
            SleepwalkerSpawnpoint.Instance.Transform.position.z);
            end = PlayerSpawnpoint.Instance.Transform.position;
        }
        PlayerAnimationHandler.SpawnTime = spawnDuration;

        float yDist = this.end.y - this.start.y;
		// Coefficients of h(t) = A·t² + B·t with A + B = yDist, so h(1) lands on end.y and the
		// peak is jumpHeight above the start. Example: jumpHeight 2 and yDist -10 give A ≈ -23.8
		// and B ≈ 13.8, which peaks at about 2.0 near t 0.29.
		this.CachedConstA = -2 * Mathf.Sqrt(Mathf.Abs(-this.jumpHeight)) *
							Mathf.Sqrt(Mathf.Abs(yDist - this.jumpHeight)) + yDist -
							2 * this.jumpHeight;
		
		this.CachedConstB = yDist - (
							 -2 * Mathf.Sqrt(Mathf.Abs(-this.jumpHeight)) *
							 Mathf.Sqrt(Mathf.Abs(yDist - this.jumpHeight)) + yDist -
							 2 * this.jumpHeight 
						   );

		this.spawnSoundPlayed = false;
	    
	}
	
	private void Update()
	{
		if (WorldState.CurrentState == WorldState.State.PrePlay)
		{
			PlayerState.SetState(PlayerState.State.Spawning);
			// t grows by deltaTime/spawnDuration and is clamped to 0..1, while x and z lerp
			// linearly.
			this.t += Time.deltaTime / this.spawnDuration;
			
			if (t >= 1.0f)
			{
				t = 1.0f;
			}
			
			if (t <= 0)
			{
				t = 0;
			}
			
			Transform.position = new Vector3(Vector3.Lerp(this.start, this.end, this.t).x,this.start.y + this.JumpHeightFunc(t),Vector3.Lerp(this.start, this.end, this.t).z);
			
			// All processing done
			if (this.t >=1 )
			{
				// After landing, these calls repeat on every frame the world stays in PrePlay.
				Transform.rigidbody.isKinematic = false;
				PlayerState.SetState(PlayerState.State.Landing);
				SleepwalkerState.SetPause(sleepwalkerPauseDuration);
			}
			
			if (!this.spawnSoundPlayed)
			{
				spawnSound.Play();
				this.spawnSoundPlayed = true;
			}
		}
	}

	private float JumpHeightFunc(float x)
	{
		// Reads the field t, which Update keeps equal to the spawn progress.
		return this.CachedConstA * Mathf.Pow(t, 2) + this.CachedConstB * this.t;
	}
}
