/*
 * Holds an object at its starting position plus an editable offset, reapplied every frame so that
 * changing offset moves it.
 */
using UnityEngine;

public class SwanshipAnimationOffset : MonoBehaviour {
    private Transform cachedTransform;
    private Vector3 startPosition;
    public Vector3 offset = new Vector3();

    private void Awake() {
        cachedTransform = gameObject.transform;
    }

    private void Start() {
        startPosition = cachedTransform.position;
    }

    private void Update() {
        cachedTransform.position = startPosition + offset;
    }
}
