// Stand-in for the Unity engine's Screen: a 1280x720 screen unless the host sets another size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
