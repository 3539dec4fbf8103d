/*
 * Drives the main menu's online screens by typed commands and frame waits against the local server
 * on port 17470, then feeds hand-written answer texts straight into the game's answer handler.
 * Each test first calls Start, which resets the game's static state and PlayerPrefs and runs the
 * host up to the main menu. Most tests then call SignIn, because ranking, record and server
 * screens need a RID. WaitFor advances frames so network callbacks get handled, and Dispose drops
 * the game's connection so a later test starts without it.
 */
extern alias server;
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The main menu's online screens from the start by typed commands, against the server stand-in on
// 17470 (ServerFixture); then the game's reading of answers written here.
public class MenuOnlineTests : IDisposable
{
	// the main menu of a returning device whose guest (a new one if null) has not signed in yet
	static void Start( string strGuest = null )
	{
		ServerFixture.Start();
		// Set before GetAppParameter below reads the app's parameters, so the game picks up the
		// local address.
		Environment.SetEnvironmentVariable("GAME_LOCAL_SERVER", "127.0.0.1");
		csGameHelper.GetAppParameter();
		Host.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("UUID", "menu-online-device");
		// Without an argument each test gets a fresh guest with no games on record; the record
		// test passes its own so a second link can play as the same guest.
		PlayerPrefs.SetString("GuestUUID", strGuest ?? Guid.NewGuid().ToString());
		// These members are static and outlive a test, so each one is cleared here; otherwise
		// jobs, messages or a connection from an earlier test would carry over.
		csGame.MainJob.Clear();
		csGame.ShortMsgQue.Clear();
		csGame.net = null;
		csGame.nGameRID = 0;
		csGame.my = new player();
		csGame.champions = new player[3];
		csGame.bProperty = new bool[20];
		csDlgRanking.rankASP = null;
		Levels.Register();
		Commands.bRealTime = false;
		Host.Start(0);
		// Four seconds is enough for the start levels to hand over to the main menu before any
		// tap.
		Commands.Run("wait 4");
	}
	static void SignIn()
	{
		Commands.Run("tap GuestSignIn");
		// Sign-in is treated as done only when a RID has arrived and every queued main job has
		// run, so the menu texts read afterwards are filled in.
		WaitFor(() => csGame.my.RID != 0 && csGame.MainJob.Count == 0);
	}
	public void Dispose()
	{
		if (csGame.net != null)
		{
			// Delegates are unlinked before disconnecting so an answer that arrives late cannot
			// call into the next test's game state.
			csGame.net.UnlinkAllDelegates();
			csGame.net.Disconnect();
		}
		csGame.net = null;
		csGame.MainJob.Clear();
		Host.Reset();
	}

	// frames for up to 10 s while the network works
	static void WaitFor( Func<bool> bDone )
	{
		// Each step advances the game by 0.1 s, so the 10 s limit covers about a hundred steps of
		// network work.
		ServerFixture.Until(bDone, 10, () => Commands.Wait(0.1f));
	}
	static string Text( string strPath )
	{
		GameObject go = GameObject.Find(strPath);
		// Returns null rather than throwing when the object is absent, so WaitFor conditions can
		// poll for a text that has not appeared yet.
		return go ? go.GetComponent<TextMesh>().text : null;
	}
	static int Count( string strName )
	{
		// Counts only active objects, so a hidden clone does not count; spawned prefabs are
		// matched by their "(Clone)" names.
		return Host.Objects.Count(go => go.name == strName && go.activeInHierarchy);
	}
	static csTextFile Ask( csNetwork c, string strPage )
	{
		// A one-element array lets the callback hand its answer out of the lambda; WaitFor stops
		// once that slot is no longer null.
		csTextFile[] a = new csTextFile[1];
		c.ReqURL(strPage, src => a[0] = src, false);
		WaitFor(() => a[0] != null);
		return a[0];
	}
	static void Answer( string strAnswer )
	{
		// No network is involved: the text is handed to the handler as if the server had just sent
		// it, so the parsing can be checked line by line.
		csGame.theGame.OnNetwork_AckURL(new csTextFile(strAnswer));
	}

	[Fact]
	public void GuestSignInShowsProfileRoundChampionsSeasonServerAndPing()
	{
		Start();
		SignIn();
		Assert.True(csGame.nRank > 0);
		Assert.Equal("ID." + csGame.my.RID, Text("_UI/MyInfo/ID"));
		Assert.Equal("Guest", Text("_UI/MyInfo/Name"));
		Assert.Equal(string.Format(csText.get(csText.Type.RECORD_FORMAT), 0, 0), Text("_UI/MyInfo/Record"));
		Assert.Equal(csGame.nRank.ToString(), Text("_UI/MyInfo/Rank"));
		// Three star clones and no burst: a guest who has not yet been refused a turn shows its
		// full stars and no countdown.
		Assert.Equal(3, Count("pfStar(Clone)"));
		Assert.Equal(0, Count("pfStarBurst(Clone)"));
		Assert.Equal(csText.get(csText.Type.ENDING_ROUND1), Text("_UI/Round"));
		Assert.NotNull(GameObject.Find("_UI/Champ1"));
		Assert.StartsWith("(" + DateTime.Now.Year, Text("_UI/SeasonDay"));
		Assert.Equal("Local", Text("_UI/ChangeServer/ServerName"));
		// The ping light counts as good once its green channel passes 0.5.
		WaitFor(() => csMainMenu.theMain.pingIndicator.material.color.g > 0.5f);
	}

	[Fact]
	public void ChangeServerReconnectsToTheOneLocalServer()
	{
		Start();
		SignIn();
		csNetwork old = csGame.net;
		int rid = csGame.my.RID;
		// The RID is zeroed so the wait below passes only after reconnecting has signed in again
		// and restored the same RID.
		csGame.my.RID = 0;
		Commands.Run("tap ChangeServer");
		WaitFor(() => csGame.my.RID == rid);
		Assert.False(old.isConnected());
		Assert.True(csGame.net != old && csGame.net.isConnected());
		// Server index 0 is the only local server, so changing server just reconnects to it.
		Assert.Equal(0, csGame.nServerID);
		Assert.Equal("Local", Text("_UI/ChangeServer/ServerName"));
	}

	[Fact]
	public void RankingShowsTheSeasonsRowsAndMyRank()
	{
		Start();
		// Before sign-in the ranking has nothing to list; after Return the game should still be on
		// level 1, the main menu.
		Commands.Run("tap Ranking");		// not signed in: no list, and Return leaves
		Commands.Run("tap Return");
		Commands.Run("wait 1");
		Assert.Equal(1, Application.loadedLevel);
		SignIn();
		Commands.Run("tap Ranking");
		WaitFor(() => Text("Ranking/My/Rank") == csGame.nRank.ToString());
		// Rows start at 0, so rank r sits on row r - 1; rank 5, for example, is read from row 4.
		Assert.Equal(csGame.my.RP.ToString(), Cell(csGame.nRank - 1, "RP"));
		Assert.Equal("1", Cell(0, "Rank"));
		Assert.Equal("(---)", Text("Ranking/My/LSR"));
		Commands.Run("tap Return");
		Commands.Run("wait 1");
		Commands.Run("tap Champ1");
		// A champion's tile opens the ranking level from the main menu.
		Assert.Equal((int)csGame.STEP.RANKING, Application.loadedLevel);
	}
	// a text of the ranking's row nLine
	static string Cell( int nLine, string strName )
	{
		// Asks the ranking dialog's view for the object of row nLine and reads the named child's
		// text.
		GameObject go = GameObject.Find("Ranking").GetComponent<csDlgRanking>().View.GetLineObject(nLine);
		return go.transform.Find(strName).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void StarsTooFewForARecordResetThenItIsBoughtAndTheCountdownAsksForATurn()
	{
		string guest = Guid.NewGuid().ToString();
		Start(guest);
		// the guest has won a game (told through a link of its own)
		csNetwork c = new csNetwork();
		// A second connection of the test's own, so the guest's history can be set up on the
		// server before the game signs in.
		c.Connect("127.0.0.1", 17470, null, null);
		WaitFor(c.isConnected);
		csTextFile src = Ask(c, "ACC_LogIn.asp?VN=1.0&UDID=" + guest);
		// The RID is the first number of scene 2 in the log-in answer; the first report names it
		// as p1 with a p2 of 50.
		src.readScene(2);
		src = Ask(c, "GAME_Report.asp?N=1&p2=50&p1=" + src.getIntArg(0));
		src.readScene(1);
		// The closing report quotes the third number of the first report's scene 1 and gives P1=1,
		// which leaves the guest with one win.
		Ask(c, "GAME_Report.asp?N=2&P1=1&R=" + src.getIntArg(2));
		// With a previous rank of 1000 the menu shows the gain as ▲(1000 - rank); a new rank of
		// 940 would show ▲60.
		csGame.nLastRank = 1000;	// the rank before that game
		SignIn();
		Assert.Equal(1, csGame.my.Win);
		// One win and no losses makes the ratio 100%.
		Assert.Equal(new string[]{ "100%", "▲" + (1000 - csGame.nRank) }, new string[]{ Text("_UI/MyInfo/WinRatio"), Text("_UI/MyInfo/RankDiff") });
		// 3 stars are too few for a record reset (10)
		Commands.Run("tap Option");
		Commands.Run("wait 1");
		Commands.Run("tap ResetRecord");
		Commands.Run("tap Button0");
		WaitFor(() => Text("Main Camera/Dialog/Message") == csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART));
		Commands.Run("tap Button0");
		// with 7 more from watching ads it is bought
		Ask(c, "INFO_Update.asp?Type=6&Param=7");
		// The extra link is no longer needed; from here on only the game's own connection talks to
		// the server.
		c.Disconnect();
		Commands.Run("tap ResetRecord");
		Commands.Run("tap Button0");
		WaitFor(() => csGame.my.Win == 0 && csGame.nStar == 0);
		Commands.Run("tap MainMenu");
		WaitFor(() => csGame.MainJob.Count == 0 && Text("_UI/MyInfo/pfStarBurst(Clone)") != null);
		// With 0 stars the countdown to the next turn starts below ten minutes, so the burst text
		// begins "09:".
		Assert.StartsWith("09:", Text("_UI/MyInfo/pfStarBurst(Clone)"));
		// The countdown is pushed to its end so the game asks the server for a turn; a countdown
		// above 500 s shows that a new one was set from the answer.
		csGame.fLeftTimeNextTurn = 0.05f;
		WaitFor(() => csGame.fLeftTimeNextTurn > 500);
	}

	[Fact]
	public void AServerMessageShowsAsADialogWhoseButtonRunsItsCommand()
	{
		// A minimum version of 9.0 is above the 1.0 the client reports, so the server answers the
		// log-in with a message dialog instead of a player.
		server::Program.verMin = new Version(9, 0);
		try
		{
			Start();
			Commands.Run("tap GuestSignIn");
			WaitFor(() => GameObject.Find("Main Camera/Dialog/Button1"));
		}
		finally
		{
			// Reset in finally so a failed wait cannot leave every later test refused by the
			// server.
			server::Program.verMin = new Version(0, 0);
		}
		Assert.StartsWith("This version", Text("Main Camera/Dialog/Message"));
		Assert.Equal("Update", Text("Main Camera/Dialog/Button0"));
		string strLog = string.Empty;
		Action<string> log = Host.Log;
		// The log is captured only around the tap, then restored, so the platform call the Update
		// button makes can be checked.
		Host.Log = s => strLog += s + "\n";
		Commands.Run("tap Button0");
		Host.Log = log;
		Assert.Contains("Java: updateGame()", strLog);
		Assert.Null(GameObject.Find("Main Camera/Dialog"));
	}

	// ---- the answers the game reads

	[Fact]
	public void LogInAnswerFillsThePlayerTheChampionsAndTheRank()
	{
		Start();
		// The #2 line maps in order to RID 101, RP 1234, LC 2, Victory 5, Win 8, Lose 9, stars 1,
		// Purchased 4, new achievements 6, a 300 s countdown, Draw 3 and 77 used turns. The
		// champions follow under #31; the second one's picture line is empty, and no third is
		// given, which leaves slot 2 null. #32 carries the rank, and the header's last number is
		// the server revision.
		Answer("#1 1 0 7\n#2 101 1234 2 5 8 9 1 4 6 300 3 77\nKim\nkr\n#31\n# 7 2000\nLee\njp\nhttp://a\n# 8 1900\nPark\nus\n\n#32 42\n");
		player my = csGame.my;
		Assert.Equal(new object[]{ 101, 1234, 2, 5, 8, 9, 3, "Kim", "kr" }, new object[]{ my.RID, my.RP, my.LC, my.Victory, my.Win, my.Lose, my.Draw, my.Name, my.LOC });
		Assert.Equal(new object[]{ 1, 4, 6L, 300f, 77, 42, 7 }, new object[]{ csGame.nStar, my.Purchased, csCity.newAC, csGame.fLeftTimeNextTurn, csGame.nUsedTurn, csGame.nRank, csGame.nServerRevision });
		Assert.Equal(new object[]{ 7, 2000, "Lee", "jp", "http://a", 8, "Park", null }, new object[]{ csGame.champions[0].RID, csGame.champions[0].RP, csGame.champions[0].Name, csGame.champions[0].LOC, csGame.champions[0].imgURL, csGame.champions[1].RID, csGame.champions[1].Name, csGame.champions[2] });
		// A log-in answer also queues the after-handshake job.
		Assert.Contains(csGame.JOB.AFTER_HANDSHAKE, csGame.MainJob.Cast<csGame.JOB>());
	}

	[Fact]
	public void InfoAnswersSetStarsRefuseATurnAndLightAchievements()
	{
		Start();
		// The job named in the header is queued, the header's last number sets the countdown, and
		// the first number of #2 sets the stars.
		Answer("#1 3 3 " + (int)csGame.JOB.SAVE_GAMERID + " 0 1 300\n#2 2 0\nGuest\n");
		Assert.Equal(2, csGame.nStar);
		Assert.Equal(300f, csGame.fLeftTimeNextTurn);
		Answer("#1 3 2 0 0 0 -1\n#2 -1 0\nGuest\n");
		// A -1 in the header is a refused turn; the short message is the part of the not-enough
		// text between its first pair of double quotes.
		Assert.Equal(csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART).Split('"')[1], csGame.ShortMsgQue.Peek().strMessage);
		csCity.newAC = 0;
		Answer("#1 3 5 0 0 0 -1\n#2 6 2\nGuest\n");
		Assert.Equal(4L, csCity.newAC);
		// The three answers queue their jobs in the order they arrived.
		Assert.Equal(new csGame.JOB[]{ csGame.JOB.SAVE_GAMERID, csGame.JOB.SHOW_INAPPS, csGame.JOB.UPDATE_AC }, csGame.MainJob.Cast<csGame.JOB>());
	}

	[Fact]
	public void ItemAnswersSetPropertiesTheShopAndWhatWasBought()
	{
		Start();
		csGame.nStar = 3;
		csGame.iteminfos.Clear();
		// The #100 flags fill bProperty from index 0, so the fifth value of 1 sets property 4. The
		// #101 entry is item 3 with a price of 20 and is not consumable.
		Answer("#1 5 1\n#8 0 0 3\n#100 0 0 0 0 1\n#101\n# 3 1 20 1\n");
		Assert.Equal(csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART), csGame.simpleMsg);
		Assert.Equal(csGame.JOB.SIMPLE_MSG, (csGame.JOB)csGame.MainJob.Peek());
		Assert.True(csGame.bProperty[4] && !csGame.bProperty[0]);
		Assert.Equal(20, csGame.iteminfos[3].nPrice);
		Assert.False(csGame.iteminfos[3].bConsumable);
		Answer("#1 5 1\n#8 4 2 1\n");
		// In "#8 4 2 1" the numbers land as Purchased 4, the bought item 2 and 1 star.
		Assert.Equal(new int[]{ 2, 4, 1 }, new int[]{ csGame.idBought, csGame.my.Purchased, csGame.nStar });
		Assert.Equal(csText.get(csText.Type.IAP_COMPLETED), csGame.ShortMsgQue.Peek().strMessage);
	}
}
