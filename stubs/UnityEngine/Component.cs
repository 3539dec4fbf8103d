// Stand-in for the Unity engine's Component: a part of a GameObject, with GetComponent and the
// Unity 4 shortcut properties (renderer, audio, animation...).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool bStarted;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Collider collider { get { return go.collider; } }
		public Light light { get { return go.light; } }
		public Camera camera { get { return go.camera; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		// Engine hooks: the first frame the component is live (play on awake), and every frame.
		internal virtual void OnFirstFrame() { }
		internal virtual void OnFrame(float dt) { }
	}
}
