// Stand-in for the Unity engine's AudioClip: samples in memory; nothing is heard.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float[] data = new float[0];

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return Create(name, lengthSamples, channels, frequency, false, stream); }

		// Interleaved samples from offsetSamples on; what lies past the end reads as silence.
		public bool GetData(float[] data, int offsetSamples)
		{
			int n = Math.Max(0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
			Array.Clear(data, 0, data.Length);
			Array.Copy(this.data, offsetSamples * channels, data, 0, n);
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			int n = Math.Max(0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
			// Samples that would run past the end of the clip are dropped in this stub, while
			// Unity wraps them round to the start of the clip.
			Array.Copy(data, 0, this.data, offsetSamples * channels, n);
			return true;
		}
	}
}
