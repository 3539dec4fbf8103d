// Stand-in for the Unity engine's GameObject: a named node holding components, with active
// flags, tag, layer, lookups by name or path, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool bActive = true, bTemplate, bKeep;
		internal GameObject goPrefab;		// the prefab this object was built from
		Transform tf;

		public GameObject(string name)
		{
			this.name = name;
			bTemplate = Host.bTemplateMode;
			tf = new Transform();
			tf.go = this;
			this.components.Add(tf);
			if (!bTemplate)
				Host.objects.Add(this);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get { return bActive; } }
		public bool activeInHierarchy { get { return bActive && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (bActive == value)
				return;
			bool bWas = activeInHierarchy;
			bActive = value;
			if (bWas != activeInHierarchy)
				Host.Activation(this, !bWas);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// Depth first from this object, skipping inactive objects.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(type, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)(object)c); }
		void Collect(Type type, List<Component> list)
		{
			if (!activeInHierarchy)
				return;
			list.AddRange(components.FindAll(c => type.IsInstanceOfType(c)));
			foreach (Transform t in tf.children)
				t.gameObject.Collect(type, list);
		}

		// Calls the method of that name on every script of this object (inactive objects get nothing).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.SendMessage(this, methodName, value != null, value, options);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// An active object by name, or by a path "a/b" (a leading '/' anchors the path at a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.tf;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--)
					t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null))
					return go;
			}
			return null;
		}
	}
}
