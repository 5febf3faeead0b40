/*
 * Brings this object into its place at the start of a scene: from Start it is moved from its scene
 * position plus offset to the scene position over duration seconds, after delay, eased by
 * interpolation. interpolating stays true until it is in place; SpawnersDone in the player's
 * movement reads it.
 */
using UnityEngine;

public class ObjectSpawner : Script
{
	public Vector3 offset = new Vector3(0f, 10f, 0f);
	public float delay;
	public float duration = 1f;
	public Interpolation interpolation = Interpolation.BounceEaseOut;
	public bool interpolating;

	Vector3 target;
	float startTime;

	void Start() {
		target = Transform.position;
		Transform.position = target + offset;
		startTime = Time.time + delay;
		interpolating = true;
	}

	void Update() {
		if (interpolating) {
			float t = Mathf.Clamp01((Time.time - startTime) / duration);
			Transform.position = Interpolate.Get(target + offset, target, t, interpolation);
			interpolating = t < 1f;
		}
	}
}
