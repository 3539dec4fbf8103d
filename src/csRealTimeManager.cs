using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

// google play realtime room of an invitation: the two players trade RID and server index in the room,
// then meet on that game server by MatchedRID (csGame's MULTIPLAYER_HANDSHAKE job).
// room events come on the plugin's thread.
public class csRealTimeManager : RealTimeMultiplayerListener
{
	public static csRealTimeManager	Instance = null;

	public int		ridMatchOpponent = 0;	// opponent's RID, set once the room traded it
	public int		indexMatchServer = 0;	// server both players meet on: the inviter's
	public bool		bInvitation = false;	// I accepted the opponent's invitation

	private csRealTimeManager( bool bInvited )
	{
		bInvitation = bInvited;
	}
	private static csRealTimeManager Begin( bool bInvited )
	{
		if (Instance != null)
			Instance.CleanUp();
		csRealTimeManager mgr = new csRealTimeManager(bInvited);
		Instance = mgr;
		csGame.theGame.RunOnUIThread(() =>
		{
			if (Instance == mgr)
				csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_WAIT4RESPONSE);
		});
		return mgr;
	}
	public static void CreateWithInvitationScreen()
	{
		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 1, 0, Begin(false));
	}
	public static void AcceptFromInbox()
	{
		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(Begin(true));
	}
	public static void AcceptInvitation( string strInvitationID )
	{
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation(strInvitationID, Begin(true));
	}

	// my RID and my server index to the other side (idParticipant null: everyone in the room)
	public void SendGameData( string idParticipant )
	{
		byte[] data = new byte[8];
		System.BitConverter.GetBytes(csGame.my.RID).CopyTo(data, 0);
		System.BitConverter.GetBytes(csGame.nServerID).CopyTo(data, 4);
		if (idParticipant == null)
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);
		else
			PlayGamesPlatform.Instance.RealTime.SendMessage(true, idParticipant, data);
	}
	public void CleanUp()
	{
		Instance = null;
		ridMatchOpponent = 0;
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
	}
	private void Cancel( csText.Type msg )
	{
		CleanUp();
		csGame.MainJob.Clear();
		csGame.MainJob.Enqueue(csGame.JOB.CLEAR);
		Notify(msg, csGame.theGame.sndDeclined);
	}
	private void Notify( csText.Type msg, AudioClip clip )
	{
		csGame.theGame.RunOnUIThread(() => csGame.ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(msg), clip)));
	}

	// RealTimeMultiplayerListener
	public void OnRoomConnected( bool success )
	{
		if (Instance != this)
			return;
		if (success)
		{
			csGame.MainJob.Clear();
			csGame.MainJob.Enqueue(csGame.JOB.MULTIPLAYER_HANDSHAKE);
			Notify(csText.Type.GP_MATCH_ACCEPTED, csGame.theGame.sndAccepted);
		}
		else
			Cancel(csText.Type.GP_MATCH_DECLINED);
	}
	public void OnLeftRoom()
	{
		if (Instance == this)
			Cancel(csText.Type.GP_MATCH_CANCELED);
	}
	public void OnParticipantLeft( Participant participant )
	{
		// once RIDs are traded, the game server takes care of the opponent
		if (Instance == this && ridMatchOpponent == 0)
			Cancel(csText.Type.GP_MATCH_CANCELED);
	}
	public void OnRealTimeMessageReceived( bool isReliable, string senderId, byte[] data )
	{
		if (Instance != this)
			return;
		indexMatchServer = bInvitation ? System.BitConverter.ToInt32(data, 4) : csGame.nServerID;
		ridMatchOpponent = System.BitConverter.ToInt32(data, 0);
	}
}
