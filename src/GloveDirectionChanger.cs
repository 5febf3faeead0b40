/*
 * A glove that turns grid-walking entities: on an object named Glove, with its trigger collider,
 * its pivot on the floor of the cell where the turn happens. The entity is placed on that cell and
 * then walks along the glove's forward.
 */
using UnityEngine;

public class GloveDirectionChanger : Script
{
    public GloveInformation GetGloveInformation(float entityHeight)
    {
        return new GloveInformation
        {
            StartPosition = Transform.position + Vector3.up * entityHeight,
            Direction = Grid.GetNearestGridDirection(Transform.forward)
        };
    }
}
