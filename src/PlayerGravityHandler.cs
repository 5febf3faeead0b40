/*
 * Applies gravity to the player's rigidbody as an acceleration on each physics step and turns its
 * direction while the player is inside stairs or slope trigger volumes. Entering a trigger records
 * a stairs record, or appends a slope record to a list, and sets the camera and movement ground
 * states. On each FixedUpdate, slopes and then stairs project the player onto their start-to-end
 * line to get a progress t, and t blends both the gravity direction and the movement's added
 * rotation. On exit, stairs gravity is fixed at the nearer end, slope records are removed by ID,
 * and once none remain gravity snaps to an axis. OnCollisionStay can freeze the rigidbody, and
 * FixedUpdate restores the saved constraints at the start of each step.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class PlayerGravityHandler : Script
{
    #region Public variables

    public float gravityFactor = 1;

    #endregion

    #region Private variables

    /// <summary>
    /// When slopes overlap, the one whose t is closest to this midpoint is the one applied.
    /// </summary>
    private const float SLOPE_ROTATION = 0.5f;
    private const float SLOPE_GRAVITY = 0.0f;
    private float entityHeight;
    private CameraScript cameraScript;

    [HideInInspector]
    public Vector3 gravityDirection;

    private Vector3 gravity;
    private float gravityMagnitude;
    private StairsInformation stairs;
    private LinkedList<SlopeInformation> slopes;
    private PlayerRaycastMovement playerMovement;
    private bool isStarted;

	private int planeCount;

	private RigidbodyConstraints defaultConstraints;
    #endregion

    #region Setup and update
    void Awake()
    {
        // The magnitude is fixed here; ChangeGravity afterwards only changes the direction.
        gravity = Physics.gravity * gravityFactor;
        gravityDirection = gravity.normalized;
        gravityMagnitude = gravity.magnitude;
        // The sphere radius serves as the height passed to the stairs and slope queries.
        entityHeight = GetComponent<SphereCollider>().radius;
        playerMovement = GetComponent<PlayerRaycastMovement>();
        cameraScript = Camera.main.GetComponent<CameraScript>();
        slopes = new LinkedList<SlopeInformation>();
        stairs = null;
    }

    void Start()
    {
		planeCount = 0;

        isStarted = true;

		// Saved so FixedUpdate can undo the FreezeAll set in OnCollisionStay.
		defaultConstraints = rigidbody.constraints;
    }

    void FixedUpdate()
    {
        // Because this reset runs every step, a freeze lasts only while the collision condition
        // keeps holding.
        rigidbody.constraints = defaultConstraints;
        rigidbody.AddForce(gravity, ForceMode.Acceleration);
        // When both a slope and stairs are active, stairs run last, so their gravity wins.
        HandleSlopeGravity();
        HandleStairsGravity();
    }

    private void ChangeGravity(Vector3 direction)
    {
        gravityDirection = direction;
        gravity = gravityDirection * gravityMagnitude;
    }
    #endregion

    #region Collision

    private void OnTriggerEnter(Collider collider)
    {
        // Triggers are ignored before Start and during the PrePlay and Intro states.
        if (!isStarted || WorldState.CurrentState == WorldState.State.PrePlay ||
            WorldState.CurrentState == WorldState.State.Intro)
        {
            return;
        }

        if(collider.transform.tag == "Plane")
        {
            planeCount++;
        }

        if (collider.transform.tag == "Stairs")
        {
            // Only one stairs record is kept, so a new one replaces the old.
            stairs = collider.GetComponent<StairsGravity>().GetStairsInformation(entityHeight);
            cameraScript.YPlusSlopeUnlocked = true;
            playerMovement.GroundState = GroundState.Stairs;
        }

        if (collider.tag == "Slope")
        {
            // Slopes go into a list so that overlapping slope volumes can be active together.
            slopes.AddLast(collider.GetComponent<SlopeGravity>().GetSlopeInformation(entityHeight));
            cameraScript.YPlusSlopeUnlocked = true;
            playerMovement.GroundState = GroundState.Slope;
            
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        switch (PlayerState.CurrentInteractingState)
        {
            case PlayerState.InteractingState.Idle:
            case PlayerState.InteractingState.PickedUpApple:
            case PlayerState.InteractingState.PickedUpFish:
                if (!playerMovement.IsMoving)
                {
                    // A dot product of at least 0.95 means the contact lies within about 18
                    // degrees of the gravity direction, which treats it as ground underfoot.
                    if (slopes.Count > 0 || stairs != null
                        || collision.contacts.Any(c => Vector3.Dot((c.point - Transform.position).normalized, gravityDirection) >= 0.95f))
                    {
                        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                        rigidbody.velocity = Vector3.zero;
                    }
                }
                break;
        }
    }

    private void HandleStairsGravity()
    {
        if (stairs == null)
        {
            return;
        }
        float t = GetT(stairs);
        SetStairsGravity(t, stairs);
    }

    private void HandleSlopeGravity()
    {
        float t = 0.0f;
        float distance;
        float bestT = 0.0f;
        float bestDist = float.PositiveInfinity;
        SlopeInformation currentSlope = null;

        foreach (var slope in slopes)
        {
            // Example: slope t values of 0.2 and 0.6 are 0.3 and 0.1 away from 0.5, so the second
            // slope is chosen.
            t = GetT(slope);
            distance = Mathf.Abs(t - SLOPE_ROTATION);
            if (distance < bestDist)
            {
                bestDist = distance;
                bestT = t;
                currentSlope = slope;
            }
        }

        if (currentSlope != null)
        {
            SetSlopeGravity(bestT, currentSlope);
        }
    }

    private float GetT(StairsInformation stairs)
    {
        return GetT(stairs.StartPosition, stairs.EndPosition);
    }

    private float GetT(SlopeInformation slope)
    {
        return GetT(slope.StartPosition, slope.EndPosition);
    }

    private float GetT(Vector3 start, Vector3 end)
    {
        // The rotation turns the start-to-end direction onto +X, so x measures distance along the
        // line. Example: if start maps to 0, end to 10 and the player to 2.5, t is 0.25. Values
        // fall outside 0..1 beyond the ends.
        Quaternion rotation = Quaternion.LookRotation(Vector3.right) * Quaternion.Inverse(Quaternion.LookRotation((end - start).normalized));
        float startPos = (rotation * start).x;
        return ((rotation * Transform.position).x - startPos) / ((rotation * end).x - startPos);
    }

    private void SetSlopeGravity(float t, SlopeInformation slope)
    {
        t = Mathf.Clamp01(t);

        float factor;
        // Only the first and last 11% of a slope blend gravity. Example: t of 0.055 gives a factor
        // of 0.5, halfway between down and the slope's gravity.
        if (t < 0.11f)
        {
            factor = t * (1.0f / 0.11f);
            ChangeGravity(Vector3.Slerp(Vector3.down, slope.Gravity, factor));
            playerMovement.AddedRotation = Quaternion.Slerp(Quaternion.identity, slope.Rotation, factor);
        }
        else if (t > 1.0f - 0.11f)
        {
            // Example: t of 0.945 gives (0.945 − 0.89) / 0.11 = 0.5, halfway back to down.
            factor = (t - (1.0f - 0.11f)) * (1.0f / 0.11f);
            ChangeGravity(Vector3.Slerp(slope.Gravity, Vector3.down, factor));
            playerMovement.AddedRotation = Quaternion.Slerp(slope.Rotation, Quaternion.identity, factor);
        }
        else
        {
            ChangeGravity(slope.Gravity);
            playerMovement.AddedRotation = slope.Rotation;
        }
    }

    private void SetStairsGravity(float t, StairsInformation stairs)
    {
        t = Mathf.Clamp01(t);
        // Unlike slopes, stairs blend across their whole length.
        Vector3 direction = Vector3.Slerp(stairs.FromGravity, stairs.ToGravity, t);
        ChangeGravity(direction);

        Quaternion rotation = Quaternion.Slerp(stairs.FromRotation, stairs.ToRotation, t);
        playerMovement.AddedRotation = rotation;
    }

    void OnTriggerExit(Collider collider)
    {
        if (!isStarted || WorldState.CurrentState == WorldState.State.PrePlay ||
            WorldState.CurrentState == WorldState.State.Intro)
        {
            return;
        }

		if(collider.transform.name == "Plane")
		{
			planeCount--;
		}
		
        if (collider.tag == "Stairs")
        {
            //if stairs, set t to 0.0f or 1.0f
            float t = Mathf.Clamp01(Mathf.Round(GetT(stairs)));
            SetStairsGravity(t, stairs);
            stairs = null;
            // The camera unlock is cleared only if the player left the stairs with gravity exactly
            // down.
            if (gravityDirection == Vector3.down)
            {
                cameraScript.YPlusSlopeUnlocked = false;
            }
			
			playerMovement.GroundState = GroundState.Floor;
			
        }

        if (collider.tag == "Slope")
        {
            // The slope record is built again only to read its ID, and every list entry with that
            // ID is removed.
            SlopeInformation info = collider.GetComponent<SlopeGravity>().GetSlopeInformation(entityHeight);
            RemoveSlope(info.ID);
            if (slopes.Count < 1)
            {
                playerMovement.AddedRotation = Quaternion.identity;
                cameraScript.YPlusSlopeUnlocked = false;
				playerMovement.GroundState = GroundState.Floor;
            }
        }

        // With no stairs or slopes left, gravity is snapped so it is not left at an in-between
        // angle.
        if (stairs == null && slopes.Count < 1)
        {
            SnapGravity();
        }
    }

    private void SnapGravity()
    {
        // Down, right and forward are passed as the candidate directions for the snapped gravity.
        ChangeGravity(gravityDirection.ToClosestDirection(Vector3.down, Vector3.right, Vector3.forward));
    }

    private void RemoveSlope(int id)
    {
        LinkedListNode<SlopeInformation> current = slopes.First;
        LinkedListNode<SlopeInformation> next = null;
        while (current != null)
        {
            // Next is read before Remove, because removing a node unlinks it from the list.
            next = current.Next;
            if (current.Value.ID == id)
            {
                slopes.Remove(current);
            }
            current = next;
        }
    }

    #endregion

    #region Public Properties

    public bool InGravityChanger
    {
        // True while any stairs or slope record is held.
        get { return stairs != null || slopes.Count > 0; }
    }

    public bool OnSlope
    {
        get { return slopes.Count > 0; }
    }

    #endregion

	private bool IsContactAlongGravity(ContactPoint c)
	{
		// Uses the same near-parallel test (dot of at least 0.95) that OnCollisionStay applies to
		// its contacts.
		return Vector3.Dot((c.point - Transform.position).normalized, gravityDirection) >= 0.95f;
	}

}
