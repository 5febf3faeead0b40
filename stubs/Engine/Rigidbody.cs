// Stand-in for UnityEngine's Rigidbody, RigidbodyConstraints and ForceMode (the Unity engine is not available
// here). Physics.Step moves the bodies each fixed step: no rotation, no mass, no friction.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		internal Vector3 acceleration;     // added by AddForce, used up by the next step
		internal bool moving;              // MovePosition was called since the last step
		internal Vector3 moveTarget;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		// Moves a kinematic body to the position during the next fixed step; a free body is put there at once, as
		// Unity does, so a later change of its transform in the same step wins.
		public void MovePosition(Vector3 position)
		{
			if (!isKinematic) { this.position = position; return; }
			moving = true;
			moveTarget = position;
		}

		// Bodies have a mass of 1.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) acceleration += force;
			else velocity += force;
		}

		// Bodies never sleep here, so there is nothing to wake.
		public void WakeUp() { }

		// Zeroes the components of v along the frozen position axes.
		internal Vector3 Free(Vector3 v)
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}
	}
}
