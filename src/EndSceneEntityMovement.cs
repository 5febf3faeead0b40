/*
 * Drives a grid-walking entity each physics step through a state machine of spawning, walking,
 * being blown and jumping, always moving it with Rigidbody.MovePosition. Trigger callbacks store
 * fan, trampoline or glove information and set a pending sub-state or sub-sub-state. Move then
 * keeps going toward that object's start point until HasReachedGoal fires, snaps to the grid and
 * switches to the main state. HasReachedGoal keeps lastTargetSquareDistance between calls, so
 * ResetTargetDistance must run whenever a goal is reached. While walking, solid objects turn the
 * entity right; a jump landing without a pillow plays a death animation and marks the sleepwalker
 * dead.
 */
using System;
using UnityEngine;

/// <summary>
/// Moves an end scene entity on the grid and handles wind, trampolines, gloves, pillows and collisions
/// </summary>
public class EndSceneEntityMovement : Script
{
    private const float GRID_SIZE = 1f;
    public bool affectedByInvisibleWalls;
    /// <summary>
    /// When true, Move does nothing while the world is in ShortPause; otherwise ShortPause still
    /// lets the entity move.
    /// </summary>
    public bool pausesOnRespawn;
    /// <summary>
    /// Distance behind the entity used when a fan trigger is entered, to test whether the fan's
    /// start point lies behind or level with the entity on its path.
    /// </summary>
    public float containingCollisionRange;
    public bool affectedByTrampoline = true;
    public bool affectedByWind = true;
    public bool affectedByGlove = true;
    public bool affectedByPillow = true;
    public bool moves = true;
    public bool stopWhenFalling = true;
    public float entityHeight = 1.50f;
    public float speed = 3f;
    public float rotationSpeed = 30f;
    /// <summary>
    /// Holds three independent layers: the main state, a pending sub-state (fan or trampoline
    /// ahead) and a pending sub-sub-state (glove ahead).
    /// </summary>
    public EntityMovementStates state = new EntityMovementStates();
    private Vector3 moveDirection;
    private Transform model;
    /// <summary>
    /// Ordered clockwise seen from above, so stepping the index by +1 turns right and by -1 turns
    /// left in Collide.
    /// </summary>
    private static Vector3[] directions = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
    public event EventHandler<PlayBobAnimationEventArgs> PlayAnimation;
    private BlowInformation currentBlowInformation;
    /// <summary>
    /// Holds a second fan met while already being blown; it becomes current once the entity reaches
    /// that fan's start point.
    /// </summary>
    private BlowInformation nextBlowInformation;
    private JumpInformation currentJumpInformation;
    /// <summary>
    /// Holds a second trampoline met while already jumping.
    /// </summary>
    private JumpInformation nextJumpInformation;
    /// <summary>
    /// Set by a pillow trigger and used up by the next jump landing; without it that landing kills
    /// the sleepwalker.
    /// </summary>
    private bool hasSafeLanding = false;
    /// <summary>
    /// Last value HasReachedGoal saw for the target distance; infinity means no earlier sample, so
    /// the "moving away" test cannot fire on the first call.
    /// </summary>
    public float lastTargetSquareDistance;
    private GloveInformation currentGloveInformation;

    private SoundScript soundScript;
    private SleepWalkerSnoreSound snoreSound;
    private ClockSounds clockSounds;
    private EntityMovementStates.SubState lastSubState;

    public Vector3 MoveDirection
    {
        get { return moveDirection; }
        // Every assignment goes through Grid.GetNearestWorldDirection, so reads return that result
        // rather than the raw vector that was assigned.
        set { moveDirection = Grid.GetNearestWorldDirection(value); }
    }
    public BlowInformation CurrentBlowInformation
    {
        get { return currentBlowInformation; }
        set
        {
            currentBlowInformation = value;
        }
    }
    public BlowInformation NextBlowInformation
    {
        get { return nextBlowInformation; }
        set
        {
            nextBlowInformation = value;
        }
    }
    public GloveInformation CurrentGloveInformation
    {
        get { return currentGloveInformation; }
        set
        {
            currentGloveInformation = value;
        }
    }
    void Awake()
    {
        PlayAnimation = null;
        hasSafeLanding = false;
        // May be null; RotateModel then returns without rotating.
        model = Transform.FindChild("Model");

        // Sound components are only looked up on objects named Sleepwalker or WheelClock; on other
        // objects these fields stay null and the collision sound code skips them.
        if (gameObject.name == "Sleepwalker")
        {
            soundScript = GetComponent<SoundScript>();
            snoreSound = GetComponent<SleepWalkerSnoreSound>();
        }
        if (gameObject.name == "WheelClock")
        {
            clockSounds = GetComponent<ClockSounds>();
        }


    }

    void Start()
    {
        // Starts with no earlier distance sample so the first HasReachedGoal call can only end on
        // the direction or one-step tests.
        ResetTargetDistance();
    }

    void FixedUpdate()
    {
        // Runs before Move so the Walking state reads a fresh value of moves in the same step.
        CheckFallToGround();
        Move();
        RotateModel(MoveDirection);
    }

	//It checks if the sleepwalker is going to start falling down
    void CheckFallToGround()
    {
		// Sleepwalker gets her movements stopped when she gets to a point when she starts falling
        if (gameObject.name == "Sleepwalker" && stopWhenFalling && SleepwalkerState.CurrentState == SleepwalkerState.State.Walking)
        {
            // Horizontal walking stops while the body falls faster than 3 units per second:
            // velocity.y = -4 sets moves false, -2 sets it true again.
            moves = Rigidbody.velocity.y > -3;
        }
    }

    /// <summary>
    /// Checks if the object has reached its goal defined by the player/game logic
    /// </summary>
    /// <param name="position">The current position of the character</param>
    /// <param name="target">The target position</param>
    /// <param name="movement">It's movement</param>
    /// <returns>True if we have reached the goal</returns>
    bool HasReachedGoal(Vector3 position, Vector3 target, Vector3 movement)
    {
        // The goal counts as reached on any of three tests: the target lies behind the current
        // travel direction, the target is no farther than the next step, or the distance grew
        // since the previous call.
        bool result = false;
        // With target distance 0.0025 and step distance 0.0036, targetReach <= movementReach
        // holds, so the target lies within one step and the method returns true.
        float movementReach = position.XZSquareMagnitude(movement);
        float targetReach = position.XZSquareMagnitude(target);

        // Check if the direction we are moving is the way to the target
        // Check if we have moved outside the goal or closer to it 
        // (only catches the closest position because the player can be between two movements)
        float directionDot = Vector3.Dot((target - position).normalized, ActualMoveDirection());
        if (directionDot < 0 || targetReach <= movementReach || lastTargetSquareDistance < targetReach)
        {
            result = true;
        }
        // Stored even when returning true, so callers reset it with ResetTargetDistance before
        // aiming at a new goal.
        lastTargetSquareDistance = targetReach;
        return result;
    }

    /// <summary>
    /// Resets the last square distance to the target to infinity
    /// </summary>
    private void ResetTargetDistance()
    {
        lastTargetSquareDistance = float.PositiveInfinity;
    }

    /// <summary>
    /// Moves the object based on its current state
    /// </summary>
    void Move()
    {
        if (WorldState.CurrentState == WorldState.State.ShortPause && pausesOnRespawn)
            return;

        // Movement only happens in Playing, Outro and ShortPause, and never while TimeManager is
        // paused.
        if ((WorldState.CurrentState != WorldState.State.Playing && WorldState.CurrentState != WorldState.State.Outro && WorldState.CurrentState != WorldState.State.ShortPause)
            || TimeManager.IsPaused)
        {
            return;
        }

        // Computed once before the switch, so Velocity is refreshed every step even when the
        // entity is blown or jumping.
        var regularMove = RegularMove(); // What is the move if we assume the entity moves in the move direction with regular speed
        switch (state.CurrentState)
        {
            case EntityMovementStates.State.Spawning:
                // Spawning lasts one step: the facing is rounded to a grid direction and the
                // entity switches to Walking without moving.
                MoveDirection = Grid.GetNearestGridDirection(Transform.forward);
                Transform.LookAt(Transform.position + MoveDirection);
                state.CurrentState = EntityMovementStates.State.Walking;
                break;
            case EntityMovementStates.State.Walking:
                // Returning here also skips the glove check below, so a pending turn waits until
                // moves is true again.
                if (!moves) return;

                if (state.CurrentSubState != lastSubState) lastSubState = state.CurrentSubState;

                switch (state.CurrentSubState)
                {
                    case EntityMovementStates.SubState.None:
                        Rigidbody.MovePosition(regularMove);
                        break;
                    case EntityMovementStates.SubState.AboutToBeBlown:
                        // A fan lies ahead: keep walking until its start point is reached or
                        // passed, then place the entity exactly there and hand over to BeingBlown.
                        if (HasReachedGoal(Transform.position, currentBlowInformation.BlowerStartPosition, regularMove))
                        {
                            ResetTargetDistance();
                            Transform.position = currentBlowInformation.BlowerStartPosition;
                            SnapToGrid();
                            state.CurrentSubState = EntityMovementStates.SubState.None;
                            state.CurrentState = EntityMovementStates.State.BeingBlown;
                            StartWindSound();
                        }
                        else
                        {
                            Rigidbody.MovePosition(regularMove);
                        }
                        break;
                    case EntityMovementStates.SubState.AboutToJump:
                        // Same hand-over for a trampoline: walk to its start point, snap there,
                        // then start Jumping.
                        if (HasReachedGoal(Transform.position, currentJumpInformation.TrampolineStartPosition, regularMove))
                        {
                            ResetTargetDistance();
                            Transform.position = currentJumpInformation.TrampolineStartPosition;
                            SnapToGrid();
                            state.CurrentSubState = EntityMovementStates.SubState.None;
                            state.CurrentState = EntityMovementStates.State.Jumping;
                        }
                        else
                        {
                            Rigidbody.MovePosition(regularMove);
                        }
                        break;
                }
                // Handle sub sub states
                switch (state.CurrentSubSubState)
                {
                    // A glove lies ahead: once its start point is no farther than one regular
                    // step, the entity is placed on it, snapped and turned to the glove's
                    // direction.
                    case EntityMovementStates.SubSubState.AboutToBeTurned:
                        var distanceToGlove = Transform.position.XZSquareMagnitude(currentGloveInformation.StartPosition);
                        var distanceToMovement = Transform.position.XZSquareMagnitude(RegularMove());
                        if (distanceToGlove <= distanceToMovement)
                        {
                            Transform.position = currentGloveInformation.StartPosition;
                            SnapToGrid();
                            MoveDirection = Grid.GetNearestGridDirection(currentGloveInformation.Direction);
                            state.CurrentSubSubState = EntityMovementStates.SubSubState.None;
                        }
                        break;
                    default:
                        break;
                }
                break;
            case EntityMovementStates.State.BeingBlown:
                Vector3 goal = Vector3.zero;
                // The blow target depends on what is queued: the current fan's end, a second fan's
                // start, or a trampoline's start.
                switch (state.CurrentSubState)
                {
                    case EntityMovementStates.SubState.None:
                        goal = currentBlowInformation.BlowerEndPosition;
                        // Refreshing the sample with the current distance makes the "distance
                        // grew" test compare equal values, so the plain blow only ends by passing
                        // the end point or coming within one step of it.
                        lastTargetSquareDistance = Transform.position.XZSquareMagnitude(goal);
                        break;
                    case EntityMovementStates.SubState.AboutToBeBlown:
                        goal = nextBlowInformation.BlowerStartPosition;
                        break;
                    case EntityMovementStates.SubState.AboutToJump:
                        goal = currentJumpInformation.TrampolineStartPosition;
                        break;
                }

                var blowMove = BlowMove();
                switch (state.CurrentSubSubState)
                {
                    // While blown the glove only changes MoveDirection; the blow keeps following
                    // BlowDirection and the new direction takes effect once walking resumes.
                    case EntityMovementStates.SubSubState.AboutToBeTurned:
                        var blownDistance = Transform.position.XZSquareMagnitude(blowMove);
                        var distanceToGlove = Transform.position.XZSquareMagnitude(currentGloveInformation.StartPosition);
                        if (distanceToGlove <= blownDistance)
                        {
                            MoveDirection = Grid.GetNearestGridDirection(currentGloveInformation.Direction);
                            state.CurrentSubSubState = EntityMovementStates.SubSubState.None;
                        }
                        break;
                    default:
                        break;
                }

                Debug.DrawLine(Transform.position, goal, Color.cyan);
                // Check if we have moved outside the goal or closer to it 
                // (only catches the closest position because the player can be between two movements)
                if (HasReachedGoal(Transform.position, goal, blowMove))
                {
                    ResetTargetDistance();
                    // The goal is taken at the entity's current height so reaching it never
                    // changes y.
                    Rigidbody.MovePosition(goal.ReplaceY(Transform.position.y));
                    SnapToGrid();
                    switch (state.CurrentSubState)
                    {
                        case EntityMovementStates.SubState.None:
                            state.CurrentState = EntityMovementStates.State.Walking;
                            StopWindSound();
                            break;
                        case EntityMovementStates.SubState.AboutToBeBlown:
                            // The queued fan becomes current and the entity stays in BeingBlown,
                            // now heading for that fan's end point.
                            currentBlowInformation = nextBlowInformation;
                            nextBlowInformation = null;
                            state.CurrentSubState = EntityMovementStates.SubState.None;
                            StartWindSound();
                            break;
                        case EntityMovementStates.SubState.AboutToJump:
                            state.CurrentState = EntityMovementStates.State.Jumping;
                            StopWindSound();
                            break;
                    }
                }
                else
                {
                    // Move in the direction that the wind is pushing the player
                    Rigidbody.MovePosition(blowMove);
                }
                break;
            case EntityMovementStates.State.Jumping:
                var jumpMove = JumpMove();
                switch (state.CurrentSubSubState)
                {
                    case EntityMovementStates.SubSubState.AboutToBeTurned:
                        // While jumping a glove is taken as soon as it is within one jump step;
                        // the entity is snapped and turned but keeps following the jump path.
                        var distanceToJump = Transform.position.XZSquareMagnitude(jumpMove);
                        var distanceToGlove = Transform.position.XZSquareMagnitude(currentGloveInformation.StartPosition);
                        if (distanceToGlove <= distanceToJump)
                        {
                            SnapToGrid();
                            MoveDirection = Grid.GetNearestGridDirection(currentGloveInformation.Direction);
                            state.CurrentSubSubState = EntityMovementStates.SubSubState.None;
                        }
                        break;
                    default:
                        break;
                }
                // A jump ends at the trampoline's end point; what follows depends on whether a fan
                // or another trampoline was met in the air.
                if (HasReachedGoal(Transform.position, currentJumpInformation.TrampolineEndPosition, jumpMove))
                {
                    ResetTargetDistance();
                    SnapToGrid();
                    switch (state.CurrentSubState)
                    {
                        case EntityMovementStates.SubState.None:
                            state.CurrentState = EntityMovementStates.State.Walking;
                            break;
                        case EntityMovementStates.SubState.AboutToBeBlown:
                            state.CurrentSubState = EntityMovementStates.SubState.None;
                            state.CurrentState = EntityMovementStates.State.BeingBlown;
                            StartWindSound();
                            break;
                        case EntityMovementStates.SubState.AboutToJump:
                            state.CurrentSubState = EntityMovementStates.SubState.None;
                            // The queued trampoline replaces the one just finished.
                            currentJumpInformation = nextJumpInformation;
                            break;
                    }
                    // Landing without a pillow kills the sleepwalker, but only when something
                    // listens to PlayAnimation; with no listener nothing happens.
                    if (!hasSafeLanding)
                    {
                        if (PlayAnimation != null)
                        {
                            PlayAnimation(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.JumpedToDeath));
                            SleepwalkerState.SetState(SleepwalkerState.State.Dead);
                        }
                    }
                    else
                    {
                        // A pillow covers one landing only.
                        hasSafeLanding = false;
                    }
                }
                else
                {
                    Rigidbody.MovePosition(jumpMove);
                }
                break;
        }
    }

    /// <summary>
    /// Does the math for the jump move.
    /// </summary>
    /// <returns>The move if the jump was a normal speed jump</returns>
    private Vector3 JumpMove()
    {
        // LerpJump moves along a flat line held at the trampoline start height, at speed plus
        // MaximumAddedJumpSpeed units per second; the arc height is added separately below.
        currentJumpInformation.LerpJump = Vector3.MoveTowards(
                currentJumpInformation.LerpJump,
                currentJumpInformation.TrampolineEndPosition.ReplaceY(currentJumpInformation.TrampolineStartPosition.y),
                (speed + currentJumpInformation.MaximumAddedJumpSpeed) * Time.deltaTime);

        // Share of the horizontal distance covered: with the start at (0,0,0), the end at (4,0,0)
        // and LerpJump at (1,0,0), progress is 0.25.
        float progress = currentJumpInformation.LerpJump.XZMagnitude(currentJumpInformation.TrampolineStartPosition) / currentJumpInformation.TrampolineStartPosition.XZMagnitude(currentJumpInformation.TrampolineEndPosition);
        // JumpMethodDelegate maps progress to a height offset that is added to the flat path.
        Vector3 jumpMove = currentJumpInformation.LerpJump + new Vector3(0, currentJumpInformation.JumpMethodDelegate(progress), 0);
        return jumpMove;
    }

    public Vector3 Velocity { get; private set; }
    /// <summary>
    /// Does the math for the regular move (neither being blown nor jumping)
    /// </summary>
    /// <returns>The move if the entity doesn't have special movement circumstances</returns>
    private Vector3 RegularMove()
    {
        // Velocity is the displacement for this step, not per second: speed 3 with a 0.02 step
        // gives 0.06 units.
        Velocity = MoveDirection * (speed * Time.deltaTime);
        return Transform.position + Velocity;
    }

    /// <summary>
    /// Does the math for the blown move.
    /// </summary>
    /// <returns>The move if the wind was the only force moving the entity</returns>
    private Vector3 BlowMove()
    {
        // Picks the goal with the same rules as the BeingBlown case in Move, so the speed curve
        // follows the same target.
        Vector3 goal = Vector3.zero;
        switch (state.CurrentSubState)
        {
            case EntityMovementStates.SubState.None:
                goal = currentBlowInformation.BlowerEndPosition;
                break;
            case EntityMovementStates.SubState.AboutToBeBlown:
                goal = nextBlowInformation.BlowerStartPosition;
                break;
            case EntityMovementStates.SubState.AboutToJump:
                goal =currentJumpInformation.TrampolineStartPosition;
                break;
        }

	// the squared distance to the goal divided by the squared distance from the blower start to the goal
        float interpolant = (goal - Transform.position).sqrMagnitude / (goal - currentBlowInformation.BlowerStartPosition).sqrMagnitude;
        // When the blower start equals the goal the division gives infinity or NaN, and the entity
        // is treated as being at the start.
        if (float.IsNegativeInfinity(interpolant) || float.IsPositiveInfinity(interpolant) || float.IsNaN(interpolant))
        {
            interpolant = 1;
        }
        // BlowMethodDelegate scales how much of MaximumAddedBlowSpeed is added on top of the
        // walking speed at this point of the blow.
        float blowSpeed = speed + currentBlowInformation.BlowMethodDelegate(interpolant) * currentBlowInformation.MaximumAddedBlowSpeed;

        // Moves along BlowDirection rather than straight at the goal; HasReachedGoal decides when
        // the goal is reached.
        Vector3 blowMove = Transform.position + currentBlowInformation.BlowDirection * (blowSpeed * Time.deltaTime);
        return blowMove;
    }

    /// <summary>
    /// Replaces the position's y value with the transform's y value
    /// </summary>
    /// <param name="position">The position to be snapped</param>
    /// <returns>The position but with changed y</returns>
    private Vector3 PositionToProperY(Vector3 position)
    {
        return new Vector3(position.x, Transform.position.y, position.z);
    }

    /// <summary>
    /// Rotates the model piece towards the target direction
    /// </summary>
    /// <param name="targetDirection">The direction towards which the model piece should rotate</param>
    public void RotateModel(Vector3 targetDirection)
    {
        RotateModel(targetDirection, false);
    }

    /// <summary>
    /// Rotates the model piece towards the target direction
    /// </summary>
    /// <param name="targetDirection">The direction towards which the model piece should rotate</param>
    /// <param name="instant">Should be applied instantly?</param>
    public void RotateModel(Vector3 targetDirection, bool instant)
    {
        if (model == null || targetDirection.magnitude == 0)
            return;

        // Only the XZ plane counts, so the model turns about its up axis and never tilts.
        float rotation = MinimumRotation(new Vector2(model.forward.x, model.forward.z), new Vector2(targetDirection.x, targetDirection.z));
        if (rotation < 0)
        {
            // Turning is capped at rotationSpeed degrees per second: -90 needed with speed 30 and
            // a 0.02 step gives -0.6 this step; instant applies the full -90.
            model.Rotate(model.up, instant ? rotation : Mathf.Max(rotation, -rotationSpeed * Time.deltaTime));
        }
        else
        {
            model.Rotate(model.up, instant ? rotation : Mathf.Min(rotation, rotationSpeed * Time.deltaTime));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Both handlers see every trigger, so one collider can be treated as solid and special at
        // once.
        HandleSolidObjectCollision(other);
        HandleSpecialObjectCollision(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "IgnoreWalls")
        {
            // Leaving an IgnoreWalls area makes invisible walls block the entity again.
            affectedByInvisibleWalls = true;
        }
    }

    private void HandleSolidObjectCollision(Collider other)
    {
        if (other.tag == "IgnoreWalls")
        {
            affectedByInvisibleWalls = false;
            return;
        }
        // Blocking objects are solid objects, the movable box, portal entries and invisible walls;
        // invisible walls are ignored while inside an IgnoreWalls area.
        if (other.tag == "SolidObject" || other.name == "Proto_moveable box" || other.tag == "PortalEntry" || other.tag == "InvisibleWall")
        {
            if (other.tag == "InvisibleWall" && !affectedByInvisibleWalls)
            {
                return;
            }
            if (other.tag == "PortalEntry")
            {
                // A portal entry moves the entity in any state to the grid position in front of
                // the portal, facing opposite to the portal's right, and turns the model at once.
                var portal = other.GetTopLevelTransform().FindChild("Portal").GetComponent<PortalScript>();
                var frontPosition = Grid.GetNearestWholeGridPosition(portal.FrontPosition());
                MoveDirection = Grid.GetNearestGridDirection(-portal.Transform.right);
                Transform.position = frontPosition;
                RotateModel(MoveDirection, true);
            }
            else
            {
                // Only walking and blown entities react; a jumping or spawning entity passes solid
                // objects.
                switch (state.CurrentState)
                {
                    case EntityMovementStates.State.Walking:
                        if (PlayAnimation != null)
                        {
                            PlayAnimation(this, new PlayBobAnimationEventArgs(PlayBobAnimationEventArgs.AnimationType.Colliding));
                        }
                        Collide();

                        if (soundScript != null)
                        {
                            // The snoring is silenced for the length of the collision clip that
                            // was just played.
                            AudioClip clip = soundScript.PlayRandom();
                            if (snoreSound != null && clip != null)
                            {
                                snoreSound.Silence(clip.length);
                            }
                        }

                        if (clockSounds != null)
                        {
                            clockSounds.PlayRandomCollision();
                        }

                        break;
                    case EntityMovementStates.State.BeingBlown:
                        // Bounce backwards
                        Transform.SnapWholePosition(-ActualMoveDirection());
                        break;
                }
            }
        }
    }

    private void Collide()
    {
        Collide(false);
    }

    private void Collide(bool left)
    {
        int i;
        if (left)
        {
            // Adding Length - 1 instead of subtracting 1 keeps the index non-negative: forward at
            // 0 turns left to index 3, and turning right gives index 1.
            i = (ArrayExtensions.IndexOf(directions, MoveDirection) + directions.Length - 1) % directions.Length;
        }
        else //right
        {
            i = (ArrayExtensions.IndexOf(directions, MoveDirection) + 1) % directions.Length;
        }
        MoveDirection = directions[i];
        // The position is snapped after turning so the new direction starts from a grid point.
        Transform.SnapWholePosition();
    }

    /// <summary>
    /// Sets the move direction and instantly rotates the model to face the new direction
    /// </summary>
    /// <param name="moveDirection">The new move direction</param>
    public void SetInstantMoveDirection(Vector3 moveDirection)
    {
        MoveDirection = moveDirection;
        RotateModel(MoveDirection, true);
    }

    private void HandleSpecialObjectCollision(Collider collider)
    {
        if (affectedByWind && collider.tag == "FanBlower")
        {
            var fanBlower = collider.transform.parent.GetComponent<FanBlower>();
            var blowInfo = fanBlower.GetBlowInformation(Transform.position, entityHeight);
            // A fan met while already blown is queued so the current blow first reaches the queued
            // goal.
            switch (state.CurrentState)
            {
                case EntityMovementStates.State.Walking:
                case EntityMovementStates.State.Jumping:
                    currentBlowInformation = blowInfo;
                    break;
                case EntityMovementStates.State.BeingBlown:
                    nextBlowInformation = blowInfo;
                    break;
            }
            var normalMoveDirection = Grid.GetNearestGridDirection(ActualMoveDirection());
            var normalDirectionToGoal = Grid.GetNearestGridDirection(blowInfo.BlowerStartPosition - Transform.position);
            // Direction to the fan start seen from a point containingCollisionRange behind the
            // entity along its path.
            var backwardsDirectionToGoal = Grid.GetNearestGridDirection(blowInfo.BlowerStartPosition - (Transform.position - (normalMoveDirection * containingCollisionRange)));

            // Fan start straight ahead: keep moving until it is reached.
            if (normalMoveDirection == normalDirectionToGoal)
            {
                state.CurrentSubState = EntityMovementStates.SubState.AboutToBeBlown;
            }
            else if (normalMoveDirection == backwardsDirectionToGoal || normalMoveDirection == -backwardsDirectionToGoal)
            {
                Transform.SnapWholePosition(-normalMoveDirection);
                state.CurrentSubState = EntityMovementStates.SubState.AboutToBeBlown;
            }
        }
        else if (affectedByTrampoline && collider.tag == "Trampoline")
        {
            var trampoline = collider.GetComponent<Trampoline>();
            // Outside Walking, BeingBlown and Jumping no jump information is stored, yet the
            // sub-state is still set below.
            switch (state.CurrentState)
            {
                case EntityMovementStates.State.Walking:
                case EntityMovementStates.State.BeingBlown:
                    currentJumpInformation = trampoline.GetJumpInformation(entityHeight);
                    break;
                case EntityMovementStates.State.Jumping:
                    nextJumpInformation = trampoline.GetJumpInformation(entityHeight);
                    break;
                default:
                    break;
            }
            state.CurrentSubState = EntityMovementStates.SubState.AboutToJump;
        }
        else if (affectedByGlove && collider.name == "Glove")
        {
            // Gloves use the sub-sub-state, so they can be queued alongside a pending fan or
            // trampoline in any main state.
            currentGloveInformation = collider.GetComponent<GloveDirectionChanger>().GetGloveInformation(entityHeight);
            state.CurrentSubSubState = EntityMovementStates.SubSubState.AboutToBeTurned;
        }
        else if (affectedByPillow && collider.name == "Pillow")
        {
            // Only marks the next landing as safe; the pillow does not stop movement.
            hasSafeLanding = true;
        }
    }

    private void StartWindSound()
    {
    }

    private void StopWindSound()
    {
    }

    /// <summary>
    /// Tells which direction the object would be moving currently ignoring collision
    /// </summary>
    /// <returns>Current actual move direction</returns>
    public Vector3 ActualMoveDirection()
    {
        // Used for the HasReachedGoal direction test, for fan alignment and for bouncing back
        // while blown.
        switch (state.CurrentState)
        {
            case EntityMovementStates.State.Walking:
                return MoveDirection;
            case EntityMovementStates.State.BeingBlown:
                return currentBlowInformation.BlowDirection;
            case EntityMovementStates.State.Jumping:
                return currentJumpInformation.JumpDirection;
            case EntityMovementStates.State.Spawning:
            case EntityMovementStates.State.Idle:
            default:
                return Vector3.zero;
        }
    }

    private void SnapToGrid()
    {
        Transform.SnapWholePosition();
    }

    /// <summary>
    /// Returns the signed turn in degrees with the smallest size, negated because Atan2 in the XZ
    /// plane counts counter-clockwise seen from above, while a positive turn about Unity's up axis
    /// goes clockwise.
    /// </summary>
    public static float MinimumRotation(Vector2 currentDirection, Vector2 targetDirection)
    {
        var current = Mathf.Atan2(currentDirection.y, currentDirection.x) * Mathf.Rad2Deg;
        var target = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg;
        // The dividend is never positive, so C#'s remainder keeps dif1 in (-360, 0] and dif2 in
        // (0, 360]; for current (0,1) and target (1,0), dif1 = -90 and dif2 = 270, and the result
        // is 90, a clockwise turn from forward to right.
        var dif1 = (target - current - 360) % 360;
        var dif2 = 360 + dif1;
        return -(Mathf.Abs(dif1) <= Mathf.Abs(dif2) ? dif1 : dif2);
    }
}
