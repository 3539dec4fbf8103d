// Stand-in for the Play Games plugin's listener of a real-time room's events.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		// true when the room is connected, false when setting it up failed (declined, gone)
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}
}
