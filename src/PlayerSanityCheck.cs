/*
 * Reloads the current level and logs the position through Flurry when the player passes minimumY,
 * maximumX or maximumZ.
 */
using UnityEngine;

public class PlayerSanityCheck : Script {

	public float minimumY =-50f;
	public float maximumX = 50f;
	public float maximumZ = 50f;
	void Update () {
		if (Transform.position.y < minimumY || Transform.position.x > maximumX || Transform.position.z > maximumZ) {
			Flurry.LogPlayerOutOfBoundsError(Transform.position);
			SceneManager.Instance.ReloadCurrentLevel();
		}
	}
}
