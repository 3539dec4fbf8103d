// Stand-in for the Play Games real-time multiplayer service: players on this machine meet through
// files in the mailbox folder. An invitation is "<room>.inv" (the inviter's id, open to any
// other player); a message is "<room>.<to>.<ticks>-<seq>.<from>.<kind>" (kind: join, data, leave,
// decline). A background thread lists the invitations and reads (then deletes) the messages for me
// in name order; it makes all the callbacks, as the service's own thread would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	internal class MailboxRealTimeClient : IRealTimeMultiplayerClient
	{
		readonly PlayGamesPlatform	platform;
		readonly string	strFolder;
		readonly InvitationReceivedDelegate	cbInvitation;
		readonly HashSet<string>	seenInvitations = new HashSet<string>();
		readonly object	oLock = new object();
		readonly List<Action>	posted = new List<Action>();
		volatile int	nGeneration = 0;
		long	nSeq = 0;
		string	strRoom = null;
		RealTimeMultiplayerListener	listener = null;
		Participant	opponent = null;
		bool	bConnected = false;

		internal MailboxRealTimeClient(PlayGamesPlatform platform, string strFolder, InvitationReceivedDelegate cbInvitation)
		{
			this.platform = platform;
			this.strFolder = strFolder;
			this.cbInvitation = cbInvitation;
		}

		// polls the folder while the user stays signed in
		internal void Start()
		{
			int nMine = ++nGeneration;
			lock (oLock)
			{
				seenInvitations.Clear();
				posted.Clear();
			}
			Thread th = new Thread(() =>
			{
				while (nGeneration == nMine && platform.IsAuthenticated())
				{
					try
					{
						Poll();
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogError(e.ToString());
					}
					Thread.Sleep(200);
				}
			});
			th.IsBackground = true;
			th.Start();
		}

		void Poll()
		{
			lock (oLock)
			{
				string strMe = platform.GetUserId();
				if (strMe == null)
					return;
				Action[] calls = posted.ToArray();
				posted.Clear();
				foreach (Action call in calls)
					call();
				if (cbInvitation != null)
				{
					foreach (Invitation inv in ListInvitations(strMe))
					{
						if (seenInvitations.Add(inv.InvitationId))
							cbInvitation(inv, false);
					}
				}
				string strPolled = strRoom;
				if (strPolled == null)
					return;
				string[] files = Directory.GetFiles(strFolder, strPolled + "." + strMe + ".*");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string strFile in files)
				{
					byte[] data = File.ReadAllBytes(strFile);
					File.Delete(strFile);
					string[] parts = Path.GetFileName(strFile).Split('.');
					Receive(parts[3], parts[4], data);
					if (strRoom != strPolled)
						break;
				}
			}
		}

		void Receive(string strFrom, string strKind, byte[] data)
		{
			PlayGamesPlatform.Log("room " + strRoom + ": " + strKind + " from " + strFrom);
			switch (strKind)
			{
			case "join":
				opponent = new Participant(strFrom);
				bConnected = true;
				listener.OnRoomConnected(true);
				break;
			case "data":
				listener.OnRealTimeMessageReceived(true, strFrom, data);
				break;
			case "leave":
				bConnected = false;
				listener.OnParticipantLeft(opponent);
				break;
			case "decline":
				RealTimeMultiplayerListener l = listener;
				strRoom = null;
				listener = null;
				l.OnRoomConnected(false);
				break;
			}
		}

		// a callback for the polling thread
		void Post(Action call)
		{
			posted.Add(call);
		}

		// a file appears whole: written aside, then moved in
		void WriteFile(string strName, byte[] data)
		{
			string strTemp = Path.Combine(strFolder, Guid.NewGuid().ToString("N") + ".tmp");
			File.WriteAllBytes(strTemp, data);
			File.Move(strTemp, Path.Combine(strFolder, strName));
		}

		void Send(string strRoomID, string strTo, string strKind, byte[] data)
		{
			WriteFile(strRoomID + "." + strTo + "." + DateTime.UtcNow.Ticks.ToString("D19") + "-" + (++nSeq).ToString("D9")
				+ "." + platform.GetUserId() + "." + strKind, data);
		}

		List<Invitation> ListInvitations(string strMe)
		{
			List<Invitation> list = new List<Invitation>();
			string[] files = Directory.GetFiles(strFolder, "*.inv");
			Array.Sort(files, (a, b) => File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b)));
			foreach (string strFile in files)
			{
				string[] lines;
				try
				{
					lines = File.ReadAllLines(strFile);
				}
				catch (IOException)
				{
					continue;	// taken meanwhile
				}
				if (lines[0] != strMe)
					list.Add(new Invitation(Path.GetFileNameWithoutExtension(strFile)));
			}
			return list;
		}

		// takes an invitation out of the folder; null when it is gone
		string[] TakeInvitation(string invitationId)
		{
			string strTaken = Path.Combine(strFolder, Guid.NewGuid().ToString("N") + ".tmp");
			try
			{
				File.Move(Path.Combine(strFolder, invitationId + ".inv"), strTaken);
			}
			catch (IOException)
			{
				return null;
			}
			string[] lines = File.ReadAllLines(strTaken);
			File.Delete(strTaken);
			return lines;
		}

		/// <summary>
		/// minOpponents, maxOpponents and variant are ignored and no screen is shown. The call only
		/// posts a file invitation open to any other player. Play Games instead shows its
		/// invitation screen, where the user picks opponents within those bounds.
		/// </summary>
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			lock (oLock)
			{
				if (!platform.IsAuthenticated())
				{
					Post(() => listener.OnRoomConnected(false));
					return;
				}
				strRoom = Guid.NewGuid().ToString("N");
				this.listener = listener;
				opponent = null;
				bConnected = false;
				WriteFile(strRoom + ".inv", Encoding.UTF8.GetBytes(platform.GetUserId()));
				PlayGamesPlatform.Log("invitation " + strRoom + " sent");
			}
		}

		public void GetAllInvitations(Action<Invitation[]> callback)
		{
			lock (oLock)
			{
				Invitation[] invitations = platform.IsAuthenticated() ? ListInvitations(platform.GetUserId()).ToArray() : new Invitation[0];
				Post(() => callback(invitations));
			}
		}

		// the inbox screen: accepts the oldest invitation
		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			lock (oLock)
			{
				List<Invitation> list = ListInvitations(platform.GetUserId());
				if (list.Count == 0)
					Post(() => listener.OnRoomConnected(false));
				else
					AcceptInvitation(list[0].InvitationId, listener);
			}
		}

		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
		{
			lock (oLock)
			{
				string[] lines = platform.IsAuthenticated() ? TakeInvitation(invitationId) : null;
				if (lines == null)
				{
					Post(() => listener.OnRoomConnected(false));
					return;
				}
				strRoom = invitationId;
				this.listener = listener;
				opponent = new Participant(lines[0]);
				Send(strRoom, opponent.ParticipantId, "join", new byte[0]);
				bConnected = true;
				PlayGamesPlatform.Log("invitation " + strRoom + " accepted");
				Post(() => listener.OnRoomConnected(true));
			}
		}

		public void DeclineInvitation(string invitationId)
		{
			lock (oLock)
			{
				string[] lines = TakeInvitation(invitationId);
				if (lines != null)
					Send(invitationId, lines[0], "decline", new byte[0]);
			}
		}

		/// <summary>
		/// reliable is ignored here and in SendMessage. Every message travels as a file read in
		/// name order, and Receive always reports it as reliable. In Play Games, unreliable
		/// messages may be lost or arrive out of order.
		/// </summary>
		public void SendMessageToAll(bool reliable, byte[] data)
		{
			lock (oLock)
			{
				if (bConnected)
					Send(strRoom, opponent.ParticipantId, "data", data);
			}
		}

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			lock (oLock)
			{
				if (bConnected)
					Send(strRoom, participantId, "data", data);
			}
		}

		public void LeaveRoom()
		{
			lock (oLock)
			{
				if (strRoom == null)
					return;
				if (bConnected)
					Send(strRoom, opponent.ParticipantId, "leave", new byte[0]);
				// withdraws my invitation if nobody took it, and drops what is left for me
				File.Delete(Path.Combine(strFolder, strRoom + ".inv"));
				foreach (string strFile in Directory.GetFiles(strFolder, strRoom + "." + platform.GetUserId() + ".*"))
					File.Delete(strFile);
				RealTimeMultiplayerListener l = listener;
				strRoom = null;
				listener = null;
				opponent = null;
				bConnected = false;
				Post(() => l.OnLeftRoom());
			}
		}

		public bool IsRoomConnected()
		{
			return bConnected;
		}
	}
}
