/*
 * Marks where the sleepwalker spawns (the object must be named SleepwalkerSpawnpoint: the respawn
 * finds it by name): the last instance to wake becomes Instance, its renderers are hidden at
 * Start, and SetToPosition copies its pose onto another object.
 */
using UnityEngine;

public class SleepwalkerSpawnpoint : Script
{
    public static SleepwalkerSpawnpoint Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
    }

    public void SetToPosition(GameObject o)
    {
        o.transform.position = Transform.position;
        o.transform.rotation = Transform.rotation;
    }
}
