// Stand-in for the Play Games plugin's platform: signs in a local user named by GAME_PLAY_USER,
// keeps the achievements reported in the mailbox folder (GAME_PLAY_MAILBOX) and offers real-time
// rooms through that folder, so that two game processes on this machine can meet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public static bool DebugLogEnabled = false;

		readonly PlayGamesLocalUser	localPlayer;
		readonly MailboxRealTimeClient	rtClient;
		readonly string	strFolder;
		string	strUserName = null;
		string	strUserId = null;
		string	strToken = null;
		Dictionary<string, double>	achievements = new Dictionary<string, double>();

		PlayGamesPlatform(PlayGamesClientConfiguration config)
		{
			strFolder = Environment.GetEnvironmentVariable("GAME_PLAY_MAILBOX");
			if (string.IsNullOrEmpty(strFolder))
				strFolder = Path.Combine(Path.GetTempPath(), "play-mailbox");
			Directory.CreateDirectory(strFolder);
			localPlayer = new PlayGamesLocalUser(this);
			rtClient = new MailboxRealTimeClient(this, strFolder, config.InvitationDelegate);
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			Instance = new PlayGamesPlatform(config);
		}

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null)
				InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			Social.Active = Instance;
			return Instance;
		}

		internal static void Log(string strMsg)
		{
			if (DebugLogEnabled)
				Debug.Log("[Play Games] " + strMsg);
		}

		public ILocalUser localUser
		{
			get { return localPlayer; }
		}

		public IRealTimeMultiplayerClient RealTime
		{
			get { return rtClient; }
		}

		// Signs in the user named by GAME_PLAY_USER; without it, sign-in fails.
		public void Authenticate(Action<bool> callback)
		{
			string strName = Environment.GetEnvironmentVariable("GAME_PLAY_USER");
			if (string.IsNullOrEmpty(strName))
			{
				Log("sign-in failed: no local user");
				callback(false);
				return;
			}
			// a stable id from the name (FNV-1a), usable as a file name
			uint nHash = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(strName))
				nHash = (nHash ^ b) * 16777619;
			strUserName = strName;
			strUserId = "g" + nHash.ToString("x8");
			strToken = Guid.NewGuid().ToString("N");
			achievements.Clear();
			if (File.Exists(AchievementFile()))
			{
				foreach (string strLine in File.ReadAllLines(AchievementFile()))
				{
					string[] cols = strLine.Split('\t');
					achievements[cols[0]] = double.Parse(cols[1], CultureInfo.InvariantCulture);
				}
			}
			Log("signed in " + strUserName + " (" + strUserId + ")");
			rtClient.Start();
			callback(true);
		}

		public bool IsAuthenticated()
		{
			return strUserId != null;
		}

		public void SignOut()
		{
			Log("signed out " + strUserName);
			rtClient.LeaveRoom();
			strUserName = null;
			strUserId = null;
			strToken = null;
		}

		public string GetUserDisplayName()
		{
			return strUserName;
		}

		public string GetUserId()
		{
			return strUserId;
		}

		// a local user has no picture
		public string GetUserImageUrl()
		{
			return IsAuthenticated() ? string.Empty : null;
		}

		/// <summary>
		/// The token is a random value made anew at each sign-in in this stub, while the plugin
		/// hands out an access token issued by Google.
		/// </summary>
		public string GetAccessToken()
		{
			return strToken;
		}

		string AchievementFile()
		{
			return Path.Combine(strFolder, strUserId + ".ach");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!IsAuthenticated())
			{
				callback(false);
				return;
			}
			double fOld;
			if (!achievements.TryGetValue(achievementID, out fOld) || fOld < progress)
			{
				achievements[achievementID] = progress;
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, double> kv in achievements)
					lines.Add(kv.Key + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
				File.WriteAllLines(AchievementFile(), lines);
				Log("achievement " + achievementID + " " + progress + "%");
			}
			callback(true);
		}

		/// <summary>
		/// This stub only writes a text list of the achievements to the log, unlike the plugin,
		/// which opens the Play Games achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			if (!IsAuthenticated())
			{
				Debug.Log("Achievements: not signed in");
				return;
			}
			StringBuilder sb = new StringBuilder("Achievements of " + strUserName + ": " + achievements.Count);
			foreach (KeyValuePair<string, double> kv in achievements)
				sb.Append("\n  " + kv.Key + (kv.Value >= 100 ? " unlocked" : " " + kv.Value + "%"));
			Debug.Log(sb.ToString());
		}
	}
}
