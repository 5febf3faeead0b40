/*
 * When a collider tagged "Sleepwalker" enters the trigger, raises PlayAnimation with FallOnBed,
 * sets the world state to YouWin, and two seconds later sets the player state to Despawning.
 */
using UnityEngine;
using System.Collections;
using System;

public class GoalTrigger : Script
{
    public event EventHandler<PlayBobAnimationEventArgs> PlayAnimation;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker")
        {
            // Copying the event to a local keeps the null check and the call on the same delegate,
            // even if a subscriber unhooks in between.
            EventHandler<PlayBobAnimationEventArgs> handler = PlayAnimation;
            if (handler != null)
            {
                handler(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.FallOnBed));
            }

            StartCoroutine(DespawnAni());
            WorldState.SetState(WorldState.State.YouWin);
        }
    }

    private IEnumerator DespawnAni()
    {
        yield return new WaitForSeconds(2f);
        PlayerState.SetState(PlayerState.State.Despawning);
    }
}
