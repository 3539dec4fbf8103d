// Stand-in for what Unity's player does around the scripts: the level list, prefab registry,
// frame loop, object lifecycle and injected input. The host program (example/) and the tests
// drive the game through this class.
//
// A frame: Start for new scripts, FixedUpdate, Update, coroutines, animations and
// particles, LateUpdate, OnGUI, then the destroys that are due, then a pending level load
// (all objects not kept by DontDestroyOnLoad are destroyed, the level is built, its scripts get
// Awake and OnEnable, then every script gets OnLevelWasLoaded(level)).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Where Debug.Log and the platform stand-ins print.
		public static Action<string> Log = Console.WriteLine;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<GameObject, Func<GameObject>> prefabs = new Dictionary<GameObject, Func<GameObject>>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static int nBuildDepth;
		internal static bool bTemplateMode;
		internal static int nPendingLevel = -1;

		// Unity's build list: the index is the order of adding; build() creates the level's objects.
		public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		// A template built once now (inactive in the scene, never updated); Instantiate calls build()
		// again for each copy and Resources.Load(path) returns the template (path may be null).
		public static GameObject AddPrefab(string path, Func<GameObject> build)
		{
			bool bWas = bTemplateMode;
			bTemplateMode = true;
			GameObject go;
			try
			{
				go = build();
			}
			finally
			{
				bTemplateMode = bWas;
			}
			prefabs[go] = build;
			if (path != null)
				resources[path] = go;
			return go;
		}

		// Resources.Load(path) returns o (a clip, say).
		public static void AddResource(string path, Object o) { resources[path] = o; }

		// Loads that level at once.
		public static void Start(int level) { LoadLevel(level); }

		public static void Frame(float dt)
		{
			if (!Application.isPlaying)
				return;
			Time.Advance(dt);
			Input.NextFrame();
			foreach (Component c in Components())
			{
				if (c.bStarted || !c || !c.go.activeInHierarchy)
					continue;
				if (c is MonoBehaviour)
					Live((MonoBehaviour)c);
				else
				{
					c.bStarted = true;
					c.OnFirstFrame();
				}
			}
			Pass("FixedUpdate");
			Pass("Update");
			Coroutine.RunAll();
			foreach (Component c in Components())
				if (c && c.go.activeInHierarchy)
					c.OnFrame(Time.deltaTime);
			Pass("LateUpdate");
			Pass("OnGUI");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value > Time.time)
					continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (nPendingLevel >= 0)
				LoadLevel(nPendingLevel);
		}

		// Delivered in the next frame (Input.touches, and mouse button 0 for finger 0); a second
		// event of the same finger goes to the frame after. A held finger reports Stationary.
		public static void Touch(Vector2 screen, TouchPhase phase, int fingerId = 0) { Input.Queue(screen, phase, fingerId); }
		public static void Tap(Vector2 screen)
		{
			Touch(screen, TouchPhase.Began);
			Touch(screen, TouchPhase.Ended);
		}

		// Finishes the open TouchScreenKeyboard with this text.
		public static void Type(string text)
		{
			if (!TouchScreenKeyboard.Finish(text))
				Debug.LogWarning("No keyboard is open");
		}

		// Calls that method (OnApplicationQuit, OnApplicationFocus(bool), OnApplicationPause(bool)...)
		// on every script of the active objects.
		public static void Broadcast(string message, object arg = null)
		{
			foreach (Component c in Components())
				if (c is MonoBehaviour && ((MonoBehaviour)c).bAwoken && c && c.go.activeInHierarchy)
					Call((MonoBehaviour)c, message, arg != null, arg, true);
		}

		// Forgets every object, level, prefab, coroutine, input, time and engine setting (not Log).
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.bDestroyed = true;
				foreach (Component c in go.components)
					c.bDestroyed = true;
			}
			objects.Clear();
			levels.Clear();
			resources.Clear();
			foreach (GameObject go in prefabs.Keys)
				go.bDestroyed = true;	// so that a static that cached a template loads the new one
			prefabs.Clear();
			destroys.Clear();
			pendingAwake.Clear();
			nBuildDepth = 0;
			bTemplateMode = false;
			nPendingLevel = -1;
			Coroutine.running.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			PlayerPrefs.Reset();
			TouchScreenKeyboard.Reset();
			Microphone.Reset();
			AndroidJavaObject.Reset();
			GUI.Reset();
			AudioListener.volume = 1;
			QualitySettings.vSyncCount = 1;
		}

		// The live objects.
		public static IEnumerable<GameObject> Objects { get { return objects.Where(go => go).ToArray(); } }

		internal static void Write(string s)
		{
			Action<string> log = Log;
			if (log != null)
				log(s);
		}

		// ---- objects

		internal static Object Clone(Object original, bool bPlace, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject org = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			Func<GameObject> build;
			if (org == null || !prefabs.TryGetValue(org.goPrefab ?? org, out build))
				throw new ArgumentException("Instantiate: " + original + " is not a prefab registered by Host.AddPrefab");
			GameObject go;
			nBuildDepth++;
			try
			{
				go = build();
				go.goPrefab = org.goPrefab ?? org;
				go.name = org.name + "(Clone)";
				if (bPlace)
				{
					go.transform.position = position;
					go.transform.rotation = rotation;
				}
			}
			finally
			{
				EndBuild();
			}
			return original is Component ? (Object)go.GetComponent(original.GetType()) : go;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj)
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray())
					DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray())
					Retire(c);
				go.transform.Unlink();
				objects.Remove(go);
				foreach (Component c in go.components)
					c.bDestroyed = true;
			}
			else if (comp is Transform)
			{
				Debug.LogError("Can't destroy the Transform component of " + comp.name);
				return;
			}
			else if (comp != null)
			{
				Retire(comp);
				comp.go.components.Remove(comp);
			}
			o.bDestroyed = true;
		}

		// OnDisable and OnDestroy of a script that has woken, and the end of its coroutines.
		static void Retire(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.bAwoken)
				return;
			if (mb.enabled && mb.go.activeInHierarchy)
				Call(mb, "OnDisable", false, null, false);
			Call(mb, "OnDestroy", false, null, false);
			mb.StopAllCoroutines();
		}

		// ---- levels

		internal static void RequestLevel(int index)
		{
			if (index < 0 || index >= levels.Count)
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				nPendingLevel = index;
		}

		static void LoadLevel(int level)
		{
			nPendingLevel = -1;
			if (level < 0 || level >= levels.Count)
				throw new ArgumentOutOfRangeException("level", "No level " + level + " was added");
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.bKeep)
					DestroyNow(go);
			Application.loadedLevel = level;
			Application.loadedLevelName = levels[level].Key;
			nBuildDepth++;
			try
			{
				levels[level].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				EndBuild();
			}
			Broadcast("OnLevelWasLoaded", level);
		}

		// ---- lifecycle

		// Scripts added while a level or prefab copy is being built wake when the build is done, so
		// that the builder has set their fields; others wake at once.
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.go.bTemplate)
				return;
			if (nBuildDepth > 0)
				pendingAwake.Add(mb);
			else if (c.go.activeInHierarchy)
				Wake(mb);
		}

		static void EndBuild()
		{
			if (--nBuildDepth > 0)
				return;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list)
				if (mb && mb.go.activeInHierarchy)
					Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.bAwoken)
				return;
			mb.bAwoken = true;
			Call(mb, "Awake", false, null, true);
			if (mb && mb.enabled && mb.go.activeInHierarchy)
				Call(mb, "OnEnable", false, null, true);
		}

		// go has become active (bOn) or inactive in the hierarchy.
		internal static void Activation(GameObject go, bool bOn)
		{
			if (go.bTemplate)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb)
					continue;
				if (bOn && !mb.bAwoken)
				{
					if (nBuildDepth > 0)
						pendingAwake.Add(mb);
					else
						Wake(mb);
				}
				else if (mb.bAwoken && mb.enabled)
					Call(mb, bOn ? "OnEnable" : "OnDisable", false, null, true);
				if (!bOn)
					mb.StopAllCoroutines();
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.bActive)
					Activation(t.gameObject, bOn);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.bAwoken && mb && mb.go.activeInHierarchy)
				Call(mb, mb.enabled ? "OnEnable" : "OnDisable", false, null, true);
		}

		static List<Component> Components()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in objects)
				list.AddRange(go.components);
			return list;
		}

		// A script that can run now, started first if it has not been.
		static bool Live(MonoBehaviour mb)
		{
			if (!mb || !mb.bAwoken || !mb.enabled || !mb.go.activeInHierarchy)
				return false;
			if (!mb.bStarted)
			{
				mb.bStarted = true;
				Call(mb, "Start", false, null, true);
			}
			return mb && mb.enabled && mb.go.activeInHierarchy;
		}

		static void Pass(string message)
		{
			foreach (Component c in Components())
				if (c is MonoBehaviour && Live((MonoBehaviour)c))
					Call((MonoBehaviour)c, message, false, null, true);
		}

		// ---- messages, found by name as Unity does: any access, declared in the class or a base

		internal static readonly object missing = new object();
		static Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			lock (methods)
			{
				MethodInfo[] found;
				if (!methods.TryGetValue(key, out found))
				{
					List<MethodInfo> list = new List<MethodInfo>();
					for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.Where(m => m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length <= 1));
					methods[key] = found = list.ToArray();
				}
				return found;
			}
		}

		// Calls the most derived method of that name that takes no argument or takes arg; returns
		// its result, or `missing` when there is none. An IEnumerator result runs as a coroutine
		// when bCoroutine. Exceptions are logged, as Unity does.
		internal static object Call(MonoBehaviour mb, string name, bool bArg, object arg, bool bCoroutine)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					if (!bArg || (arg == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(arg)))
						continue;
					args = new object[] { arg };
				}
				object result = null;
				try
				{
					result = m.Invoke(mb, args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				if (bCoroutine && result is IEnumerator)
					Coroutine.Start(mb, (IEnumerator)result, name);
				return result;
			}
			return missing;
		}

		internal static void SendMessage(GameObject go, string name, bool bArg, object arg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy)
				return;
			bool bFound = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c && Call((MonoBehaviour)c, name, bArg, arg, true) != missing)
					bFound = true;
			if (!bFound && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
