/*
 * Each frame while the player state is Despawning, moves the player along a jump arc onto a point
 * one unit below the "FallOnBedHead" object and then hides it. On the first such frame it records
 * the start point, computes the arc coefficients, makes the rigidbody kinematic and detaches any
 * object in front. Progress t grows by spawAniSpeed times the frame time and is clamped to 0..1.
 * When t reaches 1, playerDespawned is set, which ends the sequence. The despawn sound plays once.
 * A coroutine waits one second unless a key is down, then switches the world state to FadeOut and
 * tells the scene fader to load the loading screen.
 */
using UnityEngine;
using System.Collections;

public class PlayerDespawnController : Script {

	public Color selectedColor;
	public Color deSelectedColor;

	public float spawAniSpeed;
	public float bobHeadHeightOfset;
	public float jumpHeight;

	private Transform target;
	private Vector3 start;
	private Vector3 end;

	private float CachedConstA;
	private float CachedConstB;

	private float t;
	private bool initJump;


	public bool playerDespawned;
	private PlayerInteraction playerInteraction;

	public AudioSource despawnSound;
	private bool despawnSoundPlayed;

	public Vector2 shadowOffset = new Vector2(0.3f, 0.3f);

	void Awake()
	{	
		// Looked up once by name, so the object must exist when Awake runs; its position is read
		// again each frame.
		target = GameObject.Find("FallOnBedHead").transform;
		playerInteraction = GetComponent<PlayerInteraction>();

		despawnSoundPlayed = false;
	}
	void Update(){

		if(!playerDespawned && PlayerState.CurrentState == PlayerState.State.Despawning)
		{	
			//  - Vector3.up for correct pos on bed head
			end = target.position - Vector3.up;

			//init jump variables from jump height + start & end points
			//uses A*2sqrt(-x) + b*2sqrt(x-jump) + C
			if(!initJump)
			{
				start = this.transform.position;

				float c = end.y - start.y;

				// With y = A t² + B t and B = c − A, the arc starts at start.y and ends at end.y.
				// Example: jumpHeight 1 and c 0 give A = −4 and B = 4, so the peak at t = 0.5 is
				// exactly 1 unit.
				CachedConstA = -2 * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(c - jumpHeight)) + c - 2 * (jumpHeight);
				CachedConstB = c - ( -2 * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(c-jumpHeight)) + c - 2 * (jumpHeight));

				// Kinematic, so gravity and collisions do not pull the player off the scripted
				// path.
				rigidbody.isKinematic = true;

				//detaches object in front and makes it a world object
				if(playerInteraction.objectInFront != null)
				{
					playerInteraction.objectInFront.transform.parent = null;
				}


				initJump = true;
			}

			// Example: spawAniSpeed 0.5 makes the jump last about two seconds.
			t += spawAniSpeed * Time.deltaTime;
			transform.LookAt(new Vector3(end.x, transform.position.y, end.z), Vector3.up);

			if(t >= 1.0)
			{
				t = 1;
			}

			if(t <= 0.0)
			{	
				t = 0;
			}

			// Horizontal motion is linear from start to end, while height follows the arc offset
			// from start.y.
			transform.position = new Vector3(Vector3.Lerp(start, end, t).x, start.y + JumpHeightFunc(t), Vector3.Lerp(start, end, t).z);
			if(t >= 1d)
			{
				// Setting this flag stops the Update branch from the next frame on.
				playerDespawned = true;
				Renderer[] rendArray = GetComponentsInChildren<Renderer>();
				foreach (Renderer rend in rendArray) {
                    rend.enabled = false;
                }
                
			}

			// Triggers on the first frame of the sequence, not at landing.
			if(!despawnSoundPlayed)
			{
				despawnSound.Play();
				despawnSoundPlayed = true;
			}
		}
	}

	//jump function
	private float JumpHeightFunc(float x)
	{	
		return CachedConstA * Mathf.Pow(t, 2) + CachedConstB * t;
	}

	static IEnumerator FadeOutDelay(){

		if(!Input.anyKeyDown)
		{
			yield return new WaitForSeconds(1.0f);
		}

		WorldState.SetState(WorldState.State.FadeOut);
		Camera.main.transform.FindChild("SceneFade").GetComponent<SceneFader>().load = SceneFader.Load.LoadingScreen;
	}
}
