using UnityEngine;

public class PlayerLeash : Script
{
	Transform modelTransform;
	Transform targetTransform;

	public float fadeDuration = 0.8f;

	public Interpolation fadeInterpolation;

	public float size = 1;
	public float position = 0.5f;

	public Vector3 originOffset = new Vector3(0, 0, 0);
	public Vector3 targetOffset = new Vector3(0, 0, 0);

	public Vector3 Target { get; set; }
	public float LastUpdate { get; set; }

	Material modelMaterial;
	Material particlesMaterial;

	PlayerGravityHandler gravityHandler;

	float tilingFactor;

	float scale;

	int colorID;
	int mainTexSTID;

	void Start()
	{
		colorID = Shader.PropertyToID("_Color");
		mainTexSTID = Shader.PropertyToID("_MainTex_ST");

		Target = Vector3.zero;

		LastUpdate = float.NegativeInfinity;
		
		modelTransform = Transform.Find("Model");
		targetTransform = Transform.Find("Particles");
		
		Transform leash = base.transform;
		modelMaterial = leash.GetChild("Model").GetComponent<Renderer>().material;
		particlesMaterial = leash.GetChild("Particles").GetComponent<Renderer>().material;
		tilingFactor = modelMaterial.GetTextureScale("_MainTex").y * 0.5f;
		
		gravityHandler = Transform.root.GetComponentInChildren<PlayerGravityHandler>();
		
		SetTransparency();

		enabled = PersistenceManager.Configuration.GetBool("DirectionIndicator", true);

#if UNITY_IPHONE
        
        if(TouchAuthority.DirectionIndicatorDisabled()) 
        {
            enabled = false;
        }
#endif
		
	}

	void Update()
	{
		Quaternion rotation = base.transform.root.rotation;
		Vector3 origin = Transform.root.position + rotation * originOffset;
		Vector3 target = Target + rotation * targetOffset;

		Vector3 difference = target - origin;
		
		Transform.position = origin + 
							  difference * position;

		scale = difference.magnitude;
		modelTransform.localScale = modelTransform.localScale.ReplaceY(scale);

		Transform.rotation = Quaternion.LookRotation(difference, gravityHandler.OnSlope ? Vector3.up : -gravityHandler.gravityDirection);

		targetTransform.position = target;

		SetScale();
		SetTransparency();
	}

	void SetTransparency()
	{
		float alpha;
		if (TimeManager.IsPaused) {
			alpha = 0;
		} else {
			alpha = Interpolate.Get(Mathf.Clamp01(1 - (Time.time - LastUpdate) / fadeDuration), fadeInterpolation);
		}
		modelMaterial.SetColor(colorID, modelMaterial.GetColor(colorID).ReplaceA(alpha));
		particlesMaterial.SetColor(colorID, particlesMaterial.GetColor(colorID).ReplaceA(alpha));
	}

	void SetScale()
	{
		Vector4 uv = modelMaterial.GetVector(mainTexSTID);
		uv.z = 0.5f; // change if texture is changed - value is read from _MainTex_ST
		uv.w = scale * tilingFactor;
		modelMaterial.SetVector(mainTexSTID, uv); 
	}
}
