/*
 * When a trigger is entered by an object whose root has requiredTag, or by any object if the tag
 * is empty, sends message upward with the collider.
 */
using UnityEngine;

public class CollisionNotify : MonoBehaviour {

	public string requiredTag;
	public string message;

	void OnTriggerEnter(Collider collider) {
		if(!string.IsNullOrEmpty(requiredTag)) {
			if(collider.transform.root.tag != requiredTag) 
				return;
		}

		SendMessageUpwards(message, collider);
	}
}
