// Stand-in for the Unity engine's Bounds: an axis-aligned box in world space.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 vCenter, vExtents;

		public Bounds(Vector3 center, Vector3 size) { vCenter = center; vExtents = size * 0.5f; }

		public Vector3 center { get { return vCenter; } set { vCenter = value; } }
		public Vector3 extents { get { return vExtents; } set { vExtents = value; } }
		public Vector3 size { get { return vExtents * 2; } set { vExtents = value * 0.5f; } }
		public Vector3 min { get { return vCenter - vExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return vCenter + vExtents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			vExtents = (max - min) * 0.5f;
			vCenter = min + vExtents;
		}

		// Points on the faces are inside.
		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { SetMinMax(Vector3.Min(min, b.min), Vector3.Max(max, b.max)); }

		// Slab test; distance is where the ray enters the box (negative when it starts inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tNear = Math.Max(tNear, Math.Min(t1, t2));
				tFar = Math.Min(tFar, Math.Max(t1, t2));
			}
			if (tNear > tFar || tFar < 0)
				return false;
			distance = tNear;
			return true;
		}
		public bool IntersectRay(Ray ray) { float d; return IntersectRay(ray, out d); }

		public override string ToString() { return "Center: " + vCenter + ", Extents: " + vExtents; }
	}
}
