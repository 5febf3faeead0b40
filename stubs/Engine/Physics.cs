// Stand-in for UnityEngine's Physics, RaycastHit, Collision and ContactPoint (the Unity engine is not
// available here). Plain physics: rays against the enabled colliders' spheres and boxes; each fixed step
// moves the rigidbodies (velocity, gravity, MovePosition), pushes moving bodies out of solid colliders, and
// sends the trigger and collision messages, as Unity does, to both objects of each pair that involves a body.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		// The body's transform when the collider belongs to one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody r = rigidbody;
				return r != null ? r.transform : collider != null ? collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }   // points away from the other collider, toward this object
	}

	// What an OnCollision message tells the receiver about the other collider of the pair.
	public class Collision
	{
		internal Collision(Collider other, ContactPoint[] contacts) { collider = other; this.contacts = contacts; }

		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { Rigidbody r = rigidbody; return r != null ? r.transform : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
		const float ContactOffset = 0.01f;                   // bodies this close count as touching

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<Pair> lastTriggers = new HashSet<Pair>();
		static HashSet<Pair> lastTouches = new HashSet<Pair>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in Cast(origin, direction, distance, layerMask))
			{
				if (!found || h.distance < hitInfo.distance) hitInfo = h;
				found = true;
			}
			return found;
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, distance, layerMask).ToArray();
		}

		// Every hit of the ray on an enabled collider of the mask (triggers too, as in Unity 4), unsorted.
		// A ray that starts inside a collider does not hit it.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 n;
				if (Intersect(c.GetShape(), origin, d, out t, out n) && t <= distance)
					hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
			}
			return hits;
		}

		static bool Intersect(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0f;
			n = Vector3.zero;
			if (s.sphere)
			{
				Vector3 m = o - s.center;
				float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - s.radius * s.radius;
				if (c <= 0f || b > 0f || b * b - c < 0f) return false;
				t = -b - (float)Math.Sqrt(b * b - c);
				n = (o + d * t - s.center).normalized;
				return true;
			}
			// Slabs in the box's own frame.
			Quaternion inv = Quaternion.Inverse(s.rotation);
			Vector3 lo = inv * (o - s.center), ld = inv * d;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-8f)
				{
					if (Math.Abs(lo[i]) > s.half[i]) return false;
					continue;
				}
				float t1 = (-s.half[i] - lo[i]) / ld[i], t2 = (s.half[i] - lo[i]) / ld[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			if (near > far || near < 0f) return false;
			Vector3 ln = Vector3.zero;
			ln[axis] = ld[axis] > 0f ? -1f : 1f;
			t = near;
			n = s.rotation * ln;
			return true;
		}

		// Signed depth of a into b (negative: the gap between them), the normal along which to move a out of
		// b, and a point where they meet on b's side. False when they are clearly apart. Box against box uses
		// the boxes' axis-aligned bounds.
		static bool Contact(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (!a.sphere && b.sphere)
			{
				bool r = Contact(b, a, out normal, out depth, out point);
				normal = -normal;
				return r;
			}
			if (a.sphere && b.sphere)
			{
				Vector3 d = a.center - b.center;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d / dist : Vector3.up;
				depth = a.radius + b.radius - dist;
				point = b.center + normal * b.radius;
			}
			else if (a.sphere)
			{
				Quaternion inv = Quaternion.Inverse(b.rotation);
				Vector3 p = inv * (a.center - b.center);
				Vector3 q = new Vector3(Mathf.Clamp(p.x, -b.half.x, b.half.x), Mathf.Clamp(p.y, -b.half.y, b.half.y), Mathf.Clamp(p.z, -b.half.z, b.half.z));
				Vector3 ln;
				if (p != q)
				{
					float dist = (p - q).magnitude;
					ln = (p - q) / dist;
					depth = a.radius - dist;
				}
				else
				{
					int axis = 0;
					for (int i = 1; i < 3; i++)
						if (b.half[i] - Math.Abs(p[i]) < b.half[axis] - Math.Abs(p[axis])) axis = i;
					ln = Vector3.zero;
					ln[axis] = p[axis] < 0f ? -1f : 1f;
					depth = a.radius + b.half[axis] - Math.Abs(p[axis]);
					q[axis] = ln[axis] * b.half[axis];
				}
				normal = b.rotation * ln;
				point = b.center + b.rotation * q;
			}
			else
			{
				Vector3 ea = a.Extents, eb = b.Extents, d = a.center - b.center;
				int axis = 0;
				depth = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float overlap = ea[i] + eb[i] - Math.Abs(d[i]);
					if (overlap < depth) { depth = overlap; axis = i; }
				}
				normal = Vector3.zero;
				normal[axis] = d[axis] < 0f ? -1f : 1f;
				point = Vector3.Max(b.center - eb, Vector3.Min(b.center + eb, a.center));
				point[axis] = b.center[axis] + normal[axis] * eb[axis];
			}
			return depth > -ContactOffset;
		}

		// One fixed step (Host.FixedStep): moves the bodies, then sends the messages of what now overlaps.
		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled)
				{
					colliders.Add(c);
					bodies.Add(c.attachedRigidbody);
				}

			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				Vector3 position = body.moving ? body.moveTarget : body.position;
				body.moving = false;
				if (!body.isKinematic)
				{
					body.velocity = body.Free(body.velocity + ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * dt);
					position += body.velocity * dt;
				}
				body.acceleration = Vector3.zero;
				body.position = position;
				if (!body.isKinematic) PushOut(body, colliders, bodies);
			}

			List<Shape> shapes = colliders.ConvertAll(c => c.GetShape());
			HashSet<Pair> triggers = new HashSet<Pair>(), touches = new HashSet<Pair>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ReferenceEquals(ra, rb)) continue;   // no body, or both on the same body
					Vector3 n, p;
					float depth;
					if (!Contact(shapes[i], shapes[j], out n, out depth, out p)) continue;
					if (colliders[i].isTrigger || colliders[j].isTrigger)
					{
						if (depth >= 0f) triggers.Add(new Pair(colliders[i], colliders[j], n, p));
					}
					else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
						touches.Add(new Pair(colliders[i], colliders[j], n, p));
				}

			foreach (Pair p in triggers)
				if (!lastTriggers.Contains(p)) p.Send("OnTriggerEnter", false);
			foreach (Pair p in lastTriggers)
				if (!triggers.Contains(p) && p.a.Active && p.b.Active) p.Send("OnTriggerExit", false);
			foreach (Pair p in touches)
				p.Send(lastTouches.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter", true);
			foreach (Pair p in lastTouches)
				if (!touches.Contains(p) && p.a.Active && p.b.Active) p.Send("OnCollisionExit", true);
			lastTriggers = triggers;
			lastTouches = touches;
		}

		// Moves a non-kinematic body out of the solid colliders it went into, and stops its motion into them.
		static void PushOut(Rigidbody body, List<Collider> colliders, List<Rigidbody> bodies)
		{
			for (int pass = 0; pass < 4; pass++)
			{
				bool moved = false;
				for (int i = 0; i < colliders.Count; i++)
				{
					if (!ReferenceEquals(bodies[i], body) || colliders[i].isTrigger) continue;
					for (int j = 0; j < colliders.Count; j++)
					{
						if (ReferenceEquals(bodies[j], body) || colliders[j].isTrigger) continue;
						Vector3 n, p;
						float depth;
						if (!Contact(colliders[i].GetShape(), colliders[j].GetShape(), out n, out depth, out p) || depth <= 0f) continue;
						body.position += body.Free(n * depth);
						float into = Vector3.Dot(body.velocity, n);
						if (into < 0f) body.velocity = body.Free(body.velocity - n * into);
						moved = true;
					}
				}
				if (!moved) break;
			}
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			lastTriggers = new HashSet<Pair>();
			lastTouches = new HashSet<Pair>();
		}

		// Two colliders that overlap or touch (the same either way round), with where they met this step.
		class Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			readonly Vector3 normal, point;   // normal toward a

			public Pair(Collider a, Collider b, Vector3 normal, Vector3 point) { this.a = a; this.b = b; this.normal = normal; this.point = point; }

			public bool Equals(Pair o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }

			// Sends the message to each side's object (and its body's object), about the other side.
			public void Send(string message, bool collision)
			{
				Send(a, b, message, collision ? new Collision(b, new[] { new ContactPoint { point = point, normal = normal } }) : (object)b);
				Send(b, a, message, collision ? new Collision(a, new[] { new ContactPoint { point = point, normal = -normal } }) : (object)a);
			}

			static void Send(Collider to, Collider other, string message, object arg)
			{
				if (to == null || other == null) return;
				GameObject first = to.gameObject;
				first.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody r = to.attachedRigidbody;
				if (r != null && r.gameObject != first) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
