// Stand-in for the Unity engine's Coroutine: a running IEnumerator of a script. It runs to its
// first yield at once and then resumes after Update: null (or any other value) next frame,
// WaitForSeconds after that much game time, WWW when done, a Coroutine when that one ends,
// and a yielded IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool bDone;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float tResume;
		int nFrame;

		internal static List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string strMethod)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + strMethod + "' couldn't be started!");
				return null;
			}
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			running.Add(co);
			co.Step();
			return co;
		}

		internal static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine co in running)
				if (ReferenceEquals(co.owner, mb))
					co.bDone = true;
		}

		// Resumes every coroutine whose wait is over.
		internal static void RunAll()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.bDone)
					continue;
				if (!co.owner)
					co.bDone = true;
				else if (co.Ready())
					co.Step();
			}
			running.RemoveAll(co => co.bDone);
		}

		bool Ready()
		{
			if (nFrame == Time.frameCount)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= tResume;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).bDone;
			return true;
		}

		void Step()
		{
			while (!bDone)
			{
				if (stack.Count == 0)
				{
					bDone = true;
					return;
				}
				IEnumerator e = stack.Peek();
				bool bMore;
				try
				{
					bMore = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					bDone = true;
					return;
				}
				if (!bMore)
				{
					stack.Pop();
					continue;
				}
				wait = e.Current;
				if (wait is IEnumerator)
				{
					stack.Push((IEnumerator)wait);
					continue;
				}
				if (wait is WaitForSeconds)
					tResume = Time.time + ((WaitForSeconds)wait).fSeconds;
				nFrame = Time.frameCount;
				return;
			}
		}
	}
}
