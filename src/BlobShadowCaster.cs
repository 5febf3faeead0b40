/*
 * Keeps an instantiated copy of the shadow prefab on the surface below this object by raycasting
 * each frame along the object's own down axis against layerMask. A hit places and orients the copy
 * and sets its opacity from height; a miss starts fading the material's _Opacity at 2 per second.
 * The renderer is hidden when disabled through SetShadowEnabled, during Outro or YouWin, and over
 * Ghost-tagged hits.
 */
using UnityEngine;

public class BlobShadowCaster : Script {

	public Transform shadow;
	
	[HideInInspector]
	public Transform localShadow;
	
	public LayerMask layerMask;
	public float shadowOpacity;
	
	public Vector3 localShadowOffset;
	public Vector3 rampOffset;
	
	/// <summary>
	/// Applied after LookRotation(normal, forward), this turns the prefab's local up onto the hit
	/// normal.
	/// </summary>
	private Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, Vector3.forward);
	private bool fadingShadow = false;
	private float opacity;
	private Material shadowMaterial;
    private Renderer shadowRenderer;

    private bool shadowEnabled = true;

	private void Start() {
		localShadow = (Transform)Instantiate(shadow);
		localShadow.position = this.Transform.position;
        shadowRenderer = localShadow.GetComponentInChildren<Renderer>();
        shadowMaterial = shadowRenderer.material;
	}
	
	private void Update() {
        

        if (!shadowEnabled || WorldState.CurrentState == WorldState.State.Outro || WorldState.CurrentState == WorldState.State.YouWin) {
            shadowRenderer.enabled = false;
            return;
        }

		RaycastHit hit;
		if (Physics.Raycast(this.Transform.position, this.Transform.rotation * Vector3.down, out hit, Mathf.Infinity, layerMask.value)) {

            shadowRenderer.enabled = hit.transform.tag != "Ghost";

			var hitPoint = hit.point;
			// Over the blacklisted stairs collider the shadow keeps its last position and opacity.
			if (!IsShadowBlackListed(hit.transform)) {
				// TransformPoint minus position turns each local offset into a world-space vector;
				// rampOffset is added only over Ramp-tagged surfaces.
				localShadow.position =
					hitPoint +
					this.transform.TransformPoint(localShadowOffset) - this.transform.position +
					(hit.transform.tag == "Ramp" ? this.transform.TransformPoint(rampOffset) - this.transform.position : Vector3.zero);
				
				// The shadow is only re-oriented when the surface faces the camera, that is, when
				// the dot product is not positive.
				if (Vector3.Dot(Camera.main.transform.forward, hit.normal) <= 0) {
					localShadow.rotation = Quaternion.LookRotation(hit.normal, this.transform.forward) * normalRotation;
				}

                // Opacity drops by 0.33 per metre of height: 1 m gives 0.67 of shadowOpacity, and
                // about 3 m gives zero.
                float distanceFade = 1-Vector3.Distance(this.Transform.position, hitPoint)*0.33f;
                SetShadowVisibility(distanceFade*shadowOpacity);
				fadingShadow = false;
			}
		} else {
			if (!fadingShadow) {
				FadeShadow();
			}
		}
		
		SetFade();
	}
	
	private void FadeShadow() {
		fadingShadow = true;
		opacity = shadowMaterial.GetFloat("_Opacity");		
	}
	
	private void SetFade() {
		if (fadingShadow) {
			opacity -= Time.deltaTime * 2;
			if (opacity <= 0) {
				fadingShadow = false;
				return;
			}
			shadowMaterial.SetFloat("_Opacity", opacity);
		}
	}
	
	private static bool IsShadowBlackListed(Transform transform) {
		return transform.name == "Collider" && transform.root.name == "Stairs_1m grav";
	}
	
	private void SetShadowVisibility(float t)
	{
        shadowMaterial.SetFloat("_Opacity", t);
	}

    public void SetShadowEnabled(bool enable) {
        shadowEnabled = enable;
    }    
}
