// Stand-in for the Unity engine's Application: level loading through the host's level list
// (at the end of the frame), and the player's settings. It reports the Android platform, so
// the game's Java calls reach the Android stand-in.
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static bool isPlaying { get; internal set; } = true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string unityVersion { get { return "4.6.9f1"; } }

		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		public static void LoadLevel(string name) { Host.RequestLevel(Host.levels.FindIndex(l => l.Key == name)); }
		public static void LoadLevelAsync(int index) { LoadLevel(index); }

		public static void OpenURL(string url) { Host.Write("OpenURL: " + url); }

		// Sends OnApplicationQuit, saves PlayerPrefs and stops: isPlaying turns false and
		// Host.Frame does nothing more.
		public static void Quit()
		{
			if (!isPlaying)
				return;
			Host.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			isPlaying = false;
			Host.Write("Application.Quit");
		}

		internal static void Reset()
		{
			loadedLevel = -1;
			loadedLevelName = string.Empty;
			isPlaying = true;
			runInBackground = false;
			targetFrameRate = -1;
		}
	}
}
