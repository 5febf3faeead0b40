/*
 * Once the player state becomes Despawning, moves the player along a jump arc to a point one unit
 * below the FallOnBedHead object, then hides all of its renderers. On the first despawning frame
 * the start is captured, the rigidbody made kinematic, any held object detached and two parabola
 * coefficients cached. The parameter t rises from 0 to 1 at spawAniSpeed per second: the
 * horizontal position follows a lerp and the height follows the parabola.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This controls the despawn at the end: a jump-like motion toward a target, after which the player is hidden.
/// </summary>
public class EndScenePlayerDespawnController : Script
{
    public float spawAniSpeed;
    public float bobHeadHeightOfset;
    public float jumpHeight;

    private Transform target;

    private Vector3 start;
    private Vector3 end;
    private float CachedConstA;
    private float CachedConstB;

    private float t = 0.0f;
    private bool initJump = false;

    public Vector2 shadowOffset = new Vector2(0.3f, 0.3f);
    public bool playerDespawned = false;
    private PlayerInteraction playerInteraction = null;

    /// <summary>
    /// Represents whether or not the despawn sound has already been played
    /// </summary>
    private bool despawnSoundPlayed;

    /// <summary>
    /// A link to the despawning sound;
    /// </summary>
    public AudioSource despawnSound;

    void Awake()
    {
        target = GameObject.Find("FallOnBedHead").transform;
        playerInteraction = GetComponent<PlayerInteraction>();
        despawnSoundPlayed = false;
    }

    void Update()
    {
        if (playerDespawned == false && PlayerState.CurrentState == PlayerState.State.Despawning)
        {
            // End is recomputed every frame so a moving target is followed, while start stays
            // fixed from the first frame.
            end = target.position - Vector3.up;
            if (!initJump)
            {
                start = Transform.position;
                float deltaY = end.y - start.y;
                // Coefficients for h(t) = A·t² + B·t with h(1) = deltaY: jumpHeight 1 and deltaY 0
                // give A = -4 and B = 4, so h(0.5) = 1, the peak.
                CachedConstA = -2f * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(deltaY - jumpHeight)) + deltaY - 2f * jumpHeight;
                CachedConstB = deltaY - (-2f * Mathf.Sqrt(Mathf.Abs(-jumpHeight)) * Mathf.Sqrt(Mathf.Abs(deltaY - jumpHeight)) + deltaY - 2f * jumpHeight);
                rigidbody.isKinematic = true;
                if (playerInteraction && playerInteraction.objectInFront != null)
                {
                    // Unparents the carried object so it neither travels with the jump nor is
                    // hidden with the player's renderers.
                    playerInteraction.objectInFront.transform.parent = null;
                }
                initJump = true;
            }

            t += spawAniSpeed * Time.deltaTime;

            Transform.LookAt(new Vector3(end.x, Transform.position.y, end.z), Vector3.up);

            if (t >= 1f)
            {
                t = 1f;
            }
            if (t <= 0f)
            {
                t = 0f;
            }
            Transform.position = new Vector3(Vector3.Lerp(start, end, t).x, start.y + JumpHeightFunc(t), Vector3.Lerp(start, end, t).z);
            // At t = 1 the player has landed: playerDespawned stops further updates and every
            // child renderer is disabled.
            if (t >= 1f)
            {
                playerDespawned = true;
                foreach (var rend in GameObject.GetComponentsInChildren<Renderer>())
                {
                    rend.enabled = false;
                }
            }

            // The despawn sound starts on the first despawning frame and plays only once.
            if (!despawnSoundPlayed) {
                despawnSound.Play();
                despawnSoundPlayed = true;
            }
        }
    }

    /// <summary>
    /// Height offset of the jump at the current t value.
    /// </summary>
    /// <returns>The height.</returns>
    /// <param name="x">The function parameter.</param>
    private float JumpHeightFunc(float x)
    {
        // Zero at t = 0 and A + B = deltaY at t = 1, so the arc starts at the player and ends at
        // the target height.
        return CachedConstA * Mathf.Pow(t, 2f) + CachedConstB * t;
    }

    private static IEnumerator FadeOutDelay()
    {
        if (!Input.anyKeyDown)
        {
            yield return new WaitForSeconds(1);
        }
        WorldState.SetState(WorldState.State.FadeOut);
        Camera.main.transform.FindChild("SceneFade").GetComponent<SceneFader>().load = SceneFader.Load.LoadingScreen;
    }
}
