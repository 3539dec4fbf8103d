// Stand-in for the Unity engine's Resources: what the host registered under that path
// (Host.AddPrefab, Host.AddResource), else null.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			return path != null && Host.resources.TryGetValue(path, out o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
