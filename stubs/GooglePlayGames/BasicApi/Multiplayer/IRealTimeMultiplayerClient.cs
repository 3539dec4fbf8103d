// Stand-in for the Play Games plugin's real-time multiplayer client.
using System;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface IRealTimeMultiplayerClient
	{
		void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void GetAllInvitations(Action<Invitation[]> callback);
		void AcceptFromInbox(RealTimeMultiplayerListener listener);
		void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener);
		void DeclineInvitation(string invitationId);
		void SendMessageToAll(bool reliable, byte[] data);
		void SendMessage(bool reliable, string participantId, byte[] data);
		void LeaveRoom();
		bool IsRoomConnected();
	}
}
