/*
 * Tracks the sleepwalker's state in static properties and turns changes into events. SetState
 * records the previous state, raises StateChanged, then requests the Idle or Walking animation or
 * moves the world to Losing on Dead. Awake clears the static events and mirrors the tagged
 * sleepwalker's movement states into this machine. SetPause holds the world in ShortPause until
 * endPauseAt, and Update then resumes play and restarts movement.
 */
using System;
using UnityEngine;

public class EndSceneSleepwalkerState : Script 
{
    public enum State
    {
        Spawning,
        Idle,
        Walking,
        Falling,
        FallingToDeath,
        Dead,
        BeingBlown,
        Jumping,
        WaitingForTrain
    }

    public enum SubState
    {
        None,
        AboutToBeBlown,
        AboutToJump
    }

    /// <summary>
    /// Time.time at which the current ShortPause ends; each SetPause overwrites it.
    /// </summary>
    private static float endPauseAt;

    public static event EventHandler<PlayBobAnimationEventArgs> PlayAnimation;
    public static event EventHandler<SleepwalkerStateChangedEventArgs> StateChanged;
	public new static SleepwalkerState.State CurrentState { get; private set; }
    public static SleepwalkerState.State PreviousState { get; private set; }

    /// <summary>
    /// Same-state calls are ignored, so listeners and animations fire only on real changes.
    /// </summary>
    public static void SetState(SleepwalkerState.State state)
    {
        if (CurrentState == state)
            return;
        PreviousState = CurrentState;
        CurrentState = state;
        HandleStateChanged();
    }

    void Awake()
    {
        // Static events outlive this component, so clearing them here drops handlers added by
        // earlier instances.
        PlayAnimation = null;
        StateChanged = null;

        var sleepwalker = GameObject.FindGameObjectWithTag("Sleepwalker");

        if (sleepwalker != null)
        {
            EndSceneEntityMovement movement = sleepwalker.GetComponent<EndSceneEntityMovement>();
            if (movement != null)
            {
                movement.state.StateChanged += MovementStateChanged;
            }
        }
        // Sets Idle directly, without raising StateChanged.
        Reset();
    }
    
    void Start()
    {
        if (PlayAnimation != null)
        {
            PlayAnimation(null, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Idle));
        }

        if (SleepwalkerSpawnpoint.Instance != null)
        {
            SleepwalkerSpawnpoint.Instance.SetToPosition(gameObject);
        }
    }
    
    void Update()
    {
        // Example: SetPause(4) at 20 s holds ShortPause until 24 s. The world then returns to
        // Playing, the sleepwalker walks, and its movement restarts from Spawning.
        if (WorldState.CurrentState == WorldState.State.ShortPause && Time.time >= endPauseAt)
        {
            WorldState.SetState(WorldState.State.Playing);
            SetState(SleepwalkerState.State.Walking);
            EndSceneEntityMovement movement = gameObject.GetComponent<EndSceneEntityMovement>();
            movement.state.CurrentState = EntityMovementStates.State.Spawning;
            movement.moves = true;
        }
    }
    
    void MovementStateChanged(object sender, EntityMovementStates.StateChangedEventArgs e)
    {
        // Only Idle, Spawning, Walking, BeingBlown and Jumping are mirrored, and other movement
        // states are ignored.
        switch (e.State)
        {
            case EntityMovementStates.State.Idle:
                SetState(SleepwalkerState.State.Idle);
                break;
            case EntityMovementStates.State.Spawning:
                SetState(SleepwalkerState.State.Spawning);
                break;
            case EntityMovementStates.State.Walking:
                SetState(SleepwalkerState.State.Walking);
                break;
            case EntityMovementStates.State.BeingBlown:
                SetState(SleepwalkerState.State.BeingBlown);
                break;
            case EntityMovementStates.State.Jumping:
                SetState(SleepwalkerState.State.Jumping);
                break;
        }
    }
    
    static void HandleStateChanged()
    {
        // Listeners see the change before any animation request is raised.
        if (StateChanged != null)
        {
            StateChanged(null, new SleepwalkerStateChangedEventArgs(PreviousState, CurrentState));
        }

        switch (CurrentState)
        {	
            case SleepwalkerState.State.Spawning:
                if (PlayAnimation != null)
                {
                    PlayAnimation(null, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Idle));
                }
                break;
            case SleepwalkerState.State.Idle:
                if (PlayAnimation != null)
                {
                    PlayAnimation(null, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Idle));
                }
                break;
            case SleepwalkerState.State.Walking:
                if (PlayAnimation != null)
                {
                    PlayAnimation(null, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Walking));
                }
                break;
            case SleepwalkerState.State.Falling:
                break;
            case SleepwalkerState.State.Dead:
                // Death moves the whole world into Losing.
                WorldState.SetState(WorldState.State.Losing);
                break;
            case SleepwalkerState.State.BeingBlown:
                break;
            case SleepwalkerState.State.FallingToDeath:
                break;
        }
    }
    
    public static void SetPause(float duration)
    {
        // A later call replaces the end time rather than adding to it.
        endPauseAt = Time.time + duration;
        WorldState.SetState(WorldState.State.ShortPause);
        SetState(SleepwalkerState.State.Idle);
    }
    
    public static void Reset()
    {
        CurrentState = SleepwalkerState.State.Idle;
    }
}
