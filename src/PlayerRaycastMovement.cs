/*
 * Turns mouse, touch or gamepad input into rigidbody motion for the player and drives the shared
 * PlayerState through walking, falling, landing and idle. Update reads raw input into InputState
 * each frame. FixedUpdate then, in order, checks ground contact and fall speed, moves an invisible
 * plane under the player, and moves the body toward the point where the pointer ray hits that
 * plane. Invisible-wall contacts recorded by the collision callbacks feed GetModifiedDirection,
 * which snaps motion to diagonals along walls. The same pointer hit also sets the PlayerLeash
 * target and keeps its fade timestamp fresh.
 */
using UnityEngine;

public class PlayerRaycastMovement: Script
{
	/// <summary>
	/// Turns percentages into fractions in GetPercentageFromVector.
	/// </summary>
	private const float INV100 = 1f / 100;

	public bool enableJoystick = false;

	/// <summary>
	/// Pointer movement starts at minMovementSpeed and ramps to maxMovementSpeed over
	/// accelerationDuration, so their ratio is the starting speed factor.
	/// </summary>
	public float minMovementSpeed = 1f;
	public float maxMovementSpeed = 4f;

	public LayerMask groundMask;
	public LayerMask deadzoneMask;

	public Transform rotationPrefab;

	// Radius of safe zone for moving the player
	public float moveSafeZoneSquareRadius = 20000;

	// Radius of the safe zone for rotating the plane
	public float rotateSafeZoneSquareRadius = 100;

	public float longIdleTimeout = 10f;

	public PhysicMaterial noFriction;
	public PhysicMaterial normalFriction;

	/// <summary>
	/// The four diagonal unit directions in the XZ plane; GetModifiedDirection rotates them by
	/// AddedRotation when snapping along an invisible wall.
	/// </summary>
	Vector3[] directions = { new Vector3(1, 0, 1).normalized, new Vector3(1, 0, -1).normalized, new Vector3(-1, 0, 1).normalized, new Vector3(-1, 0, -1).normalized };

	/// <summary>
	/// Maps from 3D to 2D, should always have rotation (1,0,0,0).
	/// </summary>
	public Quaternion AddedRotation { get; set; }

	/// <summary>
	/// Normal of the first contact with the invisible wall currently touched, or zero when none is
	/// touched; written by the collision callbacks and read by GetModifiedDirection.
	/// </summary>
	Vector3 wallNormal;
	/// <summary>
	/// Vertical velocity from the previous physics step; a large jump between steps marks a
	/// landing.
	/// </summary>
	float lastFallVelocity;
	/// <summary>
	/// Null until a short fall begins and cleared again on landing, so TimeInAir reads 0 outside a
	/// tracked fall.
	/// </summary>
	float? inAirStart;

	bool isMoving;
	/// <summary>
	/// The setter acts only on a real change, so acceleration restarts once per transition from
	/// still to moving, not on every step.
	/// </summary>
	public bool IsMoving {
		get { return isMoving; }
		private set {
			if (value == isMoving) {
				return;
			}
			isMoving = value; 
			if (isMoving) {
				accelerationStartTime = Time.time;
			}
		}
	}
	bool inAir;
	Transform movementPlane;
	PlayerGravityHandler playerGravity;
	
	HUDController hud;
	
	float colliderRadius;
	
	public GroundState GroundState { get; set; }
	public InputState InputState { get; set; }
	
	private PlayerInteraction playerInteraction;
	private bool useTouchInput;
	private bool useControllerOnly;
	
	public float touchDelta = 10f;
	public float moveTouchTime = 0.5f;
	float moveTouchStart;
	bool isInteracting; // True if player is interacting with an object
	
	public float interactionZoneSize = 4f;  // The size (in inches) of the interaction zone on a 4 inch portrait orientation screen
	public bool InInteractionZone { get; private set; }
	
	Camera mainCamera;
	
	public bool debug;

	// Controls
	public float accelerationDuration = .5f;
	float accelerationStartTime = 0;
	Vector3 lastSnapDirection = Vector3.zero;
	Quaternion lastAddedRotation = Quaternion.identity;

	CameraZoomPinch cameraZoomPinch;

	PlayerLeash leash;

	ObjectSpawner[] objectSpawners;

	ControllerHandler controllerHandler;
	/// <summary>
	/// inAir starts true, so Walking is not set before the first ground raycast. The plane goes on
	/// layer 27, the only layer the pointer ray in HandleMovement tests. The extra 0.25 lets the
	/// ground ray reach just past the sphere.
	/// </summary>
	public void Start() {
		inAir = true;
		leash = GetComponentInChildren<PlayerLeash>();

		isMoving = false;
		accelerationStartTime = 0;
		
		playerInteraction = GetComponent<PlayerInteraction>();

		controllerHandler = ControllerHandler.Instance;

		hud = GameObject.Find("HUD").GetComponent<HUDController>();
		
		mainCamera = Camera.main;

		playerGravity = GetComponent<PlayerGravityHandler>();
		
		movementPlane = Instantiate(rotationPrefab, Vector3.zero, Quaternion.identity) as Transform;
		movementPlane.gameObject.layer = 27;

		colliderRadius = ((SphereCollider)collider).radius + 0.25f;
		
		GroundState = GroundState.Floor;

		cameraZoomPinch = mainCamera.GetComponent<CameraZoomPinch>();

		objectSpawners = FindObjectsOfType<ObjectSpawner>();

		AddedRotation = Quaternion.identity;
	}

	/// <summary>
	/// Stops at the first enabled spawner that is still interpolating; an empty array counts as
	/// done.
	/// </summary>
	public bool SpawnersDone()
	{
		bool done = true;
		foreach(ObjectSpawner spawner in objectSpawners)
		{
			if(spawner.enabled && spawner.interpolating)
			{
				done = false;
				break;
			}
		}

		return done;
	}

	/// <summary>
	/// Losing and Outro force Idle on every step; world states not listed leave the player
	/// untouched.
	/// </summary>
	public void FixedUpdate() {
		switch (WorldState.CurrentState) {
		case WorldState.State.ShortPause:
		case WorldState.State.Playing:
		case WorldState.State.GameOver:
			HandleStates();
			break;
		case WorldState.State.Losing:
		case WorldState.State.Outro:
			SetStateToIdle();
			break;
		}
	}

	/// <summary>
	/// Landing lasts exactly one physics step before returning to Idle. Spawning and Despawning are
	/// not handled here.
	/// </summary>
	void HandleStates() {
		switch (PlayerState.CurrentState) {
		case PlayerState.State.LongIdle:
		case PlayerState.State.Walking:
		case PlayerState.State.FallingLong:
		case PlayerState.State.FallingShort:
			CheckFallingState();
			RotateMovementPlane();
			HandleMovement();
			break;
		case PlayerState.State.Idle:
			HandleIdle();
			CheckFallingState();
			RotateMovementPlane();
			HandleMovement();
			break;
		case PlayerState.State.Landing:
			SetStateToIdle();
			break;
		}
	}

	float idleStart;

	void HandleIdle() {
		// With the default timeout of 10, a player idle for more than 10 seconds since idleStart
		// becomes LongIdle.
		if (Time.time - idleStart > longIdleTimeout) {
			PlayerState.SetState(PlayerState.State.LongIdle);
		}
	}

	void CheckFallingState() {
		// The ground ray follows the current gravity direction, and velocity is read in the frame
		// of AddedRotation so "vertical" follows the rotated world.
		Ray groundRay = new Ray(rigidbody.position, playerGravity.gravityDirection);

		float verticalVelocity = ((Quaternion.Inverse(AddedRotation) * Rigidbody.velocity).y);
		float verticalSpeed = Mathf.Abs(verticalVelocity);
		
		if (Physics.Raycast(groundRay, colliderRadius, groundMask)) {
			collider.material = normalFriction;

			inAir = false;

			// This runs before HandleMovement in the same step, so a player who is moving still
			// ends the step in Walking.
			if (!(PlayerState.CurrentState.IsIdle())) {
				idleStart = Time.time;
				PlayerState.SetState(PlayerState.State.Idle);
			}
		} else {
			if (((PlayerState.CurrentInteractingState == PlayerState.InteractingState.Dropping)
				|| (PlayerState.CurrentInteractingState == PlayerState.InteractingState.PickingUp)
				|| (PlayerState.CurrentInteractingState.IsPickedUp()))) {

				// Use no friction while in air while picking up objects
				collider.material = noFriction;
			} else {
				// Example: walking at vertical speed 3 becomes FallingShort and starts the air
				// timer; after 0.4 s at speed 9 it becomes FallingLong, which holds until a
				// landing.
				switch (PlayerState.CurrentState) {
				case PlayerState.State.FallingLong:
					break;
				case PlayerState.State.FallingShort:
					if (TimeInAir() > 0.31f && verticalSpeed > 8f) {
						PlayerState.SetState(PlayerState.State.FallingLong);
					}
					break;
				default:
					if (verticalSpeed > 2.1f) {
						PlayerState.SetState(PlayerState.State.FallingShort);
						inAir = true;
						inAirStart = Time.time;
					}
					break;
				}
				
				collider.material = noFriction;
			}
		}

		// Returning here also skips updating lastFallVelocity, so the next comparison uses the
		// value from before carrying began.
		if (((PlayerState.CurrentInteractingState == PlayerState.InteractingState.Dropping)
			|| (PlayerState.CurrentInteractingState == PlayerState.InteractingState.PickingUp)
			|| (PlayerState.CurrentInteractingState.IsPickedUp()))) {
			// We don't want to care about velocity, it does weird things having the object on top.
			return;
		}

		// Change in vertical speed since the last step. Going from -6 to -0.5 gives 5.5, above
		// 2.08, with speed 0.5 below 2.1, so Landing is set if the air timer is running.
		float velocityChange = Mathf.Abs(verticalVelocity - lastFallVelocity);
		if (verticalSpeed < 2.1f)
		{
			inAir = false;
			if (!playerGravity.InGravityChanger && velocityChange > 2.08f && TimeInAir() > 0) {
				inAirStart = null;
				PlayerState.SetState(PlayerState.State.Landing);
			}
		}
		
		lastFallVelocity = verticalVelocity;
	}

	float TimeInAir()
	{
		if (!inAirStart.HasValue)
			return 0;
		return Time.time - inAirStart.Value;
	}

	// Returns a value in the range given by {minMovementSpeed/maxMovementSpeed, 1} 
	float GetAccelerationFactor()
	{
		float startPercent = minMovementSpeed / maxMovementSpeed;
		float t = ((Time.time - accelerationStartTime) / accelerationDuration);
		if(float.IsNaN(t)) t = 1;
		t = Mathf.Clamp01(t);

		return startPercent + t * (1 - startPercent);
	}

	void HandleMovement() {
		// Any blocking condition marks the player as still, so the next movement restarts
		// acceleration.
		if ((InputState != InputState.FreeMovement) || !InputAllowed() || cameraZoomPinch.IsZooming || TimeManager.FastForward) {
			IsMoving = false;
			return;
		}
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if(controllerHandler.ControllerEnabled) {
			// The stick vector is turned by -45 degrees and by AddedRotation and clamped to unit
			// length. It moves at full maxMovementSpeed without the acceleration ramp; target is
			// one unit ahead and is used only for facing.
			if(controllerHandler.MovedLeftStick()) {
				Vector3 dir = controllerHandler.Movement;
				dir = AddedRotation * Quaternion.Euler(0, -45, 0) * dir;
				dir = Vector3.ClampMagnitude(dir, 1);
				Vector3 target = Transform.position + dir;

				rigidbody.MovePosition(Transform.position + dir * maxMovementSpeed * Time.deltaTime);
				
				if (!inAir && PlayerState.CurrentState != PlayerState.State.Landing)
					PlayerState.SetState(PlayerState.State.Walking);

				if (GroundState == GroundState.Slope && PlayerState.CurrentInteractingState.IsPickedUp()) {
					Transform.LookAt(target.ReplaceY(Transform.position.y), Vector3.up);
				} else {
					Transform.LookAt(target, -playerGravity.gravityDirection);
				}
			}
		} else {
			if (!useControllerOnly && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 27)) {
				// The hit on the movement plane is lifted 0.5 along the player's up, undoing the
				// 0.5 drop RotateMovementPlane gives the plane.
				Vector3 hitPoint = hit.point + Transform.up * 0.5f;
				
				leash.Target = hitPoint;
				SetLastLeashUpdate();
				
				Vector3 target = hitPoint - Transform.position;
				
				// On a slope the plane stays unrotated, so the offset is rotated by AddedRotation
				// here instead.
				if (playerGravity.OnSlope) {
					target = AddedRotation * target;
				}
				
				// GetModifiedDirection returns a unit vector, so each step covers maxMovementSpeed
				// times the ramp factor times deltaTime.
				rigidbody.MovePosition(Transform.position + GetModifiedDirection(target) * (maxMovementSpeed * GetAccelerationFactor() * Time.deltaTime));

				if (!inAir && PlayerState.CurrentState != PlayerState.State.Landing)
					PlayerState.SetState(PlayerState.State.Walking);
				
				Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				
				IsMoving = true;
				InputState = InputState.FreeMovement;
				
				// Facing is left unchanged when the target is within 0.5 units (squared length
				// 0.25).
				if (target.sqrMagnitude < 0.25f) {
					return;
				}

				// When carrying on a slope, the player faces the hit point flattened to its own
				// height with world up; otherwise it faces along the target with up opposite to
				// gravity.
				if (GroundState == GroundState.Slope && PlayerState.CurrentInteractingState.IsPickedUp()) {
					Transform.LookAt(hitPoint.ReplaceY(Transform.position.y), Vector3.up);
				} else {
					Transform.LookAt(Transform.position + target, -playerGravity.gravityDirection);
				}
			}
		}
	}

	void SetStateToIdle()
	{
		idleStart = Time.time;
		PlayerState.SetState(PlayerState.State.Idle);
		IsMoving = false;
	}

	/// <summary>
	/// Projects the input onto the horizontal plane of AddedRotation. Pushing into an invisible
	/// wall (dot with the inward normal of at least 0.5) swaps the direction for a diagonal, which
	/// lets the player slide along the wall.
	/// </summary>
	Vector3 GetModifiedDirection(Vector3 vector) {
		Vector3 inputDirection = vector.normalized;
		Vector3 proj = AddedRotation * (Quaternion.Inverse(AddedRotation) * inputDirection).ReplaceY(0);
		float dot = Vector3.Dot(proj, -wallNormal);
		if (wallNormal == Vector3.zero || dot < 0.5f) {
			lastSnapDirection = Vector3.zero;
			return vector.normalized;
		} else {
			// A new diagonal is picked only when the rotation has changed or the input has swung
			// away from the held one (dot below 0.68); otherwise the held diagonal is reused. Each
			// new pick restarts acceleration.
			if ((AddedRotation != lastAddedRotation) || (Vector3.Dot(lastSnapDirection, proj) < 0.68f)) {
				accelerationStartTime = Time.time;
				lastSnapDirection = proj.ToClosestDirection(directions.Select(d => AddedRotation*d));
				lastAddedRotation = AddedRotation;
			}
			return lastSnapDirection;
		}
	}

	void OnCollisionStay(Collision other) {
		// Only the first contact's normal is kept.
		if (other.transform.tag == "InvisibleWall") {
			wallNormal = other.contacts.First().normal;
		}
	}

	void OnCollisionExit(Collision other) {
		if (other.transform.tag == "InvisibleWall") {
			wallNormal = Vector3.zero;
		}
	}
	
	public void Update() {
		// The control mode is read again every frame; pausing skips both input handling and object
		// interaction.
		useTouchInput = ControllerHandler.Instance.ControlMode != ControllerHandler.ControlType.Mouse;
		
		if (TimeManager.CurrentState == TimeManager.State.Paused) {
			return;
		}
		
		HandleInput();
		// Handle object interaction
		playerInteraction.HandleObjectInteraction();
	}

	void SetLastLeashUpdate() {
		// PlayerLeash fades its alpha over fadeDuration after LastUpdate, so the line stays
		// visible only while this keeps being refreshed during active pointer movement.
		if (useControllerOnly) {
			return;
		}
		if (WorldState.CurrentState == WorldState.State.Playing || WorldState.CurrentState == WorldState.State.ShortPause) {
			switch (PlayerState.CurrentState) {
			case PlayerState.State.Idle:
			case PlayerState.State.LongIdle:
			case PlayerState.State.Walking:
			case PlayerState.State.FallingLong:
			case PlayerState.State.FallingShort:
				if (!controllerHandler.ControllerEnabled && InputState == InputState.FreeMovement && InputAllowed() && !cameraZoomPinch.IsZooming) {
					leash.LastUpdate = Time.time;
				}
				break;
			}
		}
	}

	void HandleInput() {
		// Fast-forward forces Idle outside the credits.
		if (TimeManager.FastForward && !SceneManager.Instance.IsCredits) {
			SetStateToIdle();
		}
		InInteractionZone = IsTouchInInteractionZone();
		
		if (!hud.PlayerLock()) {
			if(controllerHandler.ControllerEnabled) {
				if(controllerHandler.MovedLeftStick() && !TimeManager.FastForward) {
					InputState = InputState.FreeMovement;
				} else {
					InputState = InputState.Idle;
				}
			} else if (useTouchInput && !useControllerOnly) {
				// With no touches, InputState keeps its last value.
				if (Input.touches.Length == 0)
					return;
				
				Touch touch = Input.GetTouch(0);

				if (debug)
					Log.Debug("Number of touches: " + Input.touches.Length);
				
				switch (touch.phase) {
				case TouchPhase.Began:
					// A touch that starts on an object, or in the interaction zone with an object
					// in front, begins an interaction instead of movement.
					if (playerInteraction.IsPointOverObject(touch.position) || (InInteractionZone && playerInteraction.objectInFront != null)) {
						// Start time counter
						moveTouchStart = Time.time;
						InputState = InputState.Idle;
						isInteracting = true;
					} else {
						InputState = InputState.FreeMovement;
						isInteracting = false;
					}
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					if (isInteracting && (playerInteraction.objectHighlighted != null || (InInteractionZone && playerInteraction.objectInFront != null))) {
						// Still interacting
						moveTouchStart = Time.time;
						InputState = InputState.Idle;
					} else {
						InputState = InputState.FreeMovement;
						isInteracting = false;
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					// moveTouchStart is refreshed only while interacting, so a release within 0.5
					// s of the last interacting frame counts as a tap (Interact); any other
					// release goes Idle.
					if (Time.time - moveTouchStart < 0.5) {
						InputState = InputState.Interact;
					} else {
						InputState = InputState.Idle;
					}
					break;
				}
			} else {
				if (Input.GetButtonDown("Mouse Move")) {
					InputState = InputState.FreeMovement;
				}
				if (Input.GetButtonUp("Mouse Move")) {
					InputState = InputState.Idle;
				}
			}
		} else {
			InputState = InputState.Idle;
		}
	}

	Vector2 GetPercentageFromVector(Vector2 vector)
	{
		// Example: (50, 25) on an 800 by 600 screen gives (400, 150).
		return new Vector2(Screen.width * INV100 * vector.x, Screen.height * INV100 * vector.y);
	}

	// Use LateUpdate to avoid snapping
	public void LateUpdate() {
		if (TimeManager.CurrentState == TimeManager.State.Paused) {
			return;
		}
		
		// Catches a button release here as well, after the other scripts have run their Update.
		if (!hud.PlayerLock() && !useTouchInput && Input.GetButtonUp("Mouse Move")) {
			InputState = InputState.Idle;
		}
	}

	void RotateMovementPlane()
	{
		// The plane sits 0.5 below the player along its up; it is flat on slopes and follows
		// AddedRotation elsewhere.
		movementPlane.position = Transform.position - Transform.up * 0.5f;

		movementPlane.rotation = Quaternion.identity;
		
		if (!playerGravity.OnSlope) {
			movementPlane.rotation = AddedRotation;
		}
	}

	// Raycasts from the touch position to see if there is an object colliding with the interaction zone
	// Returns true if the touch started in the isometric zone and can therefore be used for pickup etc.
	public bool IsTouchInInteractionZone()
	{
		// Without touches in touch mode this returns false; otherwise it checks every hit on
		// deadzoneMask for a collider named "DeadZone".
		if (useControllerOnly) {
			return false;
		}
		if (useTouchInput && Input.touches.Length == 0)
			return false;
		
		Vector3 position;
		
		if (useTouchInput)
			position = Input.touches[0].position;
		else 
			position = Input.mousePosition;
		
		Ray ray = mainCamera.ScreenPointToRay(position);
		
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, deadzoneMask);
		
		foreach (RaycastHit h in hits) {
			if (h.collider.name == "DeadZone")
				return true;
		}
		return false;
	}

	public bool InputAllowed() {
		
		if(controllerHandler.ControllerEnabled) {
			return true;
		}

		// Rejects pointers within about 44.7 pixels (squared 2000) of a point at the horizontal
		// center and 46% height. On a 1080 by 1920 screen that point is (540, 883.2); a touch at
		// (560, 900) gives 400 + 282 = 682, which is refused.
		Vector2 from = new Vector2(Screen.width / 2, Screen.height * 0.46f);
		Vector2 to;
		
		if (useTouchInput && Input.touches.Length > 0)
		{
			to = Input.GetTouch(0).position;
		}
		else 
		{
			to = Input.mousePosition.XY();
		}
		
		return (from - to).sqrMagnitude >= (2000f);
	}
	
	// Returns true if the mouse is inside the collider with the "SafeZone" tag
	public bool MouseInMoveSafeZone()
	{
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
		// Only the nearest hit on layer 30 counts, and only if it is tagged SafeZone.
		LayerMask mask = (1 << 30);
		
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			return (hit.collider.tag == "SafeZone");
		}
		
		return false;
	}
	
	bool MouseInRotateSafeZone()
	{
		Vector2 from = new Vector2((GUIScaleUtility.WIDTH * 0.5f), (GUIScaleUtility.HEIGHT * 0.5f));
		Vector2 to = GUIScaleUtility.GetMousePosition();
		
		// Compares squared distance in GUI-scaled coordinates; the default 100 means within 10
		// units of the center.
		return ((from - to).sqrMagnitude < rotateSafeZoneSquareRadius);
	}
}
