/*
 * Gives this renderer the material of the SlideUV object under the main camera, then copies its
 * properties every frame so the two keep matching.
 */
using UnityEngine;

public class CloneWorldPlane : MonoBehaviour {

	Renderer originalRenderer;
	Renderer cloneRenderer;

	// Use this for initialization
	void Start () {
		originalRenderer = Camera.main.GetComponentInChildren<SlideUV>().gameObject.renderer;
		cloneRenderer = GetComponent<Renderer>();
		cloneRenderer.material = originalRenderer.material;
	}
	
	void Update () {
		cloneRenderer.material.CopyPropertiesFromMaterial(originalRenderer.material);
	}
}
