/*
 * The level grid: one unit per cell. Whole grid positions lie on multiples of the cell size, half
 * grid positions halfway between them. Positions are snapped in the horizontal plane only (x and
 * z); y is kept. Grid directions are the four horizontal world axes, world directions all six.
 */
using UnityEngine;

public static class Grid
{
    private const float GRID_SIZE = 1f;
    private static readonly Vector3[] gridDirections = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };

    public static Vector3 GetNearestWorldDirection(Vector3 direction)
    {
        return direction.ToClosestWorldDirection();
    }

    public static Vector3 GetNearestGridDirection(Vector3 direction)
    {
        return direction.ToClosestDirection(gridDirections);
    }

    public static Vector3 GetNearestWholeGridPosition(Vector3 position)
    {
        return GetNearestWholeGridPosition(position, Vector3.zero);
    }

    /// <summary>
    /// The nearest whole grid position that lies in the given direction from the position (or at
    /// it): along an axis the direction points, the position is rounded that way instead of to the
    /// nearest. Example: (2.3, 0, 5.1) with direction back gives (2, 0, 5); with left, (2, 0, 5);
    /// with right, (3, 0, 5).
    /// </summary>
    public static Vector3 GetNearestWholeGridPosition(Vector3 position, Vector3 direction)
    {
        return new Vector3(Whole(position.x, direction.x), position.y, Whole(position.z, direction.z));
    }

    public static Vector3 GetNearestHalfGridPosition(Vector3 position)
    {
        return new Vector3(Half(position.x), position.y, Half(position.z));
    }

    public static Vector3 GetNearestWholeOrHalfGridPosition(Vector3 position)
    {
        return new Vector3(GetNearestWholeOrHalfGridPosition(position.x), position.y, GetNearestWholeOrHalfGridPosition(position.z));
    }

    public static float GetNearestWholeOrHalfGridPosition(float value)
    {
        return Mathf.Round(value * 2f / GRID_SIZE) * GRID_SIZE / 2f;
    }

    /// <summary>
    /// Rounds each axis of the scale to a whole number of cells.
    /// </summary>
    public static Vector3 GetNearestGridScale(Vector3 scale)
    {
        return new Vector3(Whole(scale.x, 0), Whole(scale.y, 0), Whole(scale.z, 0));
    }

    private static float Whole(float value, float direction)
    {
        // A hundredth of a cell of slack keeps float noise (3.9999998 going back) from skipping a
        // whole cell.
        // Rounding up is rounding the mirrored value down.
        if (direction > 0.5f)
            return -Whole(-value, -1f);
        if (direction < -0.5f)
            return Mathf.Floor(value / GRID_SIZE + 0.01f) * GRID_SIZE;
        return Mathf.Round(value / GRID_SIZE) * GRID_SIZE;
    }

    private static float Half(float value)
    {
        return (Mathf.Floor(value / GRID_SIZE) + 0.5f) * GRID_SIZE;
    }
}
