// Stand-in for Unity's colliders and raycasts (UnityEngine): rays against the enabled colliders of
// active objects, BoxCollider as a box in the object's space, MeshCollider against the triangles of
// its sharedMesh (giving triangleIndex, normal and point). Layer 2 (Ignore Raycast) is skipped by
// the default mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each query tests every enabled, undestroyed collider on an active object whose layer passes
	/// the mask, keeps the hits within maxDistance, and sorts them by distance, and Raycast takes
	/// the nearest of them.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public int triangleIndex { get; internal set; }
		public Transform transform => collider?.transform;
		/// <summary>
		/// This is always null in this stub, while Unity gives the Rigidbody that the collider is
		/// attached to.
		/// </summary>
		public Rigidbody rigidbody => null;
	}

	public class Rigidbody : Component { }

	public class Collider : Component, ICopyable
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// This stub uses the Renderer's bounds, or a zero-size box at the position when there is
		/// no Renderer, while Unity gives the collider's own world-space bounds.
		/// </summary>
		public Bounds bounds => GetComponent<Renderer>()?.bounds ?? new Bounds(transform.position, Vector3.zero);
		internal virtual bool Cast(Ray ray, out RaycastHit hit) { hit = default; return false; }
		public virtual void CopyTo(Component dst) { ((Collider)dst).enabled = enabled; ((Collider)dst).isTrigger = isTrigger; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			// Into the object's space: local = inverse(transform) applied to the ray.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity; int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
				float a = (mn[i] - o[i]) / d[i], b = (mx[i] - o[i]) / d[i];
				float s = -1;
				if (a > b) { (a, b) = (b, a); s = 1; }
				if (a > t0) { t0 = a; axis = i; sign = s; }
				if (b < t1) t1 = b;
				if (t0 > t1) return false;
			}
			// A ray that starts inside the box does not hit it, as in Unity.
			if (t0 < 0) return false;
			float t = t0;
			Vector3 local = o + d * t;
			Vector3 world = transform.TransformPoint(local);
			Vector3 n = Vector3.zero;
			if (axis >= 0) n[axis] = sign;
			hit = new RaycastHit { collider = this, point = world, distance = Vector3.Distance(ray.origin, world), normal = transform.TransformDirection(n).normalized, triangleIndex = -1 };
			return true;
		}
		public override void CopyTo(Component dst) { base.CopyTo(dst); ((BoxCollider)dst).center = center; ((BoxCollider)dst).size = size; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		/// <summary>
		/// This stub ignores convex and always casts against the triangles, while Unity casts a
		/// convex MeshCollider as its convex hull.
		/// </summary>
		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.V; int[] t = sharedMesh.T;
			float best = float.PositiveInfinity;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[t[i]]), b = transform.TransformPoint(v[t[i + 1]]), c = transform.TransformPoint(v[t[i + 2]]);
				Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// Triangles are one-sided: only their front (clockwise) side is hit, as in Unity.
				if (Math.Abs(det) < 1e-9f || Vector3.Dot(Vector3.Cross(e1, e2), ray.direction) >= 0) continue;
				float inv = 1 / det; Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) * inv;
				if (u < 0 || u > 1) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) * inv;
				if (w < 0 || u + w > 1) continue;
				float dist = Vector3.Dot(e2, q) * inv;
				if (dist < 0 || dist >= best) continue;
				best = dist;
				Vector3 n = Vector3.Cross(e1, e2).normalized;
				hit = new RaycastHit { collider = this, point = ray.GetPoint(dist), distance = dist, normal = n, triangleIndex = i / 3 };
			}
			return best < float.PositiveInfinity;
		}
		public override void CopyTo(Component dst) { base.CopyTo(dst); ((MeshCollider)dst).sharedMesh = sharedMesh; ((MeshCollider)dst).convex = convex; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int AllLayers = -1;

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var g in Engine.Objects.ToList())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (var c in g.components.OfType<Collider>())
					if (c.enabled && !c.destroyed && c.Cast(ray, out var h) && h.distance <= maxDistance) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
	}
}
