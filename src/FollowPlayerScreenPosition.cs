/*
 * Each frame places this GUI texture over the player's screen position, expressed as fractions of
 * the screen size; x 480 on a 960-pixel-wide screen becomes 0.5.
 */
using UnityEngine;

public class FollowPlayerScreenPosition : MonoBehaviour {

	private GameObject player;
	private GUITexture interactionZoneTexture;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		interactionZoneTexture = gameObject.GetComponent<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 screenPoint = Camera.main.WorldToScreenPoint(player.transform.position).XY();
		interactionZoneTexture.transform.position = GetPercentageFromVector(screenPoint);
	}

	private Vector2 GetPercentageFromVector(Vector2 point){
		return new Vector2(point.x / Screen.width, point.y / Screen.height);
	}
}
