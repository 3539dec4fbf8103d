// Stand-in for the Unity engine's Collider: a box that rays can hit (a unit box unless it is a
// BoxCollider with its own center and size), turned and scaled with its transform.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 BoxSize { get { return Vector3.one; } }

		// The world box around the collider.
		public Bounds bounds { get { return transform.BoxBounds(BoxCenter, BoxSize); } }

		// Distance along the ray to where it enters the box; a ray starting inside does not hit.
		internal bool Hit(Ray ray, out float distance)
		{
			Matrix4x4 m = transform.worldToLocalMatrix;
			Vector3 o = m.MultiplyPoint(ray.origin), d = m.MultiplyVector(ray.direction);
			Vector3 lo = BoxCenter - BoxSize * 0.5f, hi = BoxCenter + BoxSize * 0.5f;
			float tNear = 0, tFar = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tNear = System.Math.Max(tNear, System.Math.Min(t1, t2));
				tFar = System.Math.Min(tFar, System.Math.Max(t1, t2));
				if (!(tNear <= tFar))
					return false;
			}
			distance = tNear;
			return tNear > 0;
		}
	}
}
