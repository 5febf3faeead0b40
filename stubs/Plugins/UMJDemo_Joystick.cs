// Stand-in for the on-screen joystick plug-in component UMJDemo_Joystick. Nothing is drawn and no
// touches are read: the host or a test sets where the stick is pushed.
using UnityEngine;

public class UMJDemo_Joystick : MonoBehaviour
{
	// Direction the stick is pushed, length 1 (zero at rest).
	public Vector2 JSK_DirectionNormalized;
	// How far the stick is pushed, 0..100.
	public float JSK_TouchForce;
	// Whether a finger holds the stick.
	public bool TouchDown;
}
