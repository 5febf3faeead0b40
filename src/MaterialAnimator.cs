/*
 * Cycles the renderer's material "_MainTex_ST" vector, which is the texture scale and offset,
 * through vectorFrames, one frame every 1/speed seconds, wrapping at the end.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class MaterialAnimator : MonoBehaviour {
	public float speed;
	public Vector4[] vectorFrames;
	
	private int index;
	private float delay;
	private float nextFrame;
	
	private Material animationMaterial;
	private int propertyID;

	void Start () {
		index = 0;
		nextFrame = Time.time;
		// A speed of 0 gives an infinite delay, so only the first frame is ever applied.
		delay = 1/speed;
		
		// With no frames, uses scale 1 and offset 0, which leaves the texture unchanged.
		if (vectorFrames.Length < 1) vectorFrames = new Vector4[] { new Vector4(1, 1, 0, 0) };
		
		animationMaterial = renderer.material;
		propertyID = Shader.PropertyToID("_MainTex_ST");
	}

	void Update () {
		UpdateFrame();
	}
	
	void UpdateFrame() {
		if (Time.time > nextFrame) {
			animationMaterial.SetVector(propertyID, vectorFrames[index]);
			index = (index + 1) % vectorFrames.Length;
			nextFrame = Time.time + delay;
		}
	}
}
