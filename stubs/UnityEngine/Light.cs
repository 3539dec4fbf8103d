// Stand-in for the Unity engine's Light: its settings, kept.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
