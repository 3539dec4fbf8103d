// Stand-in for the Unity engine's Microphone. The devices come from the GAME_MIC environment
// variable: device entries separated by ';', each "Name" or "Name=Hz"; a device records a sine
// tone of that pitch (440 Hz when none is given) at half volume. No devices by default.
// Example: GAME_MIC="Built-in Mic=440;USB Mic=220".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Microphone
	{
		class Recording
		{
			public AudioClip clip;
			public float tStart;
			public bool bLoop;
		}
		static Dictionary<string, Recording> recordings = new Dictionary<string, Recording>();

		static List<KeyValuePair<string, float>> Devices()
		{
			List<KeyValuePair<string, float>> list = new List<KeyValuePair<string, float>>();
			string s = Environment.GetEnvironmentVariable("GAME_MIC") ?? string.Empty;
			foreach (string item in s.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				string[] kv = item.Split('=', 2);
				float hz;
				if (kv.Length < 2 || !float.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out hz))
					hz = 440;
				list.Add(new KeyValuePair<string, float>(kv[0].Trim(), hz));
			}
			return list;
		}
		// null or "" is the first device.
		static string Resolve(string deviceName)
		{
			List<KeyValuePair<string, float>> all = Devices();
			if (string.IsNullOrEmpty(deviceName))
				return all.Count > 0 ? all[0].Key : null;
			return all.Exists(d => d.Key == deviceName) ? deviceName : null;
		}

		public static string[] devices { get { return Devices().ConvertAll(d => d.Key).ToArray(); } }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			string name = Resolve(deviceName);
			if (name == null)
			{
				Debug.LogError("Microphone: no device '" + deviceName + "'");
				return null;
			}
			float hz = Devices().Find(d => d.Key == name).Value;
			AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
			float[] data = new float[clip.samples];
			for (int i = 0; i < data.Length; i++)
				data[i] = 0.5f * (float)Math.Sin(2 * Math.PI * hz * i / frequency);
			clip.SetData(data, 0);
			recordings[name] = new Recording { clip = clip, tStart = Time.time, bLoop = loop };
			return clip;
		}
		public static void End(string deviceName)
		{
			string name = Resolve(deviceName);
			if (name != null)
				recordings.Remove(name);
		}
		// A recording that does not loop ends when its clip is full.
		public static bool IsRecording(string deviceName)
		{
			Recording r;
			string name = Resolve(deviceName);
			return name != null && recordings.TryGetValue(name, out r) && (r.bLoop || Time.time - r.tStart < r.clip.length);
		}
		// Any frequency (0, 0).
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
		{
			minFreq = 0;
			maxFreq = 0;
		}

		internal static void Reset() { recordings.Clear(); }
	}
}
