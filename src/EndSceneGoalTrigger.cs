/*
 * When an object tagged Sleepwalker enters this trigger, PlayAnimation listeners get a FallOnBed
 * animation, the world switches to YouWin at once, and a coroutine sets the player state to
 * Despawning two seconds later.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// This goal points does not transport the player between levels. 
/// Instead it serves as the trigger for the ending animation.
/// </summary>
public class EndSceneGoalTrigger : Script
{

    // Handles call back events
    public event System.EventHandler<PlayBobAnimationEventArgs> PlayAnimation;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sleepwalker")
        {
            if (PlayAnimation != null)
            {
                // Bob falls on the bed
                PlayAnimation(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.FallOnBed));
            }
            // Bob despawns after 2 seconds
            StartCoroutine(DespawnAni());
            // The win state does not wait for the despawn delay; each new entry starts another
            // coroutine.
            WorldState.SetState(WorldState.State.YouWin);
        }
    }

    private IEnumerator DespawnAni()
    {
        // Despawning animation after let player see some final part of Bob's fall
        yield return new WaitForSeconds(2);
        PlayerState.SetState(PlayerState.State.Despawning);
    }

}
