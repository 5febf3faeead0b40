/*
 * A slope the player walks on (trigger collider tagged Slope on this object). The pivot is the
 * middle of the slope's surface, up is the surface normal and forward points uphill; the surface
 * is length long. On it gravity pulls into the surface and movement is tilted to follow it.
 */
using UnityEngine;

public class SlopeGravity : Script
{
    public float length = 2f;

    public SlopeInformation GetSlopeInformation(float entityHeight)
    {
        Vector3 half = Transform.forward * (length / 2f);
        Vector3 lift = Transform.up * entityHeight;
        return new SlopeInformation
        {
            ID = GetInstanceID(),
            StartPosition = Transform.position - half + lift,
            EndPosition = Transform.position + half + lift,
            Gravity = -Transform.up,
            Rotation = Quaternion.FromToRotation(Vector3.up, Transform.up)
        };
    }
}
