/*
 * The door (the object named Door) on HARD levels: it stands closed while keys are left and opens,
 * by switching itself off, once every key is taken. It checks in Start, after the keys' Awake has
 * emptied Key.KeyCountChanged, on every pickup, and when a respawned key asks it to.
 */
using UnityEngine;

public class DoorOpener : Script
{
    void Start()
    {
        Key.KeyCountChanged += (sender, e) => CheckKeys();
        CheckKeys();
    }

    public void CheckKeys()
    {
        GameObject.SetActive(!Key.HasAllKeys);
    }
}
