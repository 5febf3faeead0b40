using UnityEngine;

public class ClipCursorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	Destroy(this.gameObject);
	}
}
