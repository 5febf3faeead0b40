/*
 * Looks ahead of the walking sleepwalker, cell by cell along her move direction, for a cell with no
 * ground within fallHeight below. A fall found within cellsAhead cells, with nothing on the way that
 * turns, blows or lifts her first, puts her in danger; Progress rises from 0 at cellsAhead units from
 * the edge to 1 at the edge. The danger is only re-judged while the level plays and she walks, so it
 * lasts through a fall until the respawn clears it.
 */
using System;
using UnityEngine;

public class SleepwalkerFootprints : Script
{
    public event EventHandler<DangerChangedEventArgs> DangerChanged;
    public int cellsAhead = 3;
    /// <summary>
    /// A drop deeper than this below the sleepwalker's position counts as a fall.
    /// </summary>
    public float fallHeight = 2f;
    public LayerMask groundMask = Physics.DefaultRaycastLayers;
    private bool inDanger;
    private EndSceneEntityMovement movement;

    public float Progress { get; private set; }

    /// <summary>
    /// Setting a new value raises DangerChanged with it and the current Progress.
    /// </summary>
    public bool InDanger
    {
        get { return inDanger; }
        set
        {
            if (inDanger == value)
                return;
            inDanger = value;
            if (DangerChanged != null)
            {
                DangerChanged(this, new DangerChangedEventArgs(inDanger, Progress));
            }
        }
    }

    void Awake()
    {
        movement = GetComponent<EndSceneEntityMovement>();
    }

    void FixedUpdate()
    {
        if (WorldState.CurrentState != WorldState.State.Playing || SleepwalkerState.CurrentState != SleepwalkerState.State.Walking)
            return;
        float edge = DistanceToFall();
        Progress = Mathf.Clamp01(1f - edge / cellsAhead);
        InDanger = edge < cellsAhead;
    }

    /// <summary>
    /// Distance along the move direction to the edge of the first cell without ground, or infinity
    /// when none lies ahead or something on the way changes her path first.
    /// </summary>
    float DistanceToFall()
    {
        Vector3 direction = movement.MoveDirection;
        if (movement.state.CurrentSubState != EntityMovementStates.SubState.None || direction == Vector3.zero)
            return float.PositiveInfinity;

        float obstacle = float.PositiveInfinity;
        foreach (RaycastHit hit in Physics.RaycastAll(new Ray(Transform.position, direction), cellsAhead + 1f))
        {
            Collider c = hit.collider;
            // The objects EndSceneEntityMovement turns, blows, lifts or teleports her at.
            if (c.tag == "SolidObject" || c.tag == "PortalEntry" || c.tag == "FanBlower" || c.tag == "Trampoline"
                || c.name == "Proto_moveable box" || c.name == "Glove" || (c.tag == "InvisibleWall" && movement.affectedByInvisibleWalls))
            {
                obstacle = Mathf.Min(obstacle, hit.distance);
            }
        }

        Vector3 cell = Grid.GetNearestWholeGridPosition(Transform.position);
        for (int i = 0; i <= cellsAhead; i++, cell += direction)
        {
            float edge = Mathf.Max(0f, Vector3.Dot(cell - Transform.position, direction) - 0.5f);
            if (obstacle < edge)
                return float.PositiveInfinity;
            if (!HasGround(cell))
                return edge;
        }
        return float.PositiveInfinity;
    }

    /// <summary>
    /// True when a solid collider other than the sleepwalker's own lies within fallHeight below the point.
    /// </summary>
    public bool HasGround(Vector3 point)
    {
        foreach (RaycastHit hit in Physics.RaycastAll(new Ray(point + Vector3.up * 0.5f, Vector3.down), fallHeight + 0.5f, groundMask))
        {
            if (!hit.collider.isTrigger && hit.collider.attachedRigidbody != Rigidbody)
                return true;
        }
        return false;
    }
}
