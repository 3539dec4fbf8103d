// Stand-in for the Unity engine's Input: the touches the host injects (Host.Touch), one event
// per finger per frame; a finger held down reports Stationary. A finger 0 that begins a touch
// is also mouse button 0 going down ("Fire1"), as Unity does on a touch screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static List<List<Touch>> pending = new List<List<Touch>>();
		static Dictionary<int, Touch> held = new Dictionary<int, Touch>();
		static Touch[] current = new Touch[0];

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && System.Array.Exists(current, t => t.fingerId == 0 && t.phase == TouchPhase.Began); }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }

		internal static void Queue(Vector2 position, TouchPhase phase, int fingerId)
		{
			if (pending.Count == 0 || pending[pending.Count - 1].Exists(t => t.fingerId == fingerId))
				pending.Add(new List<Touch>());
			pending[pending.Count - 1].Add(new Touch { fingerId = fingerId, position = position, phase = phase });
		}

		internal static void NextFrame()
		{
			List<Touch> list = new List<Touch>();
			if (pending.Count > 0)
			{
				list = pending[0];
				pending.RemoveAt(0);
			}
			for (int i = 0; i < list.Count; i++)
			{
				Touch t = list[i], last;
				if (held.TryGetValue(t.fingerId, out last))
					t.deltaPosition = t.position - last.position;
				list[i] = t;
			}
			foreach (Touch h in held.Values)
				if (!list.Exists(t => t.fingerId == h.fingerId))
					list.Add(new Touch { fingerId = h.fingerId, position = h.position, phase = TouchPhase.Stationary });
			held.Clear();
			foreach (Touch t in list)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
					held[t.fingerId] = t;
			current = list.ToArray();
		}

		internal static void Reset()
		{
			pending.Clear();
			held.Clear();
			current = new Touch[0];
		}
	}
}
