// Stand-in for the Unity engine's WaitForSeconds: a coroutine resumes after that much game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds;

		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}
}
