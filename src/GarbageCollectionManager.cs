/*
 * Forces a full garbage collection on every frame whose count divides by 30.
 */
using UnityEngine;
using System;

public class GarbageCollectionManager : MonoBehaviour {
    private const int FRAME_FREQUENCY = 30;

    void Update() {
        if (Time.frameCount % FRAME_FREQUENCY == 0) {
            GC.Collect();
        }
    }
}
