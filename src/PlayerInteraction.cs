/*
 * Lets the player pick up, carry and put down the carriable objects: objects on the "Solid Object"
 * layer tagged "Apple" or "Fish" (the tag picks the carrying pose). objectInFront is the
 * carriable within reach ahead of the player and, while held, the carried object (a child of the
 * player). An interaction (a tap that PlayerRaycastMovement turns into InputState.Interact, or the
 * controller's interact button) lifts it over pickUpTime (PickingUp, then PickedUpApple or
 * PickedUpFish) or puts it down on the free grid cell in front over dropTime (Dropping, then Idle).
 * While it is held, the rotate button turns it a quarter turn.
 */
using UnityEngine;

public class PlayerInteraction : Script
{
	public GameObject objectInFront;
	// The carriable under the pointer while nothing is held.
	public GameObject objectHighlighted;
	// True while something is held and the cell in front is free to put it on.
	public bool mousePlacedOK;

	public float reach = 1f;
	public float pickUpTime = 0.3f;
	public float dropTime = 0.5f;
	public Vector3 carryOffset = new Vector3(0f, 0.6f, 0.7f);

	int objectMask;
	PlayerRaycastMovement movement;
	RotateButton rotateButton;
	Vector3 moveFrom;
	Vector3 moveTo;
	float moveStart;
	float heightOffset;

	void Start() {
		objectMask = 1 << LayerMask.NameToLayer("Solid Object");
		movement = GetComponent<PlayerRaycastMovement>();
		rotateButton = FindObjectOfType<RotateButton>();
		// The interaction state is static, so a level left while carrying must not carry it over.
		PlayerState.SetState(PlayerState.InteractingState.Idle);
	}

	public void HandleObjectInteraction() {
		PlayerState.InteractingState state = PlayerState.CurrentInteractingState;
		Transform held = objectInFront != null ? objectInFront.transform : null;
		if (state == PlayerState.InteractingState.PickingUp) {
			float t = Mathf.Clamp01((Time.time - moveStart) / pickUpTime);
			held.localPosition = Vector3.Lerp(moveFrom, carryOffset, t);
			if (t >= 1f) {
				PlayerState.SetState(objectInFront.HasTag("Fish") ? PlayerState.InteractingState.PickedUpFish : PlayerState.InteractingState.PickedUpApple);
			}
			return;
		}
		if (state == PlayerState.InteractingState.Dropping) {
			float t = Mathf.Clamp01((Time.time - moveStart) / dropTime);
			held.position = Vector3.Lerp(moveFrom, moveTo, t);
			if (t >= 1f) {
				Flurry.LogLevelPlaceEvent(objectInFront);
				objectInFront = null;
				PlayerState.SetState(PlayerState.InteractingState.Idle);
			}
			return;
		}

		bool interact = (movement.InputState == InputState.Interact || ControllerHandler.Instance.Interact)
			&& (WorldState.CurrentState == WorldState.State.Playing || WorldState.CurrentState == WorldState.State.ShortPause);
		// A tap is used up here; otherwise InputState stays Interact until the next touch.
		if (movement.InputState == InputState.Interact) {
			movement.InputState = InputState.Idle;
		}

		if (state.IsPickedUp()) {
			objectHighlighted = null;
			if (rotateButton != null && rotateButton.ButtonPushed) {
				held.Rotate(Vector3.up * 90f);
				rotateButton.ButtonPushed = false;
			}
			moveTo = Grid.GetNearestWholeGridPosition(Transform.position + Transform.forward * reach).ReplaceY(Transform.position.y + heightOffset);
			mousePlacedOK = CanPlace(moveTo);
			if (interact && mousePlacedOK) {
				held.parent = null;
				held.SnapRotation();
				moveFrom = held.position;
				moveStart = Time.time;
				PlayerState.SetState(PlayerState.InteractingState.Dropping);
			}
			return;
		}

		mousePlacedOK = false;
		objectHighlighted = CarriableAt(Camera.main.ScreenPointToRay(Input.touchCount > 0 ? Input.GetTouch(0).position : Input.mousePosition.XY()), Mathf.Infinity);
		objectInFront = CarriableAt(new Ray(Transform.position, Transform.forward), reach);
		if (interact && objectInFront != null) {
			held = objectInFront.transform;
			heightOffset = held.position.y - Transform.position.y;
			held.parent = Transform;
			moveFrom = held.localPosition;
			moveStart = Time.time;
			PlayerState.SetState(PlayerState.InteractingState.PickingUp);
		}
	}

	public bool IsPointOverObject(Vector2 screenPoint) {
		return CarriableAt(Camera.main.ScreenPointToRay(screenPoint), Mathf.Infinity) != null;
	}

	GameObject CarriableAt(Ray ray, float distance) {
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, distance, objectMask)) {
			GameObject o = hit.collider.gameObject;
			if (o.HasTag("Apple") || o.HasTag("Fish")) {
				return o;
			}
		}
		return null;
	}

	// The cell is free when nothing but the held object lies between the player and it, and
	// there is ground under it.
	bool CanPlace(Vector3 point) {
		Vector3 toPoint = point - Transform.position;
		return !HitsOther(new Ray(Transform.position, toPoint), toPoint.magnitude, objectMask)
			&& HitsOther(new Ray(point + Vector3.up * 0.5f, Vector3.down), 1.5f + Mathf.Abs(heightOffset), movement.groundMask);
	}

	bool HitsOther(Ray ray, float distance, int mask) {
		foreach (RaycastHit hit in Physics.RaycastAll(ray, distance, mask)) {
			if (hit.collider.gameObject != objectInFront) {
				return true;
			}
		}
		return false;
	}
}
