// Stand-in for UnityEngine's Collider, SphereCollider, BoxCollider, MeshCollider, PhysicMaterial and Bounds
// (the Unity engine is not available here). Every collider is a sphere or a box in world space; a mesh
// collider is the box of its mesh bounds (center and size, set by the host that builds the scene).
using System;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}

	// A collider's volume in world space: a sphere (center, radius) or a box (center, rotation, half size).
	internal struct Shape
	{
		public bool sphere;
		public Vector3 center;
		public float radius;
		public Quaternion rotation;
		public Vector3 half;

		// Half size of the axis-aligned box around the shape.
		public Vector3 Extents
		{
			get
			{
				if (sphere) return new Vector3(radius, radius, radius);
				Vector3 ax = rotation * Vector3.right, ay = rotation * Vector3.up, az = rotation * Vector3.forward;
				return new Vector3(
					Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
					Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
					Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		// The rigidbody on this object or the nearest parent, as Unity attaches colliders to bodies.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual Shape GetShape() { return Box(Vector3.zero, Vector3.zero); }

		internal bool Active { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		internal Shape Box(Vector3 center, Vector3 size)
		{
			return new Shape { center = transform.TransformPoint(center), rotation = transform.rotation, half = Vector3.Scale(size, WorldScale()) * 0.5f };
		}

		internal Vector3 WorldScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override Shape GetShape()
		{
			Vector3 s = WorldScale();
			return new Shape { sphere = true, center = transform.TransformPoint(center), radius = radius * Math.Max(s.x, Math.Max(s.y, s.z)), rotation = Quaternion.identity };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override Shape GetShape() { return Box(center, size); }
	}

	public class MeshCollider : Collider
	{
		// The mesh's local bounds; the host sets them, as there are no meshes here.
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override Shape GetShape() { return Box(center, size); }
	}
}
