/*
 * Holds the player's movement and interaction states as static values shared by every script, and
 * reacts to movement-state changes once per frame.
 */
using UnityEngine;

public class PlayerState : Script
{
	public enum State {
		Idle, 
		LongIdle, 
		Spawning, 
		Despawning, 
		Landing, 
		Walking, 
		FallingLong, 
		FallingShort,
	}

	public enum InteractingState {
		Idle,
		PickingUp,
		PickedUpApple,
		PickedUpFish,
		Dropping,
	}

	private static State currentState;
	public static State CurrentState {
		get {
			return currentState;
		}
	}

	private static State previousState;
	public static State PreviousState {
		get {
			return previousState;
		}
	}
	
	private static InteractingState currentInteractingState;
	
	public static InteractingState CurrentInteractingState {
		get {
			return currentInteractingState;
		}
	}
	
	private static InteractingState previousInteractingState;
	
	public static InteractingState PreviousInteractingState {
		get {
			return previousInteractingState;
		}
	}
	
	/// <summary>
	/// Only the current value is written. previousState catches up in HandleState, so several
	/// changes within one frame count as one change from the last handled state.
	/// </summary>
	public static void SetState(State state) {
		currentState = state;
	}

	/// <summary>
	/// Unlike the movement state, the previous interaction state is recorded right away.
	/// </summary>
	public static void SetState(InteractingState state) {
		previousInteractingState = currentInteractingState;
		currentInteractingState = state;
	}
	
	bool StateChanged {
		get {
			return !(currentState == previousState);
		}
	}
	
	void Awake() {
		// Projectors stay disabled until a Spawning state is handled.
		Reset();
		// Disable all projectors
		foreach (Projector projector in GameObject.GetComponentsInChildren<Projector>())
		{
			projector.enabled = false;
		}
	}
	
	void Update() {
		HandleState();
	}

	void HandleState() {
		if (StateChanged) {
			switch (currentState) {
			case State.Walking:
				break;
			case State.FallingShort:
				break;
			case State.FallingLong:
				break;
			case State.Idle:
				break;
			case State.LongIdle:
				break;
			case State.Spawning:
				if (PlayerSpawnpoint.Instance != null) {
					foreach (Projector projector in GameObject.GetComponentsInChildren<Projector>())
					{
						projector.enabled = true;
					}
				}
				break;
			}
			previousState = currentState;
		}
		
		// Runs every frame, whether or not the state changed.
		PlayerAnimationHandler.HandleStateChanged();
	}

	/// <summary>
	/// Interaction states are left unchanged.
	/// </summary>
	public static void Reset() {
		currentState = State.Idle;
	}
}

public static class PlayerStateUtility
{
	public static bool IsIdle(this PlayerState.State state) {
		return state == PlayerState.State.Idle || state == PlayerState.State.LongIdle;
	}

	public static bool IsFalling(this PlayerState.State state) {
		return state == PlayerState.State.FallingShort || state == PlayerState.State.FallingLong;
	}

	public static bool IsPickedUp(this PlayerState.InteractingState state)
	{
		return state == PlayerState.InteractingState.PickedUpApple || state == PlayerState.InteractingState.PickedUpFish;
	}
}
