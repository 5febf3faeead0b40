/*
 * Scrolls the texture of this object's material (the background plane under the main camera) by
 * speed texture lengths per second. CloneWorldPlane copies this material to its clones.
 */
using UnityEngine;

public class SlideUV : MonoBehaviour
{
	public Vector2 speed = new Vector2(0.01f, 0f);

	void Update() {
		renderer.material.mainTextureOffset += speed * Time.deltaTime;
	}
}
