// Stand-in for the Unity engine's Animation: named states over the clips the host added
// (AddClip). A playing state advances its time by speed each frame and stops, rewound, at the
// end of its clip (at the start when played backwards); queued states follow.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();

		public AnimationClip clip;		// the default clip
		public bool playAutomatically = true;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (this[clip.name] == null)
				AddClip(clip, clip.name);
			return Play(clip.name);
		}
		// Plays from the state's current time; every other state stops (there is one layer).
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState st = this[animation];
			if (st == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
				if (s != st)
					Halt(s);
			st.enabled = true;
			return true;
		}
		// Starts when every other state has stopped (or at once with PlayNow).
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState st = this[animation];
			if (st != null && (queue == QueueMode.PlayNow || !isPlaying))
				Play(animation);
			else if (st != null)
				queued.Add(st);
			return st;
		}
		static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		internal override void OnFirstFrame()
		{
			if (playAutomatically && enabled)
				Play();
		}
		internal override void OnFrame(float dt)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled)
					continue;
				s.time += dt * s.speed;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0)
					Halt(s);
			}
			if (queued.Count > 0 && !isPlaying)
			{
				queued[0].enabled = true;
				queued.RemoveAt(0);
			}
		}
	}
}
