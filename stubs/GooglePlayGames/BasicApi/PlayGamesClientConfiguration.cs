// Stand-in for the Play Games plugin's client configuration: what the game sets up before activating it.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public InvitationReceivedDelegate InvitationDelegate { get; private set; }

		public class Builder
		{
			InvitationReceivedDelegate	cbInvitation = null;

			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
			{
				cbInvitation = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
				config.InvitationDelegate = cbInvitation;
				return config;
			}
		}
	}
}
