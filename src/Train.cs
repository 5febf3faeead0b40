/*
 * Trigger on a train, which runs along its forward axis. When it meets the sleepwalker she is hit
 * from the side the train comes from (TrainHitLeft or TrainHitRight) and is dead; the world moves to
 * Losing and EndSceneSleepwalkerAnimations ends the level in GameOver three seconds later.
 */
using System;
using UnityEngine;

public class Train : MonoBehaviour
{
    public static event EventHandler<PlayBobAnimationEventArgs> PlaySleepwalkerAnimation;

    void Awake()
    {
        // The static event outlives the scene; the listener subscribes again in its Start.
        PlaySleepwalkerAnimation = null;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker")
        {
            if (PlaySleepwalkerAnimation != null)
            {
                PlaySleepwalkerAnimation(this, new PlayBobAnimationEventArgs(FromRight(other, transform)
                    ? PlayBobAnimationEventArgs.AnimationType.TrainHitRight : PlayBobAnimationEventArgs.AnimationType.TrainHitLeft));
            }
            SleepwalkerState.SetState(SleepwalkerState.State.Dead);
        }
    }

    /// <summary>
    /// True when something travelling along track's forward axis comes at the sleepwalker from her
    /// right, seen along her move direction.
    /// </summary>
    public static bool FromRight(Collider sleepwalker, Transform track)
    {
        Vector3 facing = sleepwalker.GetComponent<EndSceneEntityMovement>().MoveDirection;
        return Vector3.Cross(facing, -track.forward).y > 0f;
    }
}
