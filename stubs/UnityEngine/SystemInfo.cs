// Stand-in for the Unity engine's SystemInfo. The device id is made from the machine name and
// the PlayerPrefs file, so two game processes with their own PlayerPrefs files are two devices.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + PlayerPrefs.FilePath))).ToLowerInvariant(); }
		}
		public static string deviceModel { get { return RuntimeInformation.OSDescription; } }
	}
}
