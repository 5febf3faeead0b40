/*
 * The three independent state layers of a grid-walking entity: the main state, a pending
 * sub-state (fan or trampoline ahead) and a pending sub-sub-state (glove ahead). Only a change of
 * the main state is announced, through StateChanged.
 */
using System;

public class EntityMovementStates
{
    public enum State
    {
        Spawning,
        Idle,
        Walking,
        BeingBlown,
        Jumping
    }

    public enum SubState
    {
        None,
        AboutToBeBlown,
        AboutToJump
    }

    public enum SubSubState
    {
        None,
        AboutToBeTurned
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(State state)
        {
            State = state;
        }

        public State State { get; private set; }
    }

    public event EventHandler<StateChangedEventArgs> StateChanged;
    private State currentState;

    /// <summary>
    /// Setting the value it already has raises nothing.
    /// </summary>
    public State CurrentState
    {
        get { return currentState; }
        set
        {
            if (currentState == value)
                return;
            currentState = value;
            if (StateChanged != null)
            {
                StateChanged(this, new StateChangedEventArgs(value));
            }
        }
    }

    public SubState CurrentSubState { get; set; }
    public SubSubState CurrentSubSubState { get; set; }
}
