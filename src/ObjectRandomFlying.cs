/*
 * Flies this object (a bird) around its starting point: it heads for a random point within range
 * of home at speed, turning toward it, and picks a new point on arrival. fowlType tells
 * BirdSounds which call belongs to it.
 */
using UnityEngine;

public class ObjectRandomFlying : Script
{
	public FowlType fowlType;
	public Vector3 range = new Vector3(5f, 1f, 5f);
	public float speed = 2f;
	public float turnSpeed = 2f;

	Vector3 home;
	Vector3 target;

	void Start() {
		home = Transform.position;
		target = home;
	}

	void Update() {
		if ((target - Transform.position).sqrMagnitude < 0.01f) {
			target = home + new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));
			return;
		}
		Transform.rotation = Quaternion.Slerp(Transform.rotation, Quaternion.LookRotation(target - Transform.position), turnSpeed * Time.deltaTime);
		Transform.position = Vector3.MoveTowards(Transform.position, target, speed * Time.deltaTime);
	}
}
