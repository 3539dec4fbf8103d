// Stand-in for the Play Games plugin's participant: a player in a real-time room.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public string ParticipantId { get; private set; }

		internal Participant(string participantId)
		{
			ParticipantId = participantId;
		}
	}
}
