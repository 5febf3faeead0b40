/*
 * A fan that blows grid-walking entities along its forward. Its pivot stands on the floor in its
 * own cell; the wind is a trigger collider tagged FanBlower on a child object, reaching length
 * cells in front of the fan. An entity entering the wind is blown from the cell where its path
 * crosses the wind's axis (at least the first cell in front of the fan) to the last cell of the
 * wind.
 */
using UnityEngine;

public class FanBlower : Script
{
    /// <summary>
    /// Cells in front of the fan the wind reaches; the blow ends on the last of them.
    /// </summary>
    public int length = 4;
    /// <summary>
    /// Speed added to the walking speed where the blow starts.
    /// </summary>
    public float strength = 3f;
    /// <summary>
    /// How the added speed falls from full at the start of the blow to none at its end.
    /// </summary>
    public Interpolation falloff = Interpolation.Linear;

    public BlowInformation GetBlowInformation(Vector3 position, float entityHeight)
    {
        Vector3 direction = Grid.GetNearestGridDirection(Transform.forward);
        Vector3 origin = Transform.position + Vector3.up * entityHeight;
        float start = Mathf.Clamp(Mathf.Round(Vector3.Dot(position - origin, direction)), 1, length);
        return new BlowInformation
        {
            BlowerStartPosition = origin + direction * start,
            BlowerEndPosition = origin + direction * length,
            BlowDirection = direction,
            MaximumAddedBlowSpeed = strength,
            BlowMethodDelegate = t => Interpolate.Get(t, falloff)
        };
    }
}
