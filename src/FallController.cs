/*
 * Notices when the walking sleepwalker drops off an edge with no ground within the footprints'
 * fallHeight below. She is then Falling while SnapLerpT runs from 0 to 1 over snapTime, pulling her
 * onto the centre of the grid cell she fell into; at 1 she is FallingToDeath and the
 * FallingToDeath animation is requested (EndSceneSleepwalkerAnimations hangs her there, drops her and
 * respawns her, resetting SnapLerpT to 0). When that respawn drop brings her near the ground,
 * Landing is requested.
 */
using System;
using UnityEngine;

public class FallController : Script
{
    public static event EventHandler<PlayBobAnimationEventArgs> PlayAnimation;
    /// <summary>
    /// How far the snap onto the cell has come: 0 before a fall, 1 once it is done.
    /// </summary>
    public float SnapLerpT;
    public float snapTime = 0.3f;
    private Vector3 snapFrom;
    private bool fell;
    private SleepwalkerFootprints footprints;
    private EndSceneEntityMovement movement;

    void Awake()
    {
        // The static event outlives the scene; the listeners subscribe again in their Start.
        PlayAnimation = null;
        footprints = GetComponent<SleepwalkerFootprints>();
        movement = GetComponent<EndSceneEntityMovement>();
    }

    void FixedUpdate()
    {
        // Falling faster than 3 units per second is what stops EndSceneEntityMovement's walking too.
        if (WorldState.CurrentState == WorldState.State.Playing && SleepwalkerState.CurrentState == SleepwalkerState.State.Walking
            && Rigidbody.velocity.y < -3f && !footprints.HasGround(Transform.position))
        {
            snapFrom = Transform.position;
            SnapLerpT = 0f;
            SleepwalkerState.SetState(SleepwalkerState.State.Falling);
        }

        if (SleepwalkerState.CurrentState == SleepwalkerState.State.Falling)
        {
            SnapLerpT = Mathf.Min(1f, SnapLerpT + Time.deltaTime / snapTime);
            // Rounded the way she walked, so she is never pulled back over the edge.
            Vector3 target = Grid.GetNearestWholeGridPosition(snapFrom, movement.MoveDirection);
            Transform.position = new Vector3(Mathf.Lerp(snapFrom.x, target.x, SnapLerpT), Transform.position.y, Mathf.Lerp(snapFrom.z, target.z, SnapLerpT));
            if (SnapLerpT >= 1f)
            {
                fell = true;
                SleepwalkerState.SetState(SleepwalkerState.State.FallingToDeath);
                Play(PlayBobAnimationEventArgs.AnimationType.FallingToDeath);
            }
        }

        // SnapLerpT back at 0 after a fall means the respawn has dropped her above the spawnpoint.
        if (fell && SnapLerpT == 0f && footprints.HasGround(Transform.position))
        {
            fell = false;
            Play(PlayBobAnimationEventArgs.AnimationType.Landing);
        }
    }

    void Play(PlayBobAnimationEventArgs.AnimationType type)
    {
        if (PlayAnimation != null)
        {
            PlayAnimation(this, new PlayBobAnimationEventArgs(type));
        }
    }
}
