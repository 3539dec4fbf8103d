using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using M = csBoard.MSG_TYPE;
using Tx = csText.Type;

// Matches from the game's start against the server stand-in on 17470. The other player
// is a link that the test drives as the other device would, with csBoard's messages; signed in after
// the game, its larger RID makes it the dealer.
public class MatchTests : IDisposable
{
	string strGuest = Guid.NewGuid().ToString();	// the game's player
	List<csNetwork> links = new List<csNetwork>();
	csNetwork dev;									// the other device, its player rid and what it heard
	int rid;
	List<csNetwork.typeNotify> heard = new List<csNetwork.typeNotify>();	// text and audio as type 100 + ContentsType
	static csBoard b { get { return csBoard.theBoard; } }

	// the game from level 0, signed in as a guest who has beaten the computer nWins times
	void Start( int nMatching, int nWins = 0 )
	{
		ServerFixture.Start();
		Environment.SetEnvironmentVariable("GAME_LOCAL_SERVER", "127.0.0.1");
		Environment.SetEnvironmentVariable("GAME_MIC", "Mic=440");
		csGameHelper.GetAppParameter();
		Host.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("UUID", "match-device");
		PlayerPrefs.SetString("GuestUUID", strGuest);
		PlayerPrefs.SetInt("Matching", nMatching);
		csGame.MainJob.Clear();
		csGame.netMsgs.Clear();
		csGame.LevelHistory.Clear();
		csGame.net = null;
		csGame.nGameRID = 0;
		csGame.my = new player();
		Guest(new csNetwork(), strGuest, nWins);
		Levels.Register();
		Commands.bRealTime = false;
		Host.Start(0);
		Run("wait 4");
		Run("tap GuestSignIn");
		WaitFor(() => csGame.my.RID != 0 && csGame.MainJob.Count == 0);
	}
	public void Dispose()
	{
		foreach (csNetwork c in links.Append(csGame.net).Where(c => c != null))
		{
			c.UnlinkAllDelegates();
			c.Disconnect();
		}
		csGame.net = null;
		csGame.nGameRID = 0;
		csGame.MainJob.Clear();
		csGame.LevelHistory.Clear();
		Host.Reset();
	}

	static void Run( string s ) { Commands.Run(s); }
	// frames (of 1/30 s, or of dt) until bDone, for up to nSeconds
	static void WaitFor( Func<bool> bDone, int nSeconds = 20, float dt = 0 )
	{
		ServerFixture.Until(bDone, nSeconds, () => { if (dt > 0) Host.Frame(dt); else Run("wait 0.1"); });
	}
	// the texts of the open dialog
	static string Dlg()
	{
		csDialog d = Host.Objects.Select(go => go.GetComponent<csDialog>()).FirstOrDefault(x => x);
		return d ? string.Join("|", d.GetComponentsInChildren<TextMesh>().Select(t => t.text)) : string.Empty;
	}
	static void Tap( int n ) { Run("tap Dialog/Button" + n); }
	static void WaitDlg( Tx t ) { WaitFor(() => Dlg().Contains(T(t))); }
	static bool Spot( string s ) { return Host.Objects.Any(go => go.name == "SpotMessage" && go.GetComponent<TextMesh>().text == s); }
	static string Text( string strPath ) { return GameObject.Find(strPath).GetComponent<TextMesh>().text; }
	static string T( Tx t ) { return csText.get(t); }
	static csCard Top( int n ) { return b.GetCardOnTop(n); }
	static int Cards( int nFrom, int nCount = 15 ) { return Enumerable.Range(nFrom, nCount).Sum(i => b.cards[i].Count); }

	// a link signed in as guest udid, who then beats computer 50 nWins times; returns its RID
	int Guest( csNetwork c, string udid, int nWins )
	{
		links.Add(c);
		c.Connect("127.0.0.1", 17470, null, null);
		WaitFor(c.isConnected);
		int r = Ask(c, "ACC_LogIn.asp?VN=1.0&UDID=" + udid, 2, 0);
		for (int i = 0 ; i < nWins ; i++)
			Ask(c, "GAME_Report.asp?N=2&P1=1&R=" + Ask(c, "GAME_Report.asp?N=1&p2=50&p1=" + r, 1, 2), 1, 0);
		return r;
	}
	static int Ask( csNetwork c, string strPage, int nScene, int nArg )
	{
		csTextFile[] a = new csTextFile[1];
		c.ReqURL(strPage, src => a[0] = src, false);
		WaitFor(() => a[0] != null);
		a[0].readScene(nScene);
		return a[0].getIntArg(nArg);
	}

	// the other device signs in and waits in the match room for anybody
	void Device( int nWins = 0 )
	{
		heard.Clear();
		dev = new csNetwork();
		rid = Guest(dev, Guid.NewGuid().ToString(), nWins);
		dev.cbTalk = (from, type, data) =>
		{
			lock (heard)
				heard.Add(type == csNetwork.ContentsType.Binary ? new csNetwork.typeNotify(data) : new csNetwork.typeNotify { nNotifyType = 100 + (int)type, nParam1 = from, data = data });
		};
		dev.EnterRoom(1);
		dev.FindMatch(new csNetwork.typeFindMatch { MaxRP = 3000, MaxLC = 100 }, null);
	}
	csNetwork.typeNotify Heard( M type ) { lock (heard) return heard.LastOrDefault(x => x.nNotifyType == (int)type); }
	int Count( M type ) { lock (heard) return heard.Count(x => x.nNotifyType == (int)type); }
	void Send( M type, int p1, int p2 = 0, byte[] data = null ) { dev.Talk((byte)type, p1, p2, 0, data); }

	// the game taps Start (with a star or, offered a video, without) and meets the device on the board
	void Match( int nWins = 0 )
	{
		Device(nWins);
		TapStart();
		WaitFor(() => b && Heard(M.Handshake) != null);
	}
	static void TapStart()
	{
		Run("tap Start");
		if (GameObject.Find("Main Camera/Dialog/Button1"))
			Run("tap Button1");
	}
	// the device shakes hands (or, later, gets ready for round n too) and deals
	void Deal( int n = 0 )
	{
		if (n > 0)
		{
			WaitFor(() => { lock (heard) return heard.Any(x => x.nNotifyType == (int)M.Ready4Round && x.nParam1 == csGame.my.RID && x.nParam2 == n); });
			lock (heard)
				heard.Clear();
			Send(M.Ready4Round, rid, n);
		}
		else if (!b.IsNetworkGame())
			Send(M.Handshake, rid);
		Send(M.Shuffle, rid, 0, Deck());
		WaitFor(() => Cards(0) < 52);	// the last round's cards back at the dealer
		WaitFor(() => csBoard.BoardJob.Count == 0 && Cards(0) == 52 && b.cards[7].Count == 5);
		Run("wait 1");
	}
	// the device's deck: the game's hand, played pile by pile from the top, runs on from the game's
	// floor card (card n on slot chain[n]); the other cards follow in order
	byte[] Deck()
	{
		int nTop = b.IsMyHand(0, true) ? 51 : 25;	// the game's hand comes from deck 8 (slots 26-51) or 7 (0-25)
		List<int> chain = new List<int>{ nTop - 20 };
		for (int n = 0 ; n < 20 ; n++)
			chain.Add(nTop - n / 4 - 15 + 5 * (n % 4));
		int t = 21;
		return Enumerable.Range(0, 52).Select(i => (byte)(chain.Contains(i) ? chain.IndexOf(i) : t++)).ToArray();
	}
	// the game plays nCards of its hand onto its floor pile, flipping each pile's next card
	void Play( int nCards = 20 )
	{
		int h = b.IsMyHand(0, true) ? 0 : 10;
		for (int n = 0 ; n < nCards ; n++)
		{
			if (n % 4 > 0)
				Run("tap " + (h + n / 4));
			Run("drag " + (h + n / 4) + " " + (h == 0 ? 6 : 5));
		}
	}
	// the device wins two rounds (it reports its own hand played out): the game is over
	void Lose()
	{
		for (int n = 0 ; n < 2 ; n++)
		{
			Deal(n);
			Send(M.RoundWinner, rid);
			WaitDlg(Tx.DLG_LOSE);
			Tap(0);
		}
		WaitDlg(Tx.DLG_EXIT_GAME);
	}
	// the game asks for another game: Restart on the exit dialog (Quit opens it)
	void Restart()
	{
		lock (heard)
			heard.Clear();
		if (!Dlg().Contains(T(Tx.DLG_EXIT_GAME)))
			Run("tap Quit");
		Tap(1);
	}
	static void Back()
	{
		WaitFor(() => Application.loadedLevel == 1 && csGame.MainJob.Count == 0 && csGame.net.isConnected());
	}

	[Fact]
	public void FindAMatchPlayItAndWinTheFinal()
	{
		Start(2, 2);
		int nRP = csGame.my.RP;
		Match(2);
		Assert.Equal(2, csGame.nStar);
		Assert.Contains(rid, new int[]{ csBoard.pCho.RID, csBoard.pHan.RID });
		Deal();
		Assert.Equal(2, Count(M.Handshake));
		Assert.Equal(Deck().Skip(26).Take(5), b.cards[8].Select(c => (byte)c.nType));
		// the device's card X takes its floor pile first; the game's card for the same top comes
		// back when X arrives, late
		int dh = b.IsMyHand(0, true) ? 10 : 0, df = dh == 0 ? 6 : 5, X = Top(dh + 4).nType;
		csCard mine = Enumerable.Range(10 - dh, 5).Select(Top).First(c => new int[]{ 1, 12 }.Contains(Math.Abs(c.nType % 13 - Top(df).nType % 13)));
		int from = mine.position;
		lock (csGame.netMsgs.SyncRoot)
		{
			Send(M.ReqConfirmMove, (Top(df).nType + 1) << 8 | X, (dh + 4) << 16 | df);
			WaitFor(() => Heard(M.ConfirmedMove) != null);
			Run("drag " + from + " " + df);
		}
		WaitFor(() => Top(df).nType == X && mine.position == from);
		Assert.True(Spot(csGame.infoTexts[(int)csGame.InfoTextCode.MOVE_CANCELLED]));
		// two rounds won; the device hears each move (not the refused one), the round winner
		Play();
		WaitDlg(Tx.DLG_WIN);
		Assert.Equal(20 + 15, Count(M.ReqConfirmMove));
		Assert.Equal(csGame.my.RID, Heard(M.RoundWinner).nParam1);
		Tap(0);
		Deal(1);
		Play();
		WaitFor(() => Dlg().Contains(T(Tx.DLG_WIN)) && csGame.my.Victory == 1);
		Tap(0);
		Tap(0);
		// the final won: the ceremony, then the next login's record
		Assert.Equal(5, Application.loadedLevel);
		Run("tap Return");
		Back();
		Assert.Equal(string.Format(T(Tx.RECORD_FORMAT), 3, 0), Text("_UI/MyInfo/Record"));
		Assert.Equal(T(Tx.ENDING_ROUND1), Text("_UI/Round"));
		Assert.True(csGame.my.RP > nRP);
	}

	[Fact]
	public void PlayTheComputerFromTheServersList()
	{
		Start(0);
		Run("tap Start");
		WaitFor(() => b && b.IsAIGame() && csGame.nGameRID != 0);
		Assert.Contains(b.GetPlayerRID(false), csGame.AIPlayerRPs.Keys);
		// its thread plays two cards of its hand; given up then, the game is lost on the record
		int h = b.IsMyHand(0, true) ? 10 : 0;
		WaitFor(() => Cards(0) == 52 && Cards(h, 5) <= 18 && csBoard.BoardJob.Count == 0, 20, 0.5f);
		Run("tap Quit");
		Tap(0);
		Tap(0);
		Back();
		Assert.Equal(string.Format(T(Tx.RECORD_FORMAT), 0, 1), Text("_UI/MyInfo/Record"));
	}

	[Fact]
	public void RegameIsDeclinedRefusedForStarsTakenAndMissesTheOneWhoLeft()
	{
		Start(2);
		Match();
		Lose();
		foreach (csBoard.REGAME n in new csBoard.REGAME[]{ csBoard.REGAME.No, csBoard.REGAME.Not_Enough_Star })
		{
			Restart();
			WaitFor(() => Heard(M.ReqReGame) != null);
			Send(M.AckReGame, (int)n);
			WaitFor(() => Dlg().Contains(T(n == csBoard.REGAME.No ? Tx.REGAME_DECLINED : Tx.REGAME_NOT_ENOUGH_STAR)));
			Tap(0);
		}
		csGame.nStar = 0;
		Restart();
		Assert.True(Spot(T(Tx.NOT_ENOUGH_RESERVED_HEART).Split('"')[1]));
		csGame.nStar = 2;
		Restart();
		WaitFor(() => Heard(M.ReqReGame) != null);
		Send(M.AckReGame, (int)csBoard.REGAME.OK);
		WaitFor(() => Heard(M.RestartGame) != null && csGame.nGameRID == Heard(M.RestartGame).nParam1);
		// the other gives up and goes back to its menu: my request comes back to me
		Lose();
		Send(M.QUIT, rid, (int)csBoard.QUIT_TYPE.GIVEUP);
		dev.EnterRoom(0);
		WaitFor(() => dev.nRoomID == 0);
		Restart();
		WaitDlg(Tx.REGAME_OPPONENT_QUIT);
		Tap(0);
		Run("tap Quit");
		Tap(0);
		Back();
		Match();
		Lose();
		Send(M.QUIT, rid, (int)csBoard.QUIT_TYPE.ENDGAME);
		WaitFor(() => csBoard.GetPlayerType(rid) == csBoard.PLAYER_TYPE.NONE);
		Restart();
		Assert.Contains(T(Tx.REGAME_OPPONENT_QUIT), Dlg());
	}

	[Fact]
	public void ChatReachesTheOtherLogWhichFlashesAndBrowses()
	{
		Start(2);
		Match();
		Run("tap Send");
		Run("type hello");
		WaitFor(() => Heard((M)100) != null);
		Assert.Equal(csGame.my.RID + ":hello", Heard((M)100).nParam1 + ":" + Encoding.UTF8.GetString(Heard((M)100).data));
		dev.Talk(0, 0, csNetwork.ContentsType.Text, Encoding.UTF8.GetBytes("hi"));
		WaitFor(() => Text("MsgLog/Message") == "hi");
		csMsgLogDialog log = csMsgLogDialog.theLog;
		Assert.True(log.incomming[0].tAutoFlash > 0 && log.buttonMotion.bOn);
		Run("tap Prev");
		Assert.Equal("hello", Text("MsgLog/Message"));
		Run("tap Next");
		Assert.Equal("hi", Text("MsgLog/Message"));
		Run("tap Size");
		Assert.False(log.incomming[0].tAutoFlash > 0 || log.buttonMotion.bOn);
	}

	[Fact]
	public void VoiceFromTheMicrophoneReachesTheOtherPlayerOrPlaysOffline()
	{
		Start(2);
		Match();
		Run("tap Mic");
		WaitFor(() => Heard((M)101) != null);
		byte[] pcm = Heard((M)101).data;
		Assert.Equal(new int[]{ 1, 2, 4000, 8 + 2 * 4000 }, new int[]{ BitConverter.ToInt16(pcm, 0), BitConverter.ToInt16(pcm, 2), BitConverter.ToInt32(pcm, 4), pcm.Length });
		dev.Talk(0, 0, csNetwork.ContentsType.Audio, pcm);
		WaitFor(() => GameObject.Find("VoiceMessage(Clone)") && GameObject.Find("VoiceMessage(Clone)").audio.isPlaying);
		// without a connection: the offline game of two on this device
		Run("tap Quit");
		Tap(0);
		Back();
		Run("tap OfflineMultiplay");
		WaitFor(() => b && csGame.net == null);
		Run("tap Mic");
		WaitFor(() => GameObject.Find("VoiceRecord").audio.isPlaying);
	}

	[Fact]
	public void EmotionsReachTheOtherBoard()
	{
		Start(2);
		Match();
		Send(M.Handshake, rid);
		WaitFor(() => b.IsNetworkGame());
		Run("tap MyInfo/Emotion1");
		WaitFor(() => Heard(M.ShowEmotion) != null && b.myInfo.emotions[1].bOn);
		Assert.Equal(new int[]{ csGame.my.RID, 1 }, new int[]{ Heard(M.ShowEmotion).nParam1, Heard(M.ShowEmotion).nParam2 });
		Send(M.ShowEmotion, rid, 2);
		WaitFor(() => b.opponentInfo.emotions[2].bOn);
	}

	[Fact]
	public void NobodyComesGiveUpAndAWinByForfeitWhenTheOtherDrops()
	{
		Start(2);
		Match();
		WaitFor(() => Dlg().Contains(T(Tx.DLG_NOGAME)), 30);
		Tap(0);
		Back();
		Match();
		Deal();
		Play(2);
		Run("tap Quit");
		Tap(0);
		Tap(0);
		WaitFor(() => Heard(M.QUIT) != null);
		Assert.Equal((int)csBoard.QUIT_TYPE.GIVEUP, Heard(M.QUIT).nParam2);
		Back();
		Match();
		Deal();
		Play(2);
		dev.Disconnect();
		WaitDlg(Tx.DLG_OPPONENT_DISCONNECT);
		Tap(0);
		Assert.Contains(T(Tx.DLG_WIN), Dlg());
		Tap(0);
		Tap(0);
		Back();
		WaitFor(() => Text("_UI/MyInfo/Record") == string.Format(T(Tx.RECORD_FORMAT), 1, 1));
	}

	// the game's matchmaking tries so far: the rating range of its conditions grows by 15 a try
	static int Tries()
	{
		csNetwork.typeFindMatch f = (csNetwork.typeFindMatch)typeof(csGame).GetField("fmcon", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return (f.MaxRP - csGame.my.RP) / 15;
	}

	[Fact]
	public void TheComputerStandsInOnlyAfterFiveTriesAndNeverWhenHumansOnly()
	{
		Start(2);
		TapStart();
		WaitFor(() => GameObject.Find("Main Camera/Dialog") && Tries() >= 12, 60);	// searching since the dialog
		Assert.Equal(1, Application.loadedLevel);
		Run("tap Button0");
		Back();
		csOption.nTypeMatching = (int)csMobileHelper.TypeMatching.MATCH_ELO;
		TapStart();
		WaitFor(() => b && b.IsAIGame(), 60);
		Assert.InRange(Tries(), 6, 40);
	}

	[Fact]
	public void APlayerOneLeagueUpIsFoundFromTheThirtiethTry()
	{
		Start(2);
		Device(1);
		TapStart();
		WaitFor(() => b, 60);
		Assert.Equal(30, Tries());
		Assert.Contains(rid, new int[]{ csBoard.pCho.RID, csBoard.pHan.RID });
	}

	[Fact]
	public void ARegameRequestIsAnsweredNoOnTimeoutNoStarWithoutStarsAndYesWhenBothAsk()
	{
		Start(2);
		Match();
		Lose();
		Tap(2);
		List<int> acks = new List<int>();
		foreach (int nStar in new int[]{ 2, 0, 2 })
		{
			csGame.nStar = nStar;
			if (acks.Count == 2)
				Restart();
			lock (heard)
				heard.Clear();
			Send(M.ReqReGame, rid);
			WaitFor(() => Heard(M.AckReGame) != null, 30);
			acks.Add(Heard(M.AckReGame).nParam1);
		}
		Assert.Equal(new int[]{ (int)csBoard.REGAME.No, (int)csBoard.REGAME.Not_Enough_Star, (int)csBoard.REGAME.OK }, acks);
	}

	[Fact]
	public void TheComputerTakesAnotherGameAfterItsWinButLeavesAfterItsLoss()
	{
		Start(0);
		Run("tap Start");
		foreach (bool bMine in new bool[]{ false, true })
		{
			// a side wins two rounds with its hand played out, as the board reports it
			for (int n = 0 ; n < 2 ; n++)
			{
				WaitFor(() => b && b.IsAIGame() && csGame.nGameRID != 0 && csBoard.BoardJob.Count == 0 && Cards(0) == 52);
				b.ReportRoundWinner(b.GetPlayerRID(bMine));
				WaitFor(() => Dlg().Contains(T(bMine ? Tx.DLG_WIN : Tx.DLG_LOSE)));
				Tap(0);
			}
			// once the result's answer is in (it queues SAVE_GAMERID), Restart
			WaitFor(() => csGame.MainJob.ToArray().Count(j => (csGame.JOB)j == csGame.JOB.SAVE_GAMERID) == (bMine ? 2 : 1));
			Tap(1);
		}
		Assert.Contains(T(Tx.REGAME_OPPONENT_QUIT), Dlg());
	}
}
