/*
 * A flight of stairs the player walks on (trigger collider tagged Stairs on this object). The pivot
 * is on the floor at the bottom step, forward points up the stairs, which rise height over length.
 * The floor may turn by turnAngle degrees about the stairs' right axis from bottom to top, and
 * gravity turns with it: 0 for plain stairs, -90 to end on a wall facing back down the stairs, 90
 * to go over an edge onto a wall facing forward.
 */
using UnityEngine;

public class StairsGravity : Script
{
    public float length = 2f;
    public float height = 1f;
    public float turnAngle = 0f;

    public StairsInformation GetStairsInformation(float entityHeight)
    {
        Quaternion from = Quaternion.FromToRotation(Vector3.up, Transform.up);
        Quaternion to = Quaternion.AngleAxis(turnAngle, Transform.right) * from;
        return new StairsInformation
        {
            StartPosition = Transform.position + Transform.up * entityHeight,
            EndPosition = Transform.position + Transform.forward * length + Transform.up * height + to * Vector3.up * entityHeight,
            FromGravity = -Transform.up,
            ToGravity = to * Vector3.down,
            FromRotation = from,
            ToRotation = to
        };
    }
}
