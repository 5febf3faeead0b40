/*
 * What a fan does to an entity that entered its wind: EndSceneEntityMovement walks the entity to
 * BlowerStartPosition, then blows it along BlowDirection until BlowerEndPosition. On the way the
 * speed is the walking speed plus BlowMethodDelegate(t) * MaximumAddedBlowSpeed, where t is the
 * squared distance left to the goal over the squared distance from the start to the goal (1 at
 * the start, 0 at the goal).
 */
using System;
using UnityEngine;

public class BlowInformation
{
    public Vector3 BlowerStartPosition { get; set; }
    public Vector3 BlowerEndPosition { get; set; }
    public Vector3 BlowDirection { get; set; }
    public float MaximumAddedBlowSpeed { get; set; }
    public Func<float, float> BlowMethodDelegate { get; set; }
}
