// Stand-in for the Play Games plugin's invitation to a real-time room.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
		public string InvitationId { get; private set; }

		internal Invitation(string invitationId)
		{
			InvitationId = invitationId;
		}
	}
}
