// Stand-in for the Unity engine's Ray: an origin and a unit direction.
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 vOrigin, vDirection;

		public Ray(Vector3 origin, Vector3 direction) { vOrigin = origin; vDirection = direction.normalized; }

		public Vector3 origin { get { return vOrigin; } set { vOrigin = value; } }
		public Vector3 direction { get { return vDirection; } set { vDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return vOrigin + vDirection * distance; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", vOrigin, vDirection);
		}
	}
}
