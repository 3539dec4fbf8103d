// Stand-in for the Unity engine's Gizmos: editor drawing. Nothing is drawn or kept; a call is
// written to Host.Log, so a host that sends OnDrawGizmos can see what would be drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static void DrawSphere(Vector3 center, float radius) { Host.Write("Gizmos.DrawSphere " + center + " radius " + radius); }
	}
}
