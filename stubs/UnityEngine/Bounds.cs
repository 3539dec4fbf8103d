// Stand-in for the Unity engine's Bounds: an axis-aligned box in world space.

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box kept as center and half-size; unlike Unity's Bounds, it has no extents
	/// property, Contains or Intersects.
	/// </summary>
	public struct Bounds
	{
		Vector3 vCenter, vExtents;

		public Bounds(Vector3 center, Vector3 size) { vCenter = center; vExtents = size * 0.5f; }

		public Vector3 center { get { return vCenter; } set { vCenter = value; } }
		public Vector3 size { get { return vExtents * 2; } set { vExtents = value * 0.5f; } }
		public Vector3 min { get { return vCenter - vExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return vCenter + vExtents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			vExtents = (max - min) * 0.5f;
			vCenter = min + vExtents;
		}

		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { SetMinMax(Vector3.Min(min, b.min), Vector3.Max(max, b.max)); }

		public override string ToString() { return "Center: " + vCenter + ", Extents: " + vExtents; }
	}
}
