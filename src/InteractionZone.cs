/*
 * Sizes this object's GUITexture to a square of side 2 × zoneRadius centred on the object, and
 * exposes the squared radius for distance checks. Radius 64 gives Rect(-64, -64, 128, 128) and
 * RadiusSquared 4096. RadiusSquared reads 0 until Start has run.
 */
using UnityEngine;

public class InteractionZone : MonoBehaviour 
{	
	public int zoneRadius = 64;			//radius in pixels that interaction is allowed
	private int zoneRadiusSquared;
	
	private GUITexture interactionZoneTexture;
    public int RadiusSquared
    {
        get { return zoneRadiusSquared; }
    }

	// Use this for initialization
	public void Start () 
	{		
		zoneRadiusSquared = zoneRadius * zoneRadius;		
		interactionZoneTexture = GetComponent<GUITexture>();
		
		if (interactionZoneTexture) {
			interactionZoneTexture.pixelInset = new Rect(-zoneRadius, -zoneRadius, zoneRadius * 2, zoneRadius * 2);
        }
	}

    //remove interactionZoneTexture
    private void Update()
    {
        if(interactionZoneTexture && (WorldState.CurrentState == WorldState.State.YouWin || WorldState.CurrentState == WorldState.State.Outro))
        {
            // A zero-sized inset hides the texture once the level is won or in the outro.
            interactionZoneTexture.pixelInset = new Rect(0, 0, 0, 0);
        }
    }
}
