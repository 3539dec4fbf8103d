// Stand-in for the Unity engine's GUIStyle: its settings, kept.
namespace UnityEngine
{
	public class GUIStyle
	{
		public TextAnchor alignment;
	}
}
