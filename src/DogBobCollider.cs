/*
 * Trigger on a dog (a child of the object named and tagged Dog). When the sleepwalker walks into it
 * she is woken by the dog: listeners get DeathByDog and she is dead (the world moves to Losing;
 * EndSceneSleepwalkerAnimations ends the level in GameOver three seconds later).
 */
using System;
using UnityEngine;

public class DogBobCollider : MonoBehaviour
{
    public event EventHandler<PlayBobAnimationEventArgs> PlayBobAnimation;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker")
        {
            if (PlayBobAnimation != null)
            {
                PlayBobAnimation(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.DeathByDog));
            }
            SleepwalkerState.SetState(SleepwalkerState.State.Dead);
        }
    }
}
