/*
 * Holds an object at its starting position plus an editable offset, reapplied every frame so that
 * changing offset moves it.
 */
using UnityEngine;

public class SwanshipAnimationOffset : MonoBehaviour {
    private Transform transform;
    private Vector3 startPosition;
    public Vector3 offset = new Vector3();

    private void Awake() {
        transform = gameObject.transform;
    }

    private void Start() {
        startPosition = transform.position;
    }

    private void Update() {
        transform.position = startPosition + offset;
    }
}
