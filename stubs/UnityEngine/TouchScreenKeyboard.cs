// Stand-in for the Unity engine's TouchScreenKeyboard: Open shows it (visible); the host types
// the text (Host.Type), which finishes it: done, and no longer active.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard kbOpen;
		bool bActive = true;

		public string text;
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public bool active
		{
			get { return bActive; }
			set
			{
				bActive = value;
				if (!value && kbOpen == this)
					kbOpen = null;
			}
		}
		public static bool visible { get { return kbOpen != null; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true,
			bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			if (kbOpen != null)
				kbOpen.bActive = false;
			kbOpen = new TouchScreenKeyboard { text = text ?? string.Empty };
			return kbOpen;
		}

		internal static bool Finish(string text)
		{
			if (kbOpen == null)
				return false;
			kbOpen.text = text;
			kbOpen.done = true;
			kbOpen.active = false;
			return true;
		}
		internal static void Reset() { kbOpen = null; }
	}
}
