/*
 * Links the intro camera path's points through nextNode and draws each one in the editor as a
 * yellow sphere with a line to the next point.
 */
using UnityEngine;

public class CameraPathNode : Script {
	public CameraPathNode nextNode;

	private void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(this.Transform.position, 1f);
		if (this.nextNode != null) {
			Gizmos.DrawLine(this.Transform.position, this.nextNode.transform.position);
		}
	}
}
