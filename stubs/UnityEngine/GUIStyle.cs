// Stand-in for the Unity engine's GUIStyle: its settings, kept.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = string.Empty;
		public TextAnchor alignment;
		public int fontSize;
	}
}
