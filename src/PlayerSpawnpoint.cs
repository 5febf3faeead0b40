/*
 * Marks where the player spawns: the last instance to wake becomes Instance, its renderers are
 * hidden at Start, and SetToPosition copies its pose onto another object.
 */
using UnityEngine;

public class PlayerSpawnpoint : Script {

	public static PlayerSpawnpoint Instance {
		get; 
		private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetInvisible();
	}
	
	void SetInvisible()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			r.enabled = false;
		}
	}
	
	public void SetToPosition(GameObject o)
	{
		o.transform.position = Transform.position;
		o.transform.rotation = Transform.rotation;
	}
}
