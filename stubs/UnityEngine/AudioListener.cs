// Stand-in for the Unity engine's AudioListener: the master volume, kept.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}
