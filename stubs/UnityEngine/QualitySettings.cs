// Stand-in for the Unity engine's QualitySettings: kept, not applied.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
