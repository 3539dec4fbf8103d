// Stand-in for the Unity engine's ParticleSystem: counts particles without drawing them. While
// playing it emits emissionRate particles a second, each living startLifetime seconds; one that
// does not loop stops emitting after its duration. With playOnAwake it starts in its first frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float startLifetime = 5, emissionRate = 10, duration = 5;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		List<float> deaths = new List<float>();
		float tPlay = -1, fEmit;

		public int particleCount { get { return deaths.Count; } }
		public void Clear() { deaths.Clear(); }

		internal override void OnFirstFrame()
		{
			if (playOnAwake)
				tPlay = 0;
		}
		internal override void OnFrame(float dt)
		{
			deaths.RemoveAll(t => t <= Time.time);
			if (tPlay < 0)
				return;
			tPlay += dt;
			for (fEmit += emissionRate * dt; fEmit >= 1; fEmit--)
				deaths.Add(Time.time + startLifetime);
			if (!loop && tPlay >= duration)
				tPlay = -1;
		}
	}
}
