/*
 * Tells listeners of SleepwalkerState.StateChanged which state the sleepwalker left and entered.
 */
using System;

public class SleepwalkerStateChangedEventArgs : EventArgs
{
    public SleepwalkerStateChangedEventArgs(SleepwalkerState.State previousState, SleepwalkerState.State currentState)
    {
        PreviousState = previousState;
        CurrentState = currentState;
    }

    public SleepwalkerState.State PreviousState { get; private set; }
    public SleepwalkerState.State CurrentState { get; private set; }
}
