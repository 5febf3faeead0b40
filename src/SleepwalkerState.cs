/*
 * The sleepwalker's state under its other name. Its statics (CurrentState, PreviousState,
 * SetState, SetPause, StateChanged, PlayAnimation) are EndSceneSleepwalkerState's, reached here
 * through inheritance, so both names share one state machine. It holds the state enum that
 * machine is typed on; Respawned is entered when the sleepwalker is put back at her spawnpoint
 * after a deadly fall.
 */
public class SleepwalkerState : EndSceneSleepwalkerState
{
    public new enum State
    {
        Spawning,
        Idle,
        Walking,
        Falling,
        FallingToDeath,
        Dead,
        BeingBlown,
        Jumping,
        WaitingForTrain,
        Respawned
    }
}
