// Stand-in for the Unity engine's immediate-mode GUI: holds the skin and matrix; draws nothing.
namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin skinDefault = new GUISkin(), skinCur;

		// Setting null brings back the default skin, as in Unity.
		public static GUISkin skin { get { return skinCur ?? skinDefault; } set { skinCur = value; } }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void Reset()
		{
			skinDefault = new GUISkin();
			skinCur = null;
			matrix = Matrix4x4.identity;
		}
	}
}
