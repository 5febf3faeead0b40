/*
 * What a trampoline does to an entity: EndSceneEntityMovement walks it to TrampolineStartPosition,
 * then moves LerpJump on a flat line at the start height toward TrampolineEndPosition at the
 * walking speed plus MaximumAddedJumpSpeed, and places the entity at LerpJump raised by
 * JumpMethodDelegate(progress), progress being the share of the horizontal distance covered
 * (0 at the start, 1 at the landing). LerpJump starts at TrampolineStartPosition.
 */
using System;
using UnityEngine;

public class JumpInformation
{
    public Vector3 TrampolineStartPosition { get; set; }
    public Vector3 TrampolineEndPosition { get; set; }
    public Vector3 JumpDirection { get; set; }
    public float MaximumAddedJumpSpeed { get; set; }
    public Vector3 LerpJump { get; set; }
    public Func<float, float> JumpMethodDelegate { get; set; }
}
