/*
 * A slope for PlayerGravityHandler: ID tells one slope from another (the same slope gives the same
 * ID each time it is asked); from StartPosition to EndPosition (at the entity's height) gravity
 * is Gravity, into the slope's surface, and the movement plane is turned by Rotation, easing in
 * and out near both ends.
 */
using UnityEngine;

public class SlopeInformation
{
    public int ID { get; set; }
    public Vector3 StartPosition { get; set; }
    public Vector3 EndPosition { get; set; }
    public Vector3 Gravity { get; set; }
    public Quaternion Rotation { get; set; }
}
