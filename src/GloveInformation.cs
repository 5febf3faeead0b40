/*
 * Where a glove turns an entity (StartPosition, at the entity's height) and which way it then
 * faces (Direction, a grid direction).
 */
using UnityEngine;

public class GloveInformation
{
    public Vector3 StartPosition { get; set; }
    public Vector3 Direction { get; set; }
}
