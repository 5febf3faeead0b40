/*
 * Trigger on a walking wheel clock (WheelClock/Model/Detectbob). When the sleepwalker bumps into it,
 * listeners get Colliding.
 */
using System;
using UnityEngine;

public class ClockBobCollider : MonoBehaviour
{
    public event EventHandler<PlayBobAnimationEventArgs> PlayBobAnimation;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker" && PlayBobAnimation != null)
        {
            PlayBobAnimation(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Colliding));
        }
    }
}
