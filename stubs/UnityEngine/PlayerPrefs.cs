// Stand-in for the Unity engine's PlayerPrefs: ints and strings kept in a text file
// named by the GAME_PREFS_FILE environment variable (default PlayerPrefs.txt in the current
// directory), one "type<TAB>key<TAB>value" line each (type i or s; \t \n \r \\ escaped).
// The file is read on first use and written by Save (and by Application.Quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		internal static string FilePath
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
				return Path.GetFullPath(string.IsNullOrEmpty(s) ? "PlayerPrefs.txt" : s);
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3)
							continue;
						string key = Unescape(f[1]);
						if (f[0] == "i")
							values[key] = int.Parse(f[2], CultureInfo.InvariantCulture);
						else
							values[key] = Unescape(f[2]);
					}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static int GetInt(string key, int defaultValue = 0) { object o; return Values.TryGetValue(key, out o) && o is int ? (int)o : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object o; return Values.TryGetValue(key, out o) && o is string ? (string)o : defaultValue; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : "s";
				string value = kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(value).Append('\n');
			}
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		// Forgets what was read; the file is read again on next use.
		internal static void Reset() { values = null; }
	}
}
