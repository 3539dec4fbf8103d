// Stand-in for the Play Games plugin's local user: Social.localUser while the plugin is active.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform	platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(callback);
		}

		public bool authenticated
		{
			get { return platform.IsAuthenticated(); }
		}

		public string userName
		{
			get { return platform.GetUserDisplayName(); }
		}

		public string id
		{
			get { return platform.GetUserId(); }
		}
	}
}
