// Stand-in for the Unity engine's Rigidbody: its settings, kept; nothing is simulated.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}
}
