// Stand-in for the Unity engine's Physics: rays against the boxes of the enabled colliders of
// active objects, nearest first. There is no simulation.
namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool bHit = false;
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					float d;
					if (col != null && col.enabled && col.Hit(ray, out d) && d <= distance && (!bHit || d < hitInfo.distance))
					{
						hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
						bHit = true;
					}
				}
			}
			return bHit;
		}
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}
	}
}
