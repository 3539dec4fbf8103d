// Stand-in for the Unity engine's AnimationClip: only a name and a length in seconds, which the
// host sets; it moves nothing.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}
}
