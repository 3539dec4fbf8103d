/*
 * Talks to the game server over one TCP socket per Connect. Run connects on a background thread
 * and starts a 2-second ping timer. It then reads length-prefixed packets in a loop and hands each
 * to Receive, which calls the matching callback on that thread. Sends build a packet in memory and
 * write it under a lock on the shared writer. Requests that expect an answer take a sequence
 * number whose callback waits in waits until Answered removes it. Run compares its own socket with
 * the client field so that a link replaced by a later Connect or Close stays silent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/*
 Client of the game server over TCP.
 Every packet: int32 length (of what follows), byte kind, body; numbers little-endian, strings as
 BinaryWriter writes them (a 7-bit length, then UTF-8).
	kind		client -> server						server -> client
	1 Ping		int64 ticks								the same ticks back
	2 Locale	string culture							-
	3 Room		int seq, int room (EnterRoom)			int seq, int room entered
	4 URL		int seq, string page					int seq, string answer (seq 0: sent by the server itself)
	5 Match		short MinRP MaxRP MinLC MaxLC, int*3	bool found, then two players (Cho, Han)
	6 Talk		int to (0: my opponent), int from,		int from, byte ContentsType, int n, n bytes
				byte ContentsType, bool toSenderToo,
				int n, n bytes
	7 Notify	-										typeNotify bytes (system notice)
	8 Dropped	-										int RID of the opponent who left
 Callbacks are called on the reader thread.
*/
public class csNetwork
{
	/// <summary>
	/// This goes out as one byte in Talk packets; Talk with a notify type always sends Binary.
	/// </summary>
	public enum ContentsType : byte
	{
		Text,
		Audio,
		Binary,
	}
	/// <summary>
	/// The byte value is the kind byte after each packet's length, starting at 1 for Ping. Receive
	/// ignores a kind it has no case for.
	/// </summary>
	private enum PK : byte
	{
		Ping = 1,
		Locale,
		Room,
		URL,
		Match,
		Talk,
		Notify,
		Dropped,
	}

	// a notice: a game message between players, or a system notice from the server (type 1: server down in nParam1 seconds)
	public class typeNotify
	{
		public int		nNotifyType;
		public int		nParam1;
		public int		nParam2;
		public int		nParam3;
		public byte[]	data;

		public typeNotify()
		{
		}
		/// <summary>
		/// The layout is one type byte, three int32 parameters, an int32 count and that many bytes.
		/// A count of -1 gives null data, so null survives the round trip while an empty array
		/// comes back empty. With null data a notice is 17 bytes.
		/// </summary>
		public typeNotify( byte[] src )
		{
			BinaryReader r = new BinaryReader(new MemoryStream(src));
			nNotifyType = r.ReadByte();
			nParam1 = r.ReadInt32();
			nParam2 = r.ReadInt32();
			nParam3 = r.ReadInt32();
			int n = r.ReadInt32();
			data = n < 0 ? null : r.ReadBytes(n);
		}
		public byte[] ToBytes()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			// The type goes out as one byte, so only values 0 to 255 come back unchanged.
			w.Write((byte)nNotifyType);
			w.Write(nParam1);
			w.Write(nParam2);
			w.Write(nParam3);
			w.Write(data == null ? -1 : data.Length);
			if (data != null)
				w.Write(data);
			return ms.ToArray();
		}
	}
	// what a match must fit: ranges of rating and league class, and the invited opponent (-RID) if any
	public class typeFindMatch
	{
		public short	MinRP;
		public short	MaxRP;
		public short	MinLC;
		public short	MaxLC;
		/// <summary>
		/// FindMatch writes exactly three entries, so this array needs at least three.
		/// </summary>
		public int[]	MatchedRID = new int[3];
	}

	public delegate void OnConnect( bool bConnected, csNetwork link );	// link: null when it could not connect
	public delegate void OnNotify( typeNotify msg );
	public delegate void OnMessage( string strMessage );
	public delegate void OnTalk( int idFrom, ContentsType type, byte[] data );
	public delegate void OnDisconnect( int RID );
	public delegate void OnRoom( int nRoomID );
	public delegate void OnURL( csTextFile src );
	public delegate void OnMatch( player p1, player p2 );

	public static int		nInstance = 0;		// links of the game's last connect that are trying or connected
	public int				nServerKey = 0;
	public int				nRoomID = 0;
	/// <summary>
	/// Receive computes this from the ticks the server echoes back: at 10,000,000 ticks a second,
	/// 500,000 ticks apart is 0.05 s.
	/// </summary>
	public float			tmPingDelay = 0;	// seconds of the last ping's round trip

	public OnConnect		cbConnected;
	public OnNotify			cbSystemNotify;
	public OnMessage		cbNotification;
	public OnTalk			cbTalk;
	public OnDisconnect		cbDisconnect;
	private OnMatch			cbMatch;
	private OnURL			cbURL;			// takes the answers the server sends on its own

	/// <summary>
	/// Run compares its own socket with this field to tell whether a later Connect or Close has
	/// replaced it.
	/// </summary>
	private TcpClient		client = null;
	/// <summary>
	/// This is non-null only between a successful connect and Close. Send and isConnected key on
	/// it.
	/// </summary>
	private BinaryWriter	writer = null;
	private Timer			pinger = null;
	/// <summary>
	/// This is raised under the waits lock. The first request gets 1, so 0 stays free for the
	/// answers the server sends on its own.
	/// </summary>
	private int				nSeq = 0;
	private Dictionary<int, Delegate>	waits = new Dictionary<int, Delegate>();

	public void Connect( string ip, int port, OnConnect cbResult, OnMessage cbNotice )
	{
		// Close drops any earlier link and its ping timer. The new client is stored before the
		// thread starts so Run can tell whether it is still current, and the thread is a
		// background one so it does not keep the process alive.
		Close();
		cbConnected = cbResult;
		cbNotification = cbNotice;
		TcpClient c = new TcpClient();
		client = c;
		new Thread(() => Run(c, ip, port)) { IsBackground = true }.Start();
	}
	public bool isConnected()
	{
		return writer != null;
	}
	public void Disconnect()
	{
		if (client != null)
			client.Close();		// the reader thread reports it
	}
	public void SetCallBacks( OnConnect cbResult, OnNotify cbSystem )
	{
		cbConnected = cbResult;
		cbSystemNotify = cbSystem;
	}
	public void UnlinkAllDelegates()
	{
		cbConnected = null;
		cbSystemNotify = null;
		cbNotification = null;
		cbTalk = null;
		cbDisconnect = null;
		cbMatch = null;
		cbURL = null;
		// Pending requests lose their callbacks too, so answers that still arrive are read and
		// dropped.
		lock (waits)
			waits.Clear();
	}
	public void SetLocale()
	{
		Send(PK.Locale, w => w.Write(csLocale.getCulture()));
	}
	public void EnterRoom( int nRoom, OnRoom cb = null )
	{
		// The seq is taken even with no callback, so the answer still updates nRoomID.
		int seq = Wait(cb);
		Send(PK.Room, w => { w.Write(seq); w.Write(nRoom); });
	}
	// bDefault: cb also takes the answers the server sends on its own (the game record of a match)
	public void ReqURL( string strPage, OnURL cb, bool bDefault )
	{
		// With bDefault the callback takes both this request's answer and every seq-0 answer until
		// it is replaced.
		if (bDefault)
			cbURL = cb;
		int seq = Wait(cb);
		Send(PK.URL, w => { w.Write(seq); w.Write(strPage); });
	}
	public void FindMatch( typeFindMatch con, OnMatch cb )
	{
		// Only one match callback is kept and no seq is sent, so the answer goes to whichever
		// FindMatch ran last.
		cbMatch = cb;
		Send(PK.Match, w =>
		{
			w.Write(con.MinRP);
			w.Write(con.MaxRP);
			w.Write(con.MinLC);
			w.Write(con.MaxLC);
			for (int i = 0 ; i < 3 ; i++)
				w.Write(con.MatchedRID[i]);
		});
	}
	// a game message to my opponent, to me too if bToSenderToo
	public void Talk( byte type, int nParam1, int nParam2, int nParam3, byte[] data, bool bToSenderToo = false )
	{
		typeNotify n = new typeNotify();
		n.nNotifyType = type;
		n.nParam1 = nParam1;
		n.nParam2 = nParam2;
		n.nParam3 = nParam3;
		n.data = data;
		// The notice is wrapped as typeNotify bytes and sent as Binary, to 0 (my opponent) and
		// from 0.
		Talk(0, 0, ContentsType.Binary, n.ToBytes(), bToSenderToo);
	}
	public void Talk( int idTo, int idFrom, ContentsType type, byte[] data, bool bToSenderToo = false )
	{
		Send(PK.Talk, w =>
		{
			w.Write(idTo);
			w.Write(idFrom);
			w.Write((byte)type);
			w.Write(bToSenderToo);
			// data must not be null, since its Length is written first.
			w.Write(data.Length);
			w.Write(data);
		});
	}

	private int Wait( Delegate cb )
	{
		lock (waits)
		{
			nSeq++;
			if (cb != null)
				waits[nSeq] = cb;
			return nSeq;
		}
	}
	private Delegate Answered( int seq )
	{
		lock (waits)
		{
			Delegate cb;
			// An unknown or already-answered seq gives null, so a second answer with the same seq
			// reaches no callback.
			if (waits.TryGetValue(seq, out cb))
				waits.Remove(seq);
			return cb;
		}
	}
	private void Send( PK kind, Action<BinaryWriter> body )
	{
		// The writer is read once. If Close clears the field meanwhile, this send still uses the
		// old writer; if it was never set, the send does nothing.
		BinaryWriter w = writer;
		if (w == null)
			return;
		// The packet is built in memory first so its length is known. A ping is the kind byte plus
		// 8 bytes of ticks, so 9 goes out, then those 9 bytes.
		MemoryStream ms = new MemoryStream();
		BinaryWriter b = new BinaryWriter(ms);
		b.Write((byte)kind);
		body(b);
		try
		{
			// Locking the writer keeps the ping timer's thread and the game's sends from
			// interleaving one packet's length with another packet's bytes.
			lock (w)
			{
				w.Write((int)ms.Length);
				w.Write(ms.ToArray());
				w.Flush();
			}
		}
		catch (Exception)
		{
			// A failed write closes the socket; the reader thread then ends and reports it.
			Disconnect();
		}
	}
	private void Close()
	{
		if (pinger != null)
			pinger.Dispose();
		pinger = null;
		writer = null;
		if (client != null)
			client.Close();
		client = null;
	}

	private void Run( TcpClient c, string ip, int port )
	{
		try
		{
			// This waits up to 10000 ms for the connection. A timeout or failed connect closes the
			// socket, and reports false with a null link only if this is still the current client.
			IAsyncResult ar = c.BeginConnect(ip, port, null, null);
			if (!ar.AsyncWaitHandle.WaitOne(10000))
				throw new TimeoutException();
			c.EndConnect(ar);
		}
		catch (Exception)
		{
			c.Close();
			if (client == c && cbConnected != null)
				cbConnected(false, null);
			return;
		}
		// A Connect or Close during the wait replaced the client, so this thread quits without
		// callbacks.
		if (client != c)
			return;
		BinaryReader r = new BinaryReader(c.GetStream());
		writer = new BinaryWriter(c.GetStream());
		// The first ping goes out at once, then every 2000 ms on a timer thread.
		pinger = new Timer(o => Send(PK.Ping, w => w.Write(DateTime.UtcNow.Ticks)), null, 0, 2000);
		nInstance++;		// a link that connected: when it closes, the game keeps its server
		if (cbConnected != null)
			cbConnected(true, this);
		try
		{
			while (true)
			{
				// Each loop reads an int32 length and that many bytes. A failure inside Receive is
				// logged and the loop goes on; a failed read, as on a closed socket, ends it.
				byte[] packet = r.ReadBytes(r.ReadInt32());
				try
				{
					Receive(new BinaryReader(new MemoryStream(packet)));
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}
		catch (Exception)
		{
		}
		// Only the current link cleans up and reports: first Close, then the disconnect notice
		// text, then cbConnected(false, this).
		if (client != c)
			return;
		Close();
		if (cbNotification != null)
			cbNotification(csText.get(csText.Type.INFO_DISCONNECT));
		if (cbConnected != null)
			cbConnected(false, this);
	}
	private void Receive( BinaryReader r )
	{
		switch ((PK)r.ReadByte())
		{
		case PK.Ping:
			tmPingDelay = (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - r.ReadInt64()).TotalSeconds;
			break;
		case PK.Room:
			{
				// The seq is read before the room, in the server's order. nRoomID is set even when
				// no callback waits.
				OnRoom cb = (OnRoom)Answered(r.ReadInt32());
				nRoomID = r.ReadInt32();
				if (cb != null)
					cb(nRoomID);
			}
			break;
		case PK.URL:
			{
				int seq = r.ReadInt32();
				// Seq 0 goes to the default callback set by ReqURL; any other seq goes to the
				// request waiting on it.
				OnURL cb = seq == 0 ? cbURL : (OnURL)Answered(seq);
				csTextFile src = new csTextFile(r.ReadString());
				if (cb != null)
					cb(src);
			}
			break;
		case PK.Match:
			{
				player p1 = null, p2 = null;
				// When no match was found, both players stay null and the callback still runs.
				if (r.ReadBoolean())
				{
					p1 = ReadPlayer(r);
					p2 = ReadPlayer(r);
				}
				if (cbMatch != null)
					cbMatch(p1, p2);
			}
			break;
		case PK.Talk:
			{
				int idFrom = r.ReadInt32();
				ContentsType type = (ContentsType)r.ReadByte();
				byte[] data = r.ReadBytes(r.ReadInt32());
				if (cbTalk != null)
					cbTalk(idFrom, type, data);
			}
			break;
		case PK.Notify:
			if (cbSystemNotify != null)
				cbSystemNotify(new typeNotify(r.ReadBytes((int)(r.BaseStream.Length - 1))));
			break;
		case PK.Dropped:
			{
				int rid = r.ReadInt32();
				if (cbDisconnect != null)
					cbDisconnect(rid);
			}
			break;
		}
	}
	private static player ReadPlayer( BinaryReader r )
	{
		player p = new player();
		p.RID = r.ReadInt32();
		p.RP = r.ReadInt32();
		p.LC = r.ReadInt32();
		p.Win = r.ReadInt32();
		p.Draw = r.ReadInt32();
		p.Lose = r.ReadInt32();
		p.Victory = r.ReadInt32();
		p.Name = r.ReadString();
		p.LOC = r.ReadString();
		p.imgURL = r.ReadString();
		return p;
	}
}
