// Stand-in for the Unity engine's Object: the base of everything the engine owns. A destroyed
// object compares equal to null and tests false, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string strName = string.Empty;
		internal bool bDestroyed;

		public virtual string name { get { return strName; } set { strName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool bA = a, bB = b;
			if (!bA || !bB)
				return !bA && !bB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && bDestroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A prefab (or a component of one) is rebuilt by its registered builder; see Host.AddPrefab.
		public static Object Instantiate(Object original) { return Host.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// Destroyed at the end of the frame, or t seconds of game time later.
		public static void Destroy(Object obj, float t = 0) { Host.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go)
				go.transform.root.gameObject.bKeep = true;
		}

		// Objects of active game objects only.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						list.Add(c);
			}
			return list.ToArray();
		}
	}
}
