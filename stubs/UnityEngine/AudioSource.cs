// Stand-in for the Unity engine's AudioSource: plays silently, but reports isPlaying until its
// clip's length (game time) has passed. With playOnAwake it starts in its first frame.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float minDistance = 1;
		public bool playOnAwake = true;
		float tStart = -1, tOneShotEnd;

		public bool isPlaying
		{
			get
			{
				if (tStart >= 0 && (!clip || Time.time - tStart >= clip.length))
					tStart = -1;
				return tStart >= 0 || Time.time < tOneShotEnd;
			}
		}
		// Seconds into the clip.
		public float time { get { return isPlaying && tStart >= 0 ? Time.time - tStart : 0; } }

		public void Play()
		{
			if (clip)
				tStart = Time.time;
		}
		public void PlayOneShot(AudioClip clip)
		{
			if (clip)
				tOneShotEnd = Math.Max(tOneShotEnd, Time.time + clip.length);
		}

		internal override void OnFirstFrame()
		{
			if (playOnAwake && enabled && !isPlaying)
				Play();
		}
	}
}
