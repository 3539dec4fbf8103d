// Stand-in for the game's server: one client's connection. Packets are [int32 length][byte kind][body]
// as the game's csNetwork frames them; this is the server's own copy of that framing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

class Link
{
	public enum PK : byte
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
	const byte	BINARY = 2;					// ContentsType.Binary
	const byte	REQ_CONFIRM_MOVE = 2;		// the board's MSG_TYPE.ReqConfirmMove, first byte of a notice
	const byte	CONFIRMED_MOVE = 3;
	const byte	CANCEL_MOVE = 4, SHUFFLE = 6, REDECK = 7;
	const int	MATCH_ROOM = 1;

	TcpClient		client;
	BinaryWriter	writer;
	public Pages.Player	me = null;			// set by ACC_LogIn
	public int		nRoom = 0;
	public string	strLocale = string.Empty;
	int[]			cond = null;			// MinRP, MaxRP, MinLC, MaxLC, invited (-RID) while looking for a match
	Link			partner = null;			// the other player of my game
	HashSet<int>	claimed = null;			// my game's floor tops taken by a move since the deal: pile << 8 | linked card

	public Link( TcpClient c )
	{
		client = c;
		writer = new BinaryWriter(c.GetStream());
	}

	public void Run()
	{
		BinaryReader r = new BinaryReader(client.GetStream());
		try
		{
			while (true)
			{
				BinaryReader p = new BinaryReader(new MemoryStream(r.ReadBytes(r.ReadInt32())));
				lock (Program.sync)
					Receive(p);
			}
		}
		catch (IOException)
		{
		}
		catch (ObjectDisposedException)		// closed by a failed Send
		{
		}
		catch (Exception e)
		{
			Console.WriteLine("link error: " + e);
		}
		lock (Program.sync)
		{
			Leave();
			cond = null;
			Program.links.Remove(this);
		}
		client.Close();
		Console.WriteLine("link closed" + (me == null ? string.Empty : ": " + me.RID));
	}

	public void Send( PK kind, Action<BinaryWriter> body )
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter b = new BinaryWriter(ms);
		b.Write((byte)kind);
		body(b);
		try
		{
			lock (writer)
			{
				writer.Write((int)ms.Length);
				writer.Write(ms.ToArray());
				writer.Flush();
			}
		}
		catch (Exception)
		{
			client.Close();
		}
	}

	void Receive( BinaryReader r )
	{
		switch ((PK)r.ReadByte())
		{
		case PK.Ping:
			{
				long t = r.ReadInt64();
				Send(PK.Ping, w => w.Write(t));
			}
			break;
		case PK.Locale:
			strLocale = r.ReadString();
			Console.WriteLine("locale " + strLocale + (me == null ? string.Empty : " for " + me.RID));
			break;
		case PK.Room:
			{
				int seq = r.ReadInt32();
				Leave();
				cond = null;
				nRoom = r.ReadInt32();
				Send(PK.Room, w => { w.Write(seq); w.Write(nRoom); });
			}
			break;
		case PK.URL:
			{
				int seq = r.ReadInt32();
				string strPage = r.ReadString();
				string strAnswer = Pages.Answer(this, strPage);
				Console.WriteLine((me == null ? "-" : me.RID.ToString()) + " " + strPage);
				Send(PK.URL, w => { w.Write(seq); w.Write(strAnswer); });
			}
			break;
		case PK.Match:
			{
				int[] c = new int[5];
				for (int i = 0 ; i < 4 ; i++)
					c[i] = r.ReadInt16();
				c[4] = r.ReadInt32();
				r.ReadInt32();
				r.ReadInt32();
				FindMatch(c);
			}
			break;
		case PK.Talk:
			{
				int idTo = r.ReadInt32();
				int idFrom = r.ReadInt32();
				byte type = r.ReadByte();
				bool bToSender = r.ReadBoolean();
				byte[] data = r.ReadBytes(r.ReadInt32());
				if (idFrom == 0 && me != null)
					idFrom = me.RID;
				Link to = idTo == 0 ? partner : Program.links.Find(l => l.me != null && l.me.RID == idTo);
				if (type == BINARY && data.Length > 0 && (data[0] == SHUFFLE || data[0] == REDECK) && claimed != null)
					claimed.Clear();
				if (type == BINARY && data.Length > 0 && data[0] == REQ_CONFIRM_MOVE)
				{
					// a move onto a floor top that another move took first goes back to its sender alone
					int nTo = BitConverter.ToUInt16(data, 5);
					byte[] ok = (byte[])data.Clone();
					ok[0] = CONFIRMED_MOVE;
					if ((nTo == 5 || nTo == 6) && claimed != null && !claimed.Add(nTo << 8 | data[2]))
					{
						ok[0] = CANCEL_MOVE;
						ok[2] = 0;		// the card alone
						to = null;
					}
					Talk(this, idFrom, type, ok);
				}
				else if (bToSender || (to == null && idTo == 0))		// meant for my partner when I have none: back to me
					Talk(this, idFrom, type, data);
				if (to != null)
					Talk(to, idFrom, type, data);
			}
			break;
		}
	}
	static void Talk( Link to, int idFrom, byte type, byte[] data )
	{
		to.Send(PK.Talk, w => { w.Write(idFrom); w.Write(type); w.Write(data.Length); w.Write(data); });
	}

	// ends my game's pairing; the other player hears that I left
	void Leave()
	{
		if (partner == null)
			return;
		Link o = partner;
		partner = null;
		o.partner = null;
		if (me != null)
			o.Send(PK.Dropped, w => w.Write(me.RID));
	}

	// c: my conditions; pairs me with a waiting player in the match room whose conditions and mine fit
	// each other (invited players only with each other)
	void FindMatch( int[] c )
	{
		cond = (me != null && partner == null && nRoom == MATCH_ROOM) ? c : null;
		Link o = cond == null ? null : Program.links.Find(l => l != this && l.cond != null && l.nRoom == MATCH_ROOM && l.partner == null && l.me != me && Fits(cond, l.me) && Fits(l.cond, me) && (cond[4] < 0) == (l.cond[4] < 0));
		if (o == null)
		{
			Send(PK.Match, w => w.Write(false));
			return;
		}
		cond = o.cond = null;
		partner = o;
		o.partner = this;
		claimed = o.claimed = new HashSet<int>();
		// the lower rating plays Cho
		Pages.Player p1 = o.me.RP <= me.RP ? o.me : me;
		Pages.Player p2 = p1 == me ? o.me : me;
		Pages.Game g = Pages.NewGame(p1, p2);
		Console.WriteLine("match " + p1.RID + " - " + p2.RID + ", game " + g.RID);
		foreach (Link l in new Link[]{ this, o })
		{
			l.Send(PK.Match, w => { w.Write(true); Write(w, p1); Write(w, p2); });
			string strRecord = Pages.Record(g, 1);
			l.Send(PK.URL, w => { w.Write(0); w.Write(strRecord); });
		}
	}
	static bool Fits( int[] c, Pages.Player p )
	{
		if (c[4] < 0)
			return c[4] == -p.RID;
		return p.RP >= c[0] && p.RP <= c[1] && p.LC >= c[2] && p.LC <= c[3];
	}
	static void Write( BinaryWriter w, Pages.Player p )
	{
		w.Write(p.RID);
		w.Write(p.RP);
		w.Write(p.LC);
		w.Write(p.Win);
		w.Write(p.Draw);
		w.Write(p.Lose);
		w.Write(p.Victory);
		w.Write(p.Name);
		w.Write(p.LOC);
		w.Write(p.URL);
	}
}
