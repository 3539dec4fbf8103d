// Stand-in for the game's server: the ASP pages the game asks for, answered from an in-memory player
// table as text the game's csTextFile reads:
//	#<key> <arg> ...	a numbered scene with integer arguments
//	# <arg> ...			a row of the numbered scene above
//	other lines			text lines of the scene or row above ('\' put before one that starts with '#' or '\')
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

static class Pages
{
	public class Player
	{
		public int		RID;
		public string	UDID = string.Empty;
		public string	Name = "Guest";
		public string	LOC = string.Empty;
		public string	URL = string.Empty;
		public int		RP = 1000, LC, Victory, Win, Draw, Lose, Purchased, UsedTurn, LSR;
		public int		Star = MAX_STAR;
		public DateTime	tmNextStar = DateTime.MaxValue;
		public long		AC;						// achievements: bit n for city n
		public int[]	Streak = new int[3];	// wins, draws, losses in a row
		public bool[]	Property = new bool[20];
		public List<int>	ToConsume = new List<int>();
		public int		Game;					// current game record
	}
	public class Game
	{
		public int		RID, P1, P2;
		public bool		bDone;
		public int		VictoryRID;
		public List<string>	Rounds = new List<string>();
	}

	// the game's ASP numbers, INFO_UPDATE and shop items
	const int	LOGIN = 1, REPORT = 2, UPDATE_INFO = 3, ITEM = 5, RANK_RESULT = 6, GOOGLE_PURCHASE = 10, AI_LIST = 12, ERROR = 117;
	const int	NAME = 1, TURN = 2, CONSUME = 3, IAP = 4, ACH = 5, HEART = 6;
	const int	MAX_STAR = 3, STAR_SECONDS = 600, REVISION = 1, FIRST_RID = 100;
	static readonly int[][]	shop = { new int[]{ 2, 1, 10, 0 }, new int[]{ 3, 1, 20, 1 } };	// id, token, price in stars, 0 if consumed (2: record reset, 3: free top view)

	static Dictionary<int, Player>	players = new Dictionary<int, Player>();
	static Dictionary<int, Game>	games = new Dictionary<int, Game>();
	static int	nNextRID = FIRST_RID;
	static int	nSeason = Season();

	static Pages()
	{
		// the AI players, RID 50 to 99
		string[] locs = { "us", "kr", "jp", "cn", "ru", "tw" };
		for (int i = 0 ; i < 50 ; i++)
			players[50 + i] = new Player { RID = 50 + i, Name = "AI-" + (50 + i), LOC = locs[i % locs.Length], RP = 800 + 20 * i };
	}

	public static string Answer( Link c, string strPage )
	{
		string[] parts = strPage.Split('?');
		Dictionary<string, string> a = new Dictionary<string, string>();
		if (parts.Length > 1)
		{
			foreach (string kv in parts[1].Split('&'))
			{
				int n = kv.IndexOf('=');
				if (n > 0)
					a[kv.Substring(0, n)] = kv.Substring(n + 1);
			}
		}
		Text t = new Text();
		Player me = c.me;
		if (parts[0] == "ACC_LogIn.asp")
			LogIn(c, a, t);
		else if (me == null)
			Error(t, "Please log in first.");
		else
		{
			Refill(me);
			switch (parts[0])
			{
			case "INFO_Update.asp":		Info(me, a, t);		break;
			case "ITEM_Update.asp":		Item(me, a, t);		break;
			case "Rank_Result.asp":		Rank(me, a, t);		break;
			case "Game_AIList.asp":
				t.Scene(1, AI_LIST);
				foreach (Player p in players.Values.Where(p => p.RID < FIRST_RID))
					t.Row(p.RID, p.RP);
				break;
			case "GAME_Report.asp":		return Report(me, a);
			case "Google_Purchase.asp":
				// billing: a purchase cannot be verified here, so nothing is granted
				t.Scene(1, GOOGLE_PURCHASE, me.Purchased, -1);
				break;
			default:
				Error(t, "Unknown page " + parts[0]);
				break;
			}
		}
		return t.ToString();
	}

	static int Int( Dictionary<string, string> a, string key )
	{
		string s;
		int n;
		a.TryGetValue(key, out s);
		int.TryParse(s, out n);
		return n;
	}
	static string B64( Dictionary<string, string> a, string key )
	{
		string s;
		if (!a.TryGetValue(key, out s))
			return null;
		s = s.Replace('-', '+').Replace('_', '/');
		return Encoding.UTF8.GetString(Convert.FromBase64String(s.PadRight((s.Length + 3) / 4 * 4, '=')));
	}
	static void Error( Text t, string strMsg )
	{
		t.Scene(1, ERROR).Line(strMsg);
		t.Scene(11, 888).Line("OK");
	}

	// ---- stars: one comes back every STAR_SECONDS up to MAX_STAR
	static void Refill( Player p )
	{
		while (p.Star < MAX_STAR && DateTime.UtcNow >= p.tmNextStar)
		{
			p.Star++;
			p.tmNextStar = p.Star < MAX_STAR ? p.tmNextStar.AddSeconds(STAR_SECONDS) : DateTime.MaxValue;
		}
		if (p.Star >= MAX_STAR)
			p.tmNextStar = DateTime.MaxValue;
		else if (p.tmNextStar == DateTime.MaxValue)
			p.tmNextStar = DateTime.UtcNow.AddSeconds(STAR_SECONDS);
	}
	static int LeftSeconds( Player p )
	{
		return p.Star >= MAX_STAR ? -1 : (int)Math.Ceiling((p.tmNextStar - DateTime.UtcNow).TotalSeconds);
	}
	// free stars first, then bought ones
	static bool Spend( Player p, int n )
	{
		if (p.Star + p.Purchased < n)
			return false;
		int s = Math.Min(p.Star, n);
		p.Star -= s;
		p.Purchased -= n - s;
		Refill(p);
		return true;
	}

	// ---- ACC_LogIn: UDID gets a record on first login; RE=2 resets the record; a version VN older
	// than the server serves is told to update (777) or quit (-1)
	static void LogIn( Link c, Dictionary<string, string> a, Text t )
	{
		Version ver;
		if (a.ContainsKey("VN") && Version.TryParse(a["VN"], out ver) && ver < Program.verMin)
		{
			t.Scene(1, ERROR).Line("This version of the game is no longer served.");
			t.Scene(10).Line("Please update it to version " + Program.verMin + ".");
			t.Scene(11, 777, -1).Line("Update/Quit");
			return;
		}
		string udid = a.ContainsKey("UDID") ? a["UDID"] : string.Empty;
		Player p = players.Values.FirstOrDefault(x => x.RID >= FIRST_RID && x.UDID == udid);
		bool bNew = p == null;
		if (bNew)
		{
			p = new Player { RID = nNextRID++, UDID = udid, Name = B64(a, "Name") ?? "Guest" };
			players[p.RID] = p;
		}
		if (Int(a, "RE") == 2)
		{
			p.RP = 1000;
			p.LC = p.Victory = p.Win = p.Draw = p.Lose = 0;
			p.Streak = new int[3];
		}
		if (a.ContainsKey("LOC"))
			p.LOC = a["LOC"].ToLower();
		p.URL = B64(a, "URL") ?? p.URL;
		c.me = p;
		Refill(p);
		t.Scene(1, LOGIN, bNew ? 1 : 0, REVISION);
		t.Scene(2, p.RID, p.RP, p.LC, p.Victory, p.Win, p.Lose, p.Star, p.Purchased, p.AC, LeftSeconds(p), p.Draw, p.UsedTurn).Line(p.Name).Line(p.LOC);
		if (a.ContainsKey("CHAMP"))
		{
			t.Scene(31);
			foreach (Player x in Ranking().Take(3))
				t.Row(x.RID, x.RP).Line(x.Name).Line(x.LOC).Line(x.URL);
		}
		t.Scene(32, Ranking().IndexOf(p) + 1);
	}

	// ---- INFO_Update: Type (INFO_UPDATE), Param, JK (the job that follows), Price
	static void Info( Player p, Dictionary<string, string> a, Text t )
	{
		int what = Int(a, "Type");
		int n = Int(a, "Param");
		long oldAC = p.AC;
		long newAC = p.AC;
		string strName = p.Name;
		switch (what)
		{
		case NAME:
			p.Name = strName = B64(a, "Param") ?? p.Name;
			break;
		case TURN:
		case CONSUME:
			newAC = Spend(p, n) ? p.Star : -1;
			if (newAC >= 0)
				p.UsedTurn += n;
			break;
		case ACH:
			p.AC |= 1L << n;
			newAC = p.AC;
			break;
		case HEART:
			p.Star += n;
			Refill(p);
			break;
		}
		// IAP: bought stars come only from a verified purchase, which cannot be had here
		t.Scene(1, UPDATE_INFO, what, Int(a, "JK"), p.Purchased, p.Star, LeftSeconds(p));
		t.Scene(2, newAC, oldAC).Line(strName);
	}

	// ---- ITEM_Update: W=-1 the list, W=1 buy item C with stars, W=2 item C consumed
	static void Item( Player p, Dictionary<string, string> a, Text t )
	{
		int w = Int(a, "W");
		int id = Int(a, "C");
		int[] item = shop.FirstOrDefault(x => x[0] == id);
		t.Scene(1, ITEM, w);
		if (w == 1)
		{
			bool bBought = item != null && Spend(p, item[2]);
			if (bBought && item[3] == 0)
				p.ToConsume.Add(id);
			else if (bBought)
				p.Property[id] = true;
			t.Scene(8, p.Purchased, bBought ? id : 0, p.Star);
		}
		if (w == 2)
			p.ToConsume.Remove(id);
		t.Scene(100, p.Property.Select(b => b ? 1L : 0L).ToArray());
		if (w == -1)
		{
			t.Scene(101);
			foreach (int[] x in shop)
				t.Row(x[0], x[1], x[2], x[3]);
		}
		if (p.ToConsume.Count > 0)
		{
			t.Scene(103);
			foreach (int x in p.ToConsume)
				t.Row(x);
		}
	}

	// ---- Rank_Result: S the first place (0 the top), L how many; LSR: the place at the end of the last season
	static List<Player> Ranking()
	{
		return players.Values.Where(p => p.RID >= FIRST_RID).OrderByDescending(p => p.RP).ThenBy(p => p.RID).ToList();
	}
	static int Season()
	{
		return DateTime.UtcNow.Year * 4 + (DateTime.UtcNow.Month - 1) / 3;
	}
	static void Rank( Player me, Dictionary<string, string> a, Text t )
	{
		List<Player> rank = Ranking();
		if (nSeason != Season())
		{
			nSeason = Season();
			foreach (Player p in rank)
				p.LSR = rank.IndexOf(p) + 1;
		}
		t.Scene(1, RANK_RESULT);
		t.Scene(11, rank.IndexOf(me) + 1, me.LSR);
		int s = Int(a, "S");
		foreach (Player p in rank.Skip(s).Take(Int(a, "L")))
			t.Row(++s, p.RP, p.Victory, p.RID, p.Win, p.Draw, p.Lose, p.LSR).Line(p.LOC).Line(p.Name);
	}

	// ---- GAME_Report: N=0 a round of game R, N=1 a new game of p1 and p2 (or R's players changed), N=2 the result, N=3 game R if it goes on
	public static Game NewGame( Player p1, Player p2 )
	{
		Game g = new Game { RID = games.Count + 1, P1 = p1.RID, P2 = p2.RID };
		games[g.RID] = g;
		p1.Game = p2.Game = g.RID;
		return g;
	}
	// what: 0 the record changed, 1 a new record
	public static string Record( Game g, int what )
	{
		Text t = new Text();
		t.Scene(1, REPORT, what, g.bDone ? 0 : g.RID);
		t.Scene(48);
		foreach (Player p in new Player[]{ players[g.P1], players[g.P2] })
			t.Row(p.RID, p.Win, p.Draw, p.Lose, p.Victory, p.RP).Line(p.URL).Line(p.Name);
		t.Scene(52);
		foreach (Player p in new Player[]{ players[g.P1], players[g.P2] })
			t.Row(p.RID).Line(p.LOC).Line(p.URL);
		return t.ToString();
	}
	static string Report( Player me, Dictionary<string, string> a )
	{
		Game g;
		games.TryGetValue(Int(a, "R"), out g);
		Text t = new Text();
		switch (Int(a, "N"))
		{
		case 0:
			if (g != null && !g.bDone)
				g.Rounds.Add(Int(a, "P1") + "|" + Int(a, "P2") + "|" + B64(a, "P"));
			t.Scene(1, REPORT, 0, g == null || g.bDone ? 0 : g.RID);
			break;
		case 1:
			if (g == null)
				return Record(NewGame(players[Int(a, "p1")], players[Int(a, "p2")]), 1);
			g.P1 = Int(a, "p1");
			g.P2 = Int(a, "p2");
			return Record(g, 0);
		case 2:
			if (g != null && !g.bDone)
				Book(g, Int(a, "P1"));
			t.Scene(1, REPORT, 2, 0, g != null && g.VictoryRID == me.RID ? 1 : 0);
			t.Scene(2, me.Streak[0], me.Streak[1], me.Streak[2]);
			break;
		case 3:
			bool bOn = g != null && !g.bDone && (g.P1 == me.RID || g.P2 == me.RID);
			t.Scene(1, REPORT, 3, bOn ? g.RID : 0);
			if (bOn)
			{
				t.Scene(49, g.P1, g.P2);
				foreach (string s in g.Rounds)
					t.Line(s);
			}
			break;
		}
		return t.ToString();
	}
	// result: 1 Cho (P1) won, -1 Han won, 0 a draw, 101 no game; the rating moves by Elo (K 32)
	static void Book( Game g, int result )
	{
		g.bDone = true;
		Player p1 = players[g.P1], p2 = players[g.P2];
		p1.Game = p2.Game = 0;
		if (result == 101)
			return;
		double s1 = result == 1 ? 1 : result == -1 ? 0 : 0.5;
		int d = (int)Math.Round(32 * (s1 - 1 / (1 + Math.Pow(10, (p2.RP - p1.RP) / 400.0))));
		p1.RP += d;
		p2.RP -= d;
		Score(p1, s1, g);
		Score(p2, 1 - s1, g);
	}
	// a win takes the player to the next league class, a win in the finals is a victory; a loss starts over
	static void Score( Player p, double s, Game g )
	{
		int k = s == 1 ? 0 : s == 0.5 ? 1 : 2;
		p.Streak[k]++;
		p.Streak[(k + 1) % 3] = p.Streak[(k + 2) % 3] = 0;
		if (k == 0)
		{
			p.Win++;
			p.LC++;
			if (p.LC > 2)
			{
				p.LC = 0;
				p.Victory++;
				g.VictoryRID = p.RID;
			}
		}
		else if (k == 1)
			p.Draw++;
		else
		{
			p.Lose++;
			p.LC = 0;
		}
	}

	class Text
	{
		StringBuilder sb = new StringBuilder();

		public Text Scene( int key, params long[] args )
		{
			sb.Append('#').Append(key);
			return Args(args);
		}
		public Text Row( params long[] args )
		{
			sb.Append('#');
			return Args(args);
		}
		Text Args( long[] args )
		{
			foreach (long n in args)
				sb.Append(' ').Append(n);
			sb.Append('\n');
			return this;
		}
		public Text Line( string s )
		{
			s = (s ?? string.Empty).Replace('\n', ' ').Replace('\r', ' ');
			if (s.StartsWith("#") || s.StartsWith("\\"))
				sb.Append('\\');
			sb.Append(s).Append('\n');
			return this;
		}
		public override string ToString()
		{
			return sb.ToString();
		}
	}
}
