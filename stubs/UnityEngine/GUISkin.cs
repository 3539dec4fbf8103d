// Stand-in for the Unity engine's GUISkin: styles by name (made on first request).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s))
				styles[styleName] = s = new GUIStyle();
			return s;
		}
	}
}
