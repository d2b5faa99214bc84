// Stand-in for small Unity types (UnityEngine): Plane and GeometryUtility (frustum test computed for
// real), QualitySettings, Gizmos (editor drawing, never called at run time).
using System;

namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal; public float distance;
		public Plane(Vector3 normal, Vector3 point) { this.normal = normal.normalized; distance = -Vector3.Dot(this.normal, point); }
		public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(normal, p) + distance;
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near, far planes of the camera, normals pointing inside.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Transform t = cam.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			Vector3 bl = cam.ViewportToWorldPoint(new Vector3(0, 0, 1)), tr = cam.ViewportToWorldPoint(new Vector3(1, 1, 1));
			Plane[] planes = new Plane[6];
			if (cam.orthographic)
			{
				planes[0] = new Plane(r, bl); planes[1] = new Plane(-r, tr); planes[2] = new Plane(u, bl); planes[3] = new Plane(-u, tr);
			}
			else
			{
				planes[0] = new Plane(Vector3.Cross(bl - p, u), p); planes[1] = new Plane(Vector3.Cross(u, tr - p), p);
				planes[2] = new Plane(Vector3.Cross(r, bl - p), p); planes[3] = new Plane(Vector3.Cross(tr - p, r), p);
			}
			planes[4] = new Plane(f, p + f * cam.nearClipPlane); planes[5] = new Plane(-f, p + f * cam.farClipPlane);
			return planes;
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds b)
		{
			foreach (var pl in planes)
			{
				Vector3 e = b.extents;
				float r = e.x * Math.Abs(pl.normal.x) + e.y * Math.Abs(pl.normal.y) + e.z * Math.Abs(pl.normal.z);
				if (pl.GetDistanceToPoint(b.center) + r < 0) return false;
			}
			return true;
		}
	}

	public static class QualitySettings
	{
		public static int level { get; private set; }
		/// <summary>
		/// Only stores the index and ignores applyExpensiveChanges; Unity also switches the
		/// rendering settings to those of that quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
