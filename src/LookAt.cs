/*
 * Turns this object toward the target at no more than rotationSpeed degrees per second, starting
 * from the identity rotation and idling while time is stopped.
 */
using UnityEngine;

public class LookAt : Script {
	public Transform target;
	public float rotationSpeed = 180f;

	void Start () {
		Transform.rotation = Quaternion.identity;
	}

	void Update () {
		if (Time.timeScale < float.Epsilon) return;
		Quaternion targetRotation = Quaternion.LookRotation(target.position - Transform.position);
		Transform.rotation = Quaternion.RotateTowards(Transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
	}
}
