// Stand-in for the Unity engine's Material: named colours and a texture, kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { name = "Default-Material"; }

		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		// A colour is there once set; _Color always is.
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || propertyName == "_Color"; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
	}
}
