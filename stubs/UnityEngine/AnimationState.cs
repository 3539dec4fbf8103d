// Stand-in for the Unity engine's AnimationState: one clip's playback in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationClip clip;
		internal string name;
		internal bool enabled;
		public float speed = 1, time;

		public float length { get { return clip.length; } }
	}
}
