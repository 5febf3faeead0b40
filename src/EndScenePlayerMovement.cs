/*
 * Moves the player character in the closing credits using controller, touch or mouse input. Update
 * turns raw input into InputState. Once no ObjectSpawner is interpolating, FixedUpdate runs the
 * falling check, recentres the movement plane, moves the body and promotes long idling. Mouse and
 * touch movement raycast onto an instantiated plane on layer 27 that follows the player and
 * carries AddedRotation, while controller movement reads the stick directly. The falling check
 * runs before movement, so a grounded step sets Idle first and movement can then set Walking.
 */
using UnityEngine;

public class EndScenePlayerMovement : Script 
{
    /// <summary>
    /// Multiplier that turns a percentage into a fraction, used to size screen-space distances from
    /// Screen.width.
    /// </summary>
    float INV100 = 0.01f;

    /// <summary>
    /// The setter ignores repeated values, so the acceleration ramp restarts only on a
    /// false-to-true change and keeps rising while movement continues.
    /// </summary>
    public  bool                 IsMoving { get{ return isMoving; } private set{ if (value == isMoving) return; isMoving = value; if (isMoving) accelerationStartTime = Time.time; } }
    public LayerMask             groundMask;
    public float                 minMovementSpeed = 1;
    public float                 maxMovementSpeed = 4;
    public float                 moveSafeZoneSquareRadius = 20000;
    public float                 rotateSafeZoneSquareRadius = 100;
    public Transform             rotationPrefab;
    public float                 longIdleTimeout = 10;
    public float                 touchDelta = 10;
    public float                 moveTouchTime = 0.5f;
    public float                 interactionZoneSize = 4;
    /// <summary>
    /// Squared pixel radius set in Start, compared against squared distances so no square root is
    /// needed.
    /// </summary>
    int                          interactionZoneSquareRadius;
	ControllerHandler            controllerHandler;
    Credits3D                    credits3D;
    float                        idleStart;
    public  bool                 InInteractionZone { get; private set; }
    public  bool                 enableJoystick = false;
    public  float                accelerationDuration = 0.5f;
    bool                         isMoving;
    Transform                    movementPlane;
    Camera                       mainCamera;
    HUDController                hud;
    public  GroundState          GroundState { get; set; }
    public  InputState           InputState { get; set; }
    public  PhysicMaterial       noFriction;
    public  PhysicMaterial       normalFriction;
    /// <summary>
    /// Sphere radius plus a 0.25 margin, used as the length of the downward ground ray.
    /// </summary>
    float                        colliderRadius;
    bool                         useTouchInput;
    public  Quaternion           AddedRotation { get; set; }
    public  bool                 debug = false;
    float                        accelerationStartTime;
    ObjectSpawner[]              objectSpawners;
         
    public void Start()
    {
        useTouchInput = true;
        PlayerState.SetState(PlayerState.InteractingState.Idle);
        isMoving =  false;
        accelerationStartTime = 0;
        hud = GameObject.Find("HUD").GetComponent<HUDController>();
        mainCamera = Camera.main;
        // The plane is the raycast target for mouse and touch movement, and layer 27 matches the
        // mask in HandleMovement.
        movementPlane = Instantiate(rotationPrefab, Vector3.zero, Quaternion.identity) as Transform;
        movementPlane.gameObject.layer = 27;
        // Collider is cast to SphereCollider, so the object must carry a sphere collider.
        colliderRadius = ((SphereCollider)Collider).radius + 0.25f;
        GroundState = GroundState.Floor;
        // Example: a 1920 pixel wide screen with interactionZoneSize 4 gives 76.8, which rounds to
        // 77, so the squared radius is 5929.
        int interactionZoneRadius = Mathf.RoundToInt(Screen.width * INV100 * interactionZoneSize);
        interactionZoneSquareRadius = interactionZoneRadius * interactionZoneRadius;
        objectSpawners = FindObjectsOfType<ObjectSpawner>();
	    controllerHandler = ControllerHandler.Instance;       
        credits3D = FindObjectOfType<Credits3D>();
    }

    /// <summary>
    /// Returns true when no spawner is interpolating; with no spawners in the scene it returns
    /// true.
    /// </summary>
    public bool SpawnersDone()
    {
        bool spawnersDone = true;
        foreach(ObjectSpawner spawner in objectSpawners)
        {
            if (spawner.interpolating)
            {
                spawnersDone = false;
                break;
            }
        }

        return spawnersDone;
    }

    public void FixedUpdate()
    {
        if (!SpawnersDone())
        {
            return;
        }
        switch (WorldState.CurrentState)
        {
            case WorldState.State.ShortPause:
            case WorldState.State.Playing:
            case WorldState.State.GameOver:
                HandleStates();
                break;
            case WorldState.State.Losing:
            case WorldState.State.Outro:
                // Losing and Outro force the player to Idle, and any other world state not listed
                // leaves it untouched.
                SetStateToIdle();
                break;
        }
    }

    void HandleStates()
    {
        CheckFallingState();
        RotateMovementPlane();
        HandleMovement();
        // idleStart is refreshed on every step spent in a non-idle state, so the long-idle clock
        // counts from the last such step.
        if(PlayerState.CurrentState != PlayerState.State.Idle && 
           PlayerState.CurrentState != PlayerState.State.LongIdle)
        {
            idleStart = Time.time;
        }
        HandleIdle();
    }

    void HandleIdle()
    {
        // Example: with longIdleTimeout 10 and the last non-idle step at 30 s, LongIdle is set on
        // every step from just after 40 s.
        if(Time.time - idleStart > longIdleTimeout)
        {
            PlayerState.SetState(PlayerState.State.LongIdle);
        }
    }

    void CheckFallingState()
    {
        // The ray starts at the body centre and is only colliderRadius long, so only ground just
        // under the sphere counts.
        Ray ray = new Ray(Rigidbody.position, Vector3.down);

        if (Physics.Raycast(ray, colliderRadius, groundMask))
        {
            Collider.material = normalFriction;
            PlayerState.SetState(PlayerState.State.Idle);
            return;
        }
        else if (PlayerState.CurrentInteractingState == PlayerState.InteractingState.Dropping || PlayerState.CurrentInteractingState == PlayerState.InteractingState.PickingUp)
        {
            return; 
        }

        PlayerState.SetState(PlayerState.State.FallingLong);
        Collider.material = noFriction;
    }

    /// <summary>
    /// Ramps a speed multiplier linearly from minMovementSpeed/maxMovementSpeed up to 1 over
    /// accelerationDuration. Example: min 1, max 4 and duration 0.5, taken 0.25 s after IsMoving
    /// turned true, give t 0.5 and 0.25 + 0.5 × 0.75 = 0.625.
    /// </summary>
    float GetAccelerationFactor()
    {
        float accelerationFactor = minMovementSpeed / maxMovementSpeed;
        float t = (Time.time - accelerationStartTime) / accelerationDuration;
            
        // With a zero duration, 0/0 gives NaN at the ramp start and is treated as fully
        // accelerated; a nonzero time over zero gives infinity, which Clamp01 turns into 1.
        if (float.IsNaN(t))
            t = 1;
        t = Mathf.Clamp01(t);
        return  accelerationFactor + t * (1 - accelerationFactor);        
    }

    void HandleMovement()
    {
		// The back request is checked before the input gating below, so it still works when
		// movement input is refused.
		if( controllerHandler.Back || Input.GetKeyDown(KeyCode.Escape))
		{
			credits3D.GoBack();            
		}

        // Movement needs FreeMovement from HandleInput and a pointer outside the blocked centre
        // zone; otherwise IsMoving drops, and the ramp restarts on the next move.
        if (InputState != InputState.FreeMovement || !InputAllowed())
        {
            IsMoving = false;
            return;
        }

        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        if ( controllerHandler.ControllerEnabled )
		{
            //KEYBOARD/JOYSTICK CONTROL FOR MOVEMENT
            if (controllerHandler.MovedLeftStick())
            {
                if (PlayerState.CurrentState != PlayerState.State.FallingLong)
                {
                    PlayerState.SetState(PlayerState.State.Walking);
                }
                // Stick vertical drives world x and stick horizontal drives world z. The vector is
                // turned by AddedRotation and a fixed -45 degree yaw, then clamped to length 1 so
                // diagonals are not faster.
                Vector3 movementVector = new Vector3(controllerHandler.JoyVertical, 0, controllerHandler.JoyHorizontal);             

				movementVector = AddedRotation * Quaternion.Euler(0, -45, 0) * movementVector;
				movementVector = Vector3.ClampMagnitude(movementVector, 1);

                Vector3 pos = Transform.position + movementVector;

                {
                   
                    // Controller movement always uses the full maxMovementSpeed, with no
                    // acceleration ramp.
                    Rigidbody.MovePosition(Transform.position + movementVector * maxMovementSpeed
                        * Time.deltaTime);
            
                    // On a slope while carrying something, the look target is flattened to the
                    // player's own height so the body does not pitch along the slope.
                    if(GroundState == GroundState.Slope 
                        && PlayerStateUtility.IsPickedUp(PlayerState.CurrentInteractingState))
                    {
                        Transform.LookAt(pos.ReplaceY(transform.position.y), Vector3.up) ;
                    }
                    else
                    {
                        Transform.LookAt(pos, -Vector3.down);   
                    }
                    
                }
            }
		}
		// MOUSE/TOUCH CONTROL FOR MOVEMENT

		else	
		{
		 RaycastHit hit;

	        // Only layer 27 is hit, so the target is the pointer projected onto the movement
	        // plane.
	        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 27))
	        {
	            Vector3 movementVector = hit.point - Transform.position;

	            // Targets within one unit are ignored, and the state and IsMoving are left as they
	            // were.
	            if (movementVector.magnitude < 1)
	                return;

	            // GetModifiedDirection keeps only the z part of the direction, scaled by the
	            // acceleration ramp.
	            Rigidbody.MovePosition(Transform.position +
	                GetModifiedDirection(movementVector) * maxMovementSpeed * GetAccelerationFactor()
	                * Time.deltaTime);
	            if (PlayerState.CurrentState != PlayerState.State.FallingLong)
	                PlayerState.SetState(PlayerState.State.Walking);

	            // Physics is kept from rotating the body, and facing is set by LookAt instead.
	            Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
	            IsMoving = true;

	        
	            InputState = InputState.FreeMovement;
	            if (movementVector.sqrMagnitude < 0.0625f * 4)
	                return;

	            Vector3 rotation = Transform.eulerAngles;
	            rotation.x = 0;
	            rotation.z = 0;
	            Transform.eulerAngles = rotation;
				if(GroundState == GroundState.Slope 
					&& PlayerStateUtility.IsPickedUp(PlayerState.CurrentInteractingState))
				{
	            	Transform.LookAt(hit.point.ReplaceY(transform.position.y), Vector3.up) ;
				}
				else
				{
					 Transform.LookAt(hit.point, -Vector3.down);	
				}
	        	}
		}
		
    }

    void SetStateToIdle()
    {
        PlayerState.SetState(PlayerState.State.Idle);
        IsMoving = false;
    }

    /// <summary>
    /// Normalizes the vector, then zeroes x and y. Example: (3, 0, 4) normalizes to (0.6, 0, 0.8),
    /// and the method returns (0, 0, 0.8).
    /// </summary>
    Vector3 GetModifiedDirection(Vector3 vector)
    {
		Vector3 newVector = vector.normalized;
		newVector.x = 0;
		newVector.y = 0;

		return newVector;
    }

    public void Update()
    {
        // While time is paused, input is not read and InputState keeps its last value.
        if (TimeManager.CurrentState == TimeManager.State.Paused)
            return;
        HandleInput();
    }

    void HandleInput()
    {
        // Fast forward outside the credits drops the player to Idle, but input is still read
        // afterwards.
        if (TimeManager.FastForward && !SceneManager.Instance.IsCredits)
        {
            SetStateToIdle();
        }

        InInteractionZone = IsTouchInInteractionZone();

        if (!hud.PlayerLock())
        {
            if (controllerHandler.ControllerEnabled)
            {
                //CONTROLLER MOVEMENT

                if (controllerHandler.MovedLeftStick() && !TimeManager.FastForward)
                {
                    InputState = InputState.FreeMovement;
                }
                else
                {
                    InputState = InputState.Idle;
                }
            }
            else if (useTouchInput)
            {
                // With no touches the input state is left as it was, and only the first touch
                // decides movement.
                if (Input.touches.Length == 0)
                    return;

                Touch touch = Input.GetTouch(0);

                if (debug)
                    Log.Debug("Number of touches: " + Input.touches.Length);

                switch (touch.phase)
                {
                    // Began, Moved and Stationary all mean a finger is down, so movement continues
                    // while it is held still.
                    case TouchPhase.Began:
                        InputState = InputState.FreeMovement;
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:                    
                        InputState = InputState.FreeMovement;
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        InputState = InputState.Idle;
                        break;
                }
            }

            // Mouse
            else
            {
                if (Input.GetButtonDown("Mouse Move"))
                {
                    InputState = InputState.FreeMovement;
                }

                if (Input.GetButtonUp("Mouse Move"))
                {
                    InputState = InputState.Idle;
                }

            }
        }
        else
        {
            // A HUD lock always cancels movement input.
            InputState = InputState.Idle;
        }
    }


    /// <summary>
    /// Reads the vector as percentages of screen width and height and returns pixels. Example: (50,
    /// 25) on a 1920×1080 screen gives (960, 270).
    /// </summary>
    Vector2 GetPercentageFromVector(Vector2 vector)
    {
        float x = INV100 * Screen.width * vector.x;
        float y = INV100 * Screen.height * vector.y;
        return new Vector2(x,y);
    }

    public void LateUpdate()
    {
        if (TimeManager.CurrentState == TimeManager.State.Paused)
            return;

        // Runs after every Update of the frame, so a button release ends in Idle even if
        // FreeMovement was written earlier in the frame.
        if(!hud.PlayerLock() && !useTouchInput && Input.GetButtonUp("Mouse Move"))
        {
            InputState = InputState.Idle;
        }
    }

    void RotateMovementPlane()
    {
        // The rotation is reset to identity before AddedRotation is applied, so it doesn't pile up
        // from step to step.
        Vector3 position = Transform.position;
        movementPlane.position = position;
        movementPlane.rotation = Quaternion.identity;
        movementPlane.Rotate(AddedRotation.eulerAngles);
    }

    public bool IsTouchInInteractionZone()
    {
        // In touch mode with no finger down there is nothing to compare against, so the result is
        // false.
        if ((useTouchInput && Input.touches.Length == 0))
            return false;

        Vector2 ownPosition = Camera.main.WorldToScreenPoint(base.transform.position).
                                    XY();

        Vector2 touchPosition = useTouchInput ? Input.GetTouch(0).position : Input.mousePosition.XY();

        Vector2 deltaPosition = ownPosition - touchPosition;
        return deltaPosition.sqrMagnitude < interactionZoneSquareRadius;
    }

    public bool InputAllowed()
    {
        // The blocked centre sits at half the screen width and 46% of its height. The pointer must
        // be at least √2000, about 44.7 units, away from it.
        Vector2 center = new Vector2(Screen.width / 2, Screen.height * 0.46f);
        Vector2 pointerPosition;
        if ((!useTouchInput || Input.touches.Length <= 0))
        {
            pointerPosition = Input.mousePosition.XY();
        }
        else
        {
            pointerPosition = Input.GetTouch(0).position;
        }

        Vector2 distance = center - pointerPosition;
        return distance.sqrMagnitude >= 2000;
    }

    /// <summary>
    /// Raycasts against layer 30 only and returns true when the first hit is tagged SafeZone; a
    /// miss returns false.
    /// </summary>
    public bool MouseInMoveSafeZone()
    {
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        LayerMask mask = 1<<30;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            return hit.collider.tag == "SafeZone";

        return false;
    }

    bool MouseInRotateSafeZone()
    {
        Vector2 centerOfScreen = new Vector2(GUIScaleUtility.WIDTH * 0.5f, GUIScaleUtility.HEIGHT * 0.5f);
        Vector2 mousePosition = GUIScaleUtility.GetMousePosition();

        Vector2 distance = centerOfScreen - mousePosition;

        // With rotateSafeZoneSquareRadius 100, the mouse must be within 10 GUIScaleUtility units
        // of the centre.
        return distance.sqrMagnitude < rotateSafeZoneSquareRadius;
    }
}
