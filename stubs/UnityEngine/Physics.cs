// Stand-in for the Unity engine (UnityEngine): box colliders judged by their world bounds, ray and
// sphere queries over the active ones, and rigidbodies that move by their velocity. No collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 e = size / 2, ex = r * new Vector3(e.x, 0, 0), ey = r * new Vector3(0, e.y, 0), ez = r * new Vector3(0, 0, e.z);
				Vector3 ext = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
					Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
				return new Bounds(transform.TransformPoint(center), ext * 2);
			}
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public RigidbodyConstraints constraints;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		internal void Step(float dt)
		{
			// No gravity is applied, whereas a Unity Rigidbody falls under gravity by default;
			// here only drag and the frozen position axes change the motion.
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			Vector3 move = velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
			transform.position = transform.position + move;
		}
	}

	public static class Physics
	{
		// Unity's default mask leaves out the Ignore Raycast layer (2).
		const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Active(int layerMask)
		{
			foreach (Collider c in Engine.Colliders())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// A collider whose bounds hold the ray's start is skipped, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = Vector3.Normalize(direction);
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Active(layerMask)) {
				// The ray is tested against the world-aligned bounds, so a rotated box is hit on
				// its larger enclosing box, unlike Unity, which hits the oriented box itself.
				Bounds b = c.bounds;
				float distance;
				Vector3 normal;
				if (b.Contains(origin) || !Enter(b, origin, dir, out distance, out normal) || distance > best) continue;
				best = distance;
				found = true;
				hit = new RaycastHit { collider = c, distance = distance, normal = normal, point = origin + dir * distance };
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
		{
			return Raycast(start, end - start, out hit, Vector3.Distance(start, end), DefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Active(layerMask)) {
				Vector3 lo = c.bounds.min, hi = c.bounds.max;
				// The sphere is likewise tested against the axis-aligned bounds rather than
				// against the collider's own shape as in Unity.
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
				if (Vector3.Distance(nearest, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}

		// Where a ray from outside the box first enters it, and through which face.
		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dir[i]) < 1e-8f) {
					if (origin[i] < lo[i] || origin[i] > hi[i]) { distance = 0; normal = Vector3.zero; return false; }
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				tFar = Math.Min(tFar, t2);
			}
			distance = tNear;
			float[] n = new float[3];
			n[axis] = dir[axis] > 0 ? -1 : 1;
			normal = new Vector3(n[0], n[1], n[2]);
			return tNear <= tFar && tNear >= 0;
		}
	}
}
