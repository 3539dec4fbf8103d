// Stand-in for the Unity engine's TextMesh: the text and how it would be shown; draws nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public TextAnchor anchor;
	}
}
