// Stand-in for the Unity engine's MonoBehaviour: the base of the game's scripts, with
// coroutines. The engine calls Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable, OnDestroy and OnLevelWasLoaded by name (see Host).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Coroutine.Start(this, Host.Call(this, methodName, value != null, value, false) as IEnumerator, methodName);
		}
		public void StopAllCoroutines() { Coroutine.StopAll(this); }
	}
}
