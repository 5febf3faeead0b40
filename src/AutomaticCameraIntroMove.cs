/*
 * Flies the camera through a chain of path nodes for the intro. It first zooms in to targetZoom,
 * then eases from node to node along a sigmoid curve. The static showRoundTrip is cleared once any
 * instance finishes, so later instances apply the target zoom at once and stop.
 */
using UnityEngine;

public class AutomaticCameraIntroMove : Script {
	public const float E = 2.7182817f;
	public CameraPathNode node;
	public float movementSpeed = 0.4f;
	public float zoomSpeed = 0.4f;
	public float targetZoom = 3.682635f;
	private Vector3 startPosition;
	private float segmentProgress;
	private Vector3 endPosition;
	public static bool showRoundTrip = true;
	private bool done;

	internal bool Done {
		get {
			return done;
		}
		set {
			if (value) {
				showRoundTrip = false;
			}
			done = value;
		}
	}

	private void Start() {
		if (node != null) {
			Transform.position = node.Transform.position;
			startPosition = node.Transform.position;
			Done = (node.nextNode == null);
			if (!Done) {
				node = node.nextNode;
				endPosition = node.Transform.position;
			} else {
				endPosition = startPosition;
			}
		}
		segmentProgress = 0f;
	}

	private void Update() {
		if (Done) {
			return;
		}
		// Leaving the overworld or intro state, or having no node, ends the flight at once with
		// the final zoom applied.
		if (!showRoundTrip || ((WorldState.CurrentState != WorldState.State.Overworld && WorldState.CurrentState != WorldState.State.Intro) || node == null)) {
			OrtographicSize.SetValue(targetZoom);
			Done = true;
			return;
		}
		if (!ZoomIn()) {
			return;
		}
		if (MoveCamera(startPosition, endPosition)) {
			if (node.nextNode == null) {
				Done = true;
				return;
			}
			node = node.nextNode;
			startPosition = endPosition;
			endPosition = node.Transform.position;
			segmentProgress = 0f;
		}
	}

	private bool MoveCamera(Vector3 startPosition, Vector3 endPosition) {
		// Progress grows by speed divided by segment length, so a 4-unit segment at speed 0.4
		// takes about 10 seconds.
		segmentProgress += movementSpeed / Vector3.Distance(startPosition, endPosition) * Time.deltaTime;
		float t = SigmoidLerp(0f, 1f, segmentProgress);
		Transform.position = Vector3.Lerp(startPosition, endPosition, t);
		return segmentProgress >= 1f;
	}

	private bool ZoomIn() {
		if (OrtographicSize.GetValue() <= targetZoom) {
			return true;
		}
		OrtographicSize.SetValue(OrtographicSize.GetValue() - zoomSpeed * Time.deltaTime);
		return false;
	}

	public static float SigmoidLerp(float from, float to, float t) {
		if (t <= 0f) {
			return from;
		}
		if (t >= 1f) {
			return to;
		}
		// t is mapped onto the range -6 to 6, so the curve passes 0.5 at the midpoint. At t = 0
		// and t = 1 it is clamped to the exact endpoints.
		return Mathf.Lerp(from, to, Sigmoid(Mathf.Lerp(-6f, 6f, t)));
	}

	public static float Sigmoid(float t) {
		return 1f / (1f + Mathf.Pow(E, -t));
	}
}
