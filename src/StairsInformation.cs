/*
 * A flight of stairs for PlayerGravityHandler: t runs from 0 at StartPosition to 1 at EndPosition
 * (positions at the entity's height), and gravity and the movement plane's added rotation are
 * turned from FromGravity/FromRotation to ToGravity/ToRotation along t.
 */
using UnityEngine;

public class StairsInformation
{
    public Vector3 StartPosition { get; set; }
    public Vector3 EndPosition { get; set; }
    public Vector3 FromGravity { get; set; }
    public Vector3 ToGravity { get; set; }
    public Quaternion FromRotation { get; set; }
    public Quaternion ToRotation { get; set; }
}
