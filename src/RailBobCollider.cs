/*
 * Trigger along a rail track, whose forward axis is the way its trains run. When the sleepwalker
 * steps onto the track, listeners get TrainStopLeft or TrainStopRight: her stop clip toward the side
 * the trains come from.
 */
using System;
using UnityEngine;

public class RailBobCollider : MonoBehaviour
{
    public static event EventHandler<PlayBobAnimationEventArgs> PlayAnimation;

    void Awake()
    {
        // The static event outlives the scene; the listener subscribes again in its Start.
        PlayAnimation = null;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker" && PlayAnimation != null)
        {
            PlayAnimation(this, new PlayBobAnimationEventArgs(Train.FromRight(other, transform)
                ? PlayBobAnimationEventArgs.AnimationType.TrainStopRight : PlayBobAnimationEventArgs.AnimationType.TrainStopLeft));
        }
    }
}
