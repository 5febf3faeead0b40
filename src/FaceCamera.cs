/*
 * Copies the main camera's rotation every frame, so the object stays parallel to the view.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
	
	private void Update() {
		transform.rotation = Camera.main.transform.rotation;
	}
	
}
