/*
 * Trigger on a whale that runs like a train along its forward axis (tagged Whale). When it meets the
 * sleepwalker she is hit from its side (TrainHitLeft or TrainHitRight) and is dead; the level ends in
 * GameOver three seconds later.
 */
using System;
using UnityEngine;

public class TrainWhale : MonoBehaviour
{
    public event EventHandler<PlayBobAnimationEventArgs> PlayBobAnimation;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker")
        {
            if (PlayBobAnimation != null)
            {
                PlayBobAnimation(this, new PlayBobAnimationEventArgs(Train.FromRight(other, transform)
                    ? PlayBobAnimationEventArgs.AnimationType.TrainHitRight : PlayBobAnimationEventArgs.AnimationType.TrainHitLeft));
            }
            SleepwalkerState.SetState(SleepwalkerState.State.Dead);
        }
    }
}
