/*
 * On its first Update only, sets this object's material to the Main Camera's CameraDanger
 * backgroundEye.
 */
using UnityEngine;

public class PortalBackgroundChanger : Script {
	
	CameraDanger danger;
	
	bool materialSet = false;
	
	void Update() {
		
		if (!materialSet) {
			materialSet = true;
			danger = GameObject.Find("Main Camera").GetComponent<CameraDanger>();
			transform.renderer.material =   danger.backgroundEye;
		}
	}
}
