/*
 * Base class that caches component lookups. Each property fetches its component on first read
 * through MonoBehaviour's shortcut properties and returns the stored reference after that. The
 * check uses Unity's overloaded ==, which also treats a destroyed or absent component as null, so
 * a missing component is looked up again on every access.
 */
using UnityEngine;

/// <summary>
/// Base of the game's scripts: the components they use most, looked up once and kept.
/// </summary>
public class Script : MonoBehaviour {
	private Transform cachedTransform;
	private GameObject cachedGameObject;
	private AudioSource cachedAudio;
	private Animation cachedAnimation;
	private Rigidbody cachedRigidbody;
	private Collider cachedCollider;
	private Camera cachedCamera;

	public Transform Transform {
		get { if (cachedTransform == null) cachedTransform = transform; return cachedTransform; }
	}

	public GameObject GameObject {
		get { if (cachedGameObject == null) cachedGameObject = gameObject; return cachedGameObject; }
	}

	public AudioSource Audio {
		get { if (cachedAudio == null) cachedAudio = audio; return cachedAudio; }
	}

	public Animation Animation {
		get { if (cachedAnimation == null) cachedAnimation = animation; return cachedAnimation; }
	}

	public Rigidbody Rigidbody {
		get { if (cachedRigidbody == null) cachedRigidbody = rigidbody; return cachedRigidbody; }
	}

	public Collider Collider {
		get { if (cachedCollider == null) cachedCollider = collider; return cachedCollider; }
	}

	public Camera Camera {
		get { if (cachedCamera == null) cachedCamera = camera; return cachedCamera; }
	}
}
