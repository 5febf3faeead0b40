/*
 * A trampoline that throws grid-walking entities along its forward. Its pivot stands on the floor
 * in its own cell, which also holds its trigger collider (tag Trampoline). The entity is thrown
 * from the trampoline's cell to the cell jumpLength ahead, landingHeight higher, on an arc rising
 * jumpHeight above the straight line. The landing cell needs a trigger named Pillow, or the landing
 * kills the sleepwalker.
 */
using UnityEngine;

public class Trampoline : Script
{
    public float jumpLength = 3f;
    /// <summary>
    /// Height of the landing floor above the trampoline's floor.
    /// </summary>
    public float landingHeight = 0f;
    public float jumpHeight = 2f;
    /// <summary>
    /// Speed added to the walking speed during the jump.
    /// </summary>
    public float addedSpeed = 2f;

    public JumpInformation GetJumpInformation(float entityHeight)
    {
        Vector3 direction = Grid.GetNearestGridDirection(Transform.forward);
        Vector3 start = Transform.position + Vector3.up * entityHeight;
        return new JumpInformation
        {
            TrampolineStartPosition = start,
            TrampolineEndPosition = start + direction * jumpLength + Vector3.up * landingHeight,
            JumpDirection = direction,
            MaximumAddedJumpSpeed = addedSpeed,
            LerpJump = start,
            // A parabola through 0 at the start and landingHeight at the landing.
            JumpMethodDelegate = progress => 4f * jumpHeight * progress * (1f - progress) + landingHeight * progress
        };
    }
}
