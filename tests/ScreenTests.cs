/*
 * Runs the option, sign-in, achievement, invitation, purchase and sharing screens from the
 * program's start, against the local server and a Play Games mailbox folder that belongs to each
 * test. Platform calls end up in Host.Log, which Start collects into a queue that Logged searches
 * by prefix. Env points the game at the server and the mailbox; Start has to run before
 * InitializeGooglePlay so the mailbox is set when Play Games starts. Messages from a second local
 * user are files put into the mailbox by Post, and Until steps frames in real time while the other
 * side answers. Dispose undoes all of this, down to deleting the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Screens and platform services from the program's start (host levels and typed commands),
// against the server stand-in on 17470 and a Play Games mailbox of each test's own.
public class ScreenTests : IDisposable
{
	/// <summary>
	/// A concurrent queue, since log lines may be added off the test thread while it is being read.
	/// </summary>
	readonly ConcurrentQueue<string> log = new ConcurrentQueue<string>();
	readonly string strMailbox = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// A second client that acts as the other player in the invitation test; Dispose disconnects it
	/// as well.
	/// </summary>
	csNetwork other;		// Bob's own client

	// a returning player at the main menu (Alice on Play Games)
	void Start()
	{
		ServerFixture.Start();
		Env("127.0.0.1", strMailbox, "Alice");
		Host.Reset();
		Host.Log = s => log.Enqueue(s);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("UUID", Guid.NewGuid().ToString());
		csGame.my = new player();
		// The RID is zeroed together with the stars so a test starts with no game and no stars.
		csGame.nGameRID = csGame.nStar = 0;
		csGame.bLastConnectionValid = csGame.bPremiumVersion = false;
		Array.Clear(csGame.bProperty, 0, csGame.bProperty.Length);
		csGame.MainJob.Clear();
		csGame.LevelHistory.Clear();
		// A private static flag is cleared through reflection, so reward ads are set up again as
		// on a new device.
		typeof(csGame).GetField("bRewardAdsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);	// a new device makes its reward ads up
		csGameHelper.GetAppParameter();
		Levels.Register();
		Commands.bRealTime = false;
		Host.Start(0);
		// Called after Env and Host.Start so Play Games works on this test's mailbox.
		csGame.theGame.InitializeGooglePlay();		// on this test's mailbox
		Run("wait 4");
	}
	void SignIn( string strButton )
	{
		Run("tap " + strButton);
		// Signed in means a valid connection and an empty job queue; the extra second lets the
		// menu finish drawing.
		Until(() => csGame.bLastConnectionValid && csGame.MainJob.Count == 0);
		Run("wait 1");
	}
	public void Dispose()
	{
		// Teardown runs from the match manager down to the connections; delegates are unlinked
		// before each disconnect so no late answer reaches the next test.
		if (csRealTimeManager.Instance != null)
			csRealTimeManager.Instance.CleanUp();
		if (PlayGamesPlatform.Instance != null)
			PlayGamesPlatform.Instance.SignOut();
		foreach (csNetwork n in new csNetwork[]{ csGame.net, other }.Where(n => n != null))
		{
			n.UnlinkAllDelegates();
			n.Disconnect();
		}
		csGame.net = null;
		Host.Reset();
		Host.Log = Console.WriteLine;
		// Setting the variables to null removes them from the process.
		Env(null, null, null);
		if (Directory.Exists(strMailbox))
			Directory.Delete(strMailbox, true);
	}

	static void Env( string strServer, string strFolder, string strUser )
	{
		Environment.SetEnvironmentVariable("GAME_LOCAL_SERVER", strServer);
		Environment.SetEnvironmentVariable("GAME_PLAY_MAILBOX", strFolder);
		Environment.SetEnvironmentVariable("GAME_PLAY_USER", strUser);
	}
	static string Run( string strCommand ) { return Commands.Run(strCommand); }
	static string Text( string strPath ) { return GameObject.Find(strPath).GetComponent<TextMesh>().text; }
	static string Dialog() { return Text("Main Camera/Dialog/Message"); }
	/// <summary>
	/// Matches by prefix, so a check can name only the start of a longer line.
	/// </summary>
	bool Logged( string s ) { return log.Any(l => l.StartsWith(s)); }
	// frames, paced in real time, until bDone (10 s at most)
	static void Until( Func<bool> bDone )
	{
		Stopwatch sw = Stopwatch.StartNew();
		// One frame is run every 5 ms until the condition holds or 10 s pass; the assert after the
		// loop turns a timeout into a test failure.
		for ( ; !bDone() && sw.ElapsedMilliseconds < 10000 ; Thread.Sleep(5))
			Host.Frame(Commands.FrameTime);
		Assert.True(bDone());
	}
	// a message from Bob, a second local user, into the room's mailbox
	void Post( string strRoom, string strKind, byte[] data )
	{
		// The message is written under a .tmp name and then moved, so it shows up in the mailbox
		// only as a whole file under its final name.
		string strTemp = Path.Combine(strMailbox, Guid.NewGuid().ToString("N") + ".tmp");
		File.WriteAllBytes(strTemp, data);
		// The name is room, the signed-in user's id, the UTC ticks padded to 19 digits so names
		// sort by time, then the sender and the kind of message.
		File.Move(strTemp, Path.Combine(strMailbox, strRoom + "." + PlayGamesPlatform.Instance.GetUserId() + "." + DateTime.UtcNow.Ticks.ToString("D19") + "-1.bob." + strKind));
	}
	/// <summary>
	/// Eight bytes: the RID and then the server index, each a 4-byte int in the machine's byte
	/// order.
	/// </summary>
	static byte[] GameData( int rid, int index ) { return BitConverter.GetBytes(rid).Concat(BitConverter.GetBytes(index)).ToArray(); }

	[Fact]
	public void OptionsShowEachChangeAndAreReadBackOnTheNextStart()
	{
		Start();
		SignIn("GuestSignIn");
		Run("tap Option");
		string strOff = csText.get(csText.Type.OPT_OFF);
		Run("tap Music");
		Assert.Equal(strOff, Text("Option/Music/Text"));
		string[] views = new string[4];
		// The loop reads the text and then taps, so the fourth read follows three taps and a
		// fourth tap comes after it. Over a cycle of three views that leaves the view one step
		// past its start, the 1 the restart reads back.
		for (int i = 0 ; i < 4 ; i++, Run("tap View"))
			views[i] = Text("Option/View/Text");
		Assert.Equal(3, views.Distinct().Count());
		Assert.Equal(views[0], views[3]);
		Run("tap HeatReduce");
		// Heat reduction caps the frame rate, so it is no longer -1.
		Assert.NotEqual(-1, Application.targetFrameRate);
		Run("tap Japan");
		Assert.NotEqual(strOff, Text("Option/Music/Text"));
		Run("tap USA");
		Run("tap ChangeName");
		Assert.False(TouchScreenKeyboard.visible);
		Assert.Equal(csText.get(csText.Type.GUEST_DONTDOTHAT), Dialog());
		Run("tap Button0");
		Run("tap Report");
		Assert.True(Logged("OpenURL: mailto:support@gamestudio.example?subject=WSCC%20Issue%20Report"));
		Run("tap MainMenu");
		Assert.Equal(1, Application.loadedLevel);
		// the next start reads them from the file
		csMobileHelper.bMusic = true;
		csOption.bHeatReduce = false;
		csOption.nTypeMatching = 0;
		csGame.theGame.SilientDisconnection();
		csGame.my = new player();
		Host.Reset();
		Levels.Register();
		Host.Start(0);
		Run("wait 4");
		Assert.True(!csMobileHelper.bMusic && csOption.bHeatReduce && csOption.nTypeMatching == 1);
		// a guest not signed in yet leaves them too
		Run("tap Option");
		Run("tap MainMenu");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void GooglePlaySignInNamesThePlayerARenameReachesTheServerAndSignOutThenInAgain()
	{
		Start();
		// Sets the server index to 0, as an earlier session would have saved it.
		csGame.nServerID = 0;		// the server saved by an earlier session
		SignIn("GooglePlusSignIn");
		Assert.Equal("Alice", Text("_UI/MyInfo/Name"));
		Assert.False(Logged("Exception"));		// the picture request failed quietly
		Run("tap Option");
		Run("tap ChangeName");
		// Gets the private keyboard of the first options component, then marks it cancelled
		// through its property setter.
		object kb = typeof(csOption).GetField("keyboard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectsOfType(typeof(csOption))[0]);
		typeof(TouchScreenKeyboard).GetProperty("wasCanceled").SetValue(kb, true);	// the player cancels the keyboard
		Run("wait 0.1");
		Assert.False(Logged("Exception"));
		Run("tap ChangeName");
		Run("type Alicia");
		Run("tap MainMenu");
		string strName = null;
		// Logs in again with the same device id; the line after scene 2's numbers is the name the
		// server now holds.
		csGame.net.ReqURL("ACC_LogIn.asp?VN=1.0&UDID=" + csGame.my.UUID, src => { if (src.readScene(2)) strName = src.readNextLine(); }, false);
		Until(() => strName != null);
		Assert.Equal("Alicia", strName);
		Run("tap Option");
		Run("tap SignOut");
		// Signing out is done once the sign-in panel is showing again.
		Until(() => csMainMenu.theMain && csMainMenu.theMain.goSignIn.activeInHierarchy);
		Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
		SignIn("GooglePlusSignIn");
		Assert.Equal("Alicia", Text("_UI/MyInfo/Name"));
	}

	[Fact]
	public void AnAchievementEarnedLightsItsCityAndTheAchieveButtonListsIt()
	{
		Start();
		SignIn("GooglePlusSignIn");
		// back from leaving a review, Las Vegas is earned
		csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_REVIEW_BONUS);
		Run("tap Button0");
		int nCity = (int)csAchievement.Type.LasVegas;
		Until(() => csCity.isOpened(nCity));
		Run("wait 1");
		Transform earth = csMainMenu.goEarth.transform;
		// Only the earth's child for the earned city is active.
		Assert.Equal(new int[]{ nCity }, Enumerable.Range(0, earth.childCount).Where(i => earth.GetChild(i).gameObject.activeSelf));
		// Earned achievements are saved as a bit mask, so this city's index i stores 1 << i; an
		// index of 3 would store 8.
		Assert.Equal(1 << nCity, PlayerPrefs.GetInt("AchieveGP"));
		Run("tap Achieve");
		Assert.True(Logged("Achievements of Alice: 1\n  " + achivement.achievement_las_vegas + " unlocked"));
	}

	[Fact]
	public void AnInvitationIsCountedAcceptedAndBothPlayOnTheInvitersServer()
	{
		Start();
		int ridBob = 0;
		other = new csNetwork();
		other.Connect("127.0.0.1", 17470, null, null);
		Until(other.isConnected);
		// The second user's RID is the first number of scene 2 in its log-in answer.
		other.ReqURL("ACC_LogIn.asp?VN=1.0&UDID=" + Guid.NewGuid(), src => { if (src.readScene(2)) ridBob = src.getIntArg(0); }, false);
		// The invitation file holds the inviter's id and display name on two lines.
		File.WriteAllText(Path.Combine(strMailbox, "room1.inv"), "bob\nBob");		// Bob invites
		SignIn("GooglePlusSignIn");
		Until(() => Text("_UI/GooglePlusMultiplay/Invitation") == "1");
		// accepted, the room trades RIDs and the inviter's server index
		Until(() => Directory.GetFiles(strMailbox, "room1.bob.*.join").Length == 1);
		// The reply carries the inviter's RID and the same server index the game uses, so both
		// players end up on that server.
		Post("room1", "data", GameData(ridBob, csGame.nServerID));
		Until(() => csRealTimeManager.Instance.ridMatchOpponent == ridBob);
		other.EnterRoom(1);
		// The second client finds the match on its own connection; its callback is left empty
		// because the check is made on the game's side.
		other.FindMatch(new csNetwork.typeFindMatch{ MaxRP = 3000, MinLC = 1000, MaxLC = 1000, MatchedRID = new int[]{ -csGame.my.RID, 0, 0 } }, (p1, p2) => { });
		Until(() => Application.loadedLevel == 2);
		// Both lists are sorted, so it does not matter which side plays which colour.
		Assert.Equal(new int[]{ csGame.my.RID, ridBob }.OrderBy(n => n), new int[]{ csBoard.pCho.RID, csBoard.pHan.RID }.OrderBy(n => n));
	}

	[Fact]
	public void InvitingWantsASignedInPlayerWithStarsAndTheInviterKeepsItsServer()
	{
		Start();
		SignIn("GooglePlusSignIn");
		// A guest log-in type is refused with the don't-do-that dialog, and Button1 closes it.
		csGame.typeLogIn = csGame.LOGIN_TYPE.Anonymous;
		Run("tap GooglePlusMultiplay");
		Assert.Equal(csText.get(csText.Type.GUEST_DONTDOTHAT), Dialog());
		Run("tap Button1");
		csGame.typeLogIn = csGame.LOGIN_TYPE.GooglePlay;
		csGame.nStar = 0;
		Run("tap GooglePlusMultiplay");
		Assert.Equal(csText.get(csText.Type.PLAY_CHOICE_INFO), Dialog());
		// The dialog for zero stars is destroyed directly, and the short wait lets that take
		// effect before the next tap.
		UnityEngine.Object.Destroy(csGame.popup);
		Run("wait 0.1");
		csGame.nStar = 1;
		Run("tap GooglePlusMultiplay");
		string strInv = null;
		Until(() => (strInv = Directory.GetFiles(strMailbox, "*.inv").FirstOrDefault()) != null);
		// Bob takes it and joins; the game data is my RID and server; his server (5) is not mine
		string strRoom = Path.GetFileNameWithoutExtension(strInv);
		// Deleting the invitation stands for the other user taking it.
		File.Delete(strInv);
		Post(strRoom, "join", Encoding.UTF8.GetBytes("Bob"));
		string strData = null;
		Until(() => (strData = Directory.GetFiles(strMailbox, strRoom + ".bob.*.data").FirstOrDefault()) != null);
		// The game's own data message is its RID followed by its server index.
		Assert.Equal(GameData(csGame.my.RID, csGame.nServerID), File.ReadAllBytes(strData));
		Post(strRoom, "data", GameData(4321, 5));
		Until(() => csRealTimeManager.Instance.ridMatchOpponent == 4321);
		// The joiner's server index 5 is ignored; the inviter keeps its own.
		Assert.Equal(csGame.nServerID, csRealTimeManager.Instance.indexMatchServer);
	}

	[Fact]
	public void PurchaseStaysUnpaidNotSubscribedAndARewardVideoGrantsAStarThatPlayingWithoutSpends()
	{
		Start();
		SignIn("GuestSignIn");
		Run("tap Buy");
		Run("tap Item0");
		// The store call is made, but nothing counts as bought without the server.
		Assert.True(Logged("Java: purchase(Game, 0)") && csGame.my.Purchased == 0);
		Until(() => Logged("Java: checkSubscription(Game, 5)"));
		Run("wait 0.1");
		csMainMenu menu = csMainMenu.theMain;
		Assert.True(!csGame.bPremiumVersion && menu.PremiumAccountItem.activeSelf && !menu.PremiumAccountInfo.activeSelf);
		Assert.True(menu.AdsRemoveItemAndroid.activeSelf && !menu.AdsRemovedInfo.activeSelf);
		// as the server's item list tells of removed ads, and for a premium account
		csGame.bProperty[(int)START_PROPERTIES.RemoveAds] = csGame.bPremiumVersion = true;
		csGame.bDirty = true;
		Run("wait 0.1");
		Assert.True(!menu.AdsRemoveItemAndroid.activeSelf && menu.AdsRemovedInfo.activeSelf && menu.PremiumAccountInfo.activeSelf && !menu.PremiumAccountItem.activeSelf);
		csGame.bProperty[(int)START_PROPERTIES.RemoveAds] = csGame.bPremiumVersion = false;
		// a turn spent on the server, from 3 stars to 2
		Action spend = () =>
		{
			// Consumes one star on the server and routes the answer through the game's normal
			// handler, which updates nStar.
			csGame.net.ReqURL("INFO_Update.asp?Type=" + (int)csGameHelper.INFO_UPDATE.CONSUME + "&Param=1", csGame.theGame.OnNetwork_AckURL, true);
			Until(() => csGame.nStar == 2);
		};
		// a star short after a game: the video is offered, and watching it earns one on the server
		spend();
		// With 2 stars after spending, Start offers the reward video; watching it raises the count
		// back to 3.
		Run("tap Start");
		Assert.Equal(csText.get(csText.Type.PLAY_CHOICE_INFO), Dialog());
		Run("tap Button0");
		Until(() => csGame.nStar == 3);
		// the game it starts given up, not watching spends a star
		Until(() => Application.loadedLevel == 2);
		Run("tap Quit");
		// Giving up takes two confirmations before the game goes back to the menu.
		Run("tap Dialog/Button0");
		Run("tap Dialog/Button0");
		Until(() => Application.loadedLevel == 1 && csGame.MainJob.Count == 0);
		spend();
		Run("tap Start");
		// Declining the video with 3 stars, one spent first, leaves 1.
		Run("tap Button1");
		Until(() => csGame.nStar == 1);
	}

	[Fact]
	public void PaidAtTheStoreStaysUnpaidWithoutTheServersWord()
	{
		Start();
		SignIn("GuestSignIn");
		// The store side now reports every purchase as paid.
		AndroidJavaObject.bPaid = true;
		Run("tap Item1");
		Run("tap AdsRemoveItemAndroid");
		Run("tap PremiumAccountItem");
		Run("tap Button0");
		csGame.theGame.CheckSubscription(5);
		// once the server has answered all that (it answers in order)
		bool bDone = false;
		// The server answers requests in order, so this answer means every earlier answer has come
		// in; the short wait after it lets the game handle them.
		csGame.net.ReqURL("INFO_Update.asp?Type=0", src => bDone = true, false);
		Until(() => bDone);
		Run("wait 0.2");
		Assert.True(Logged("Java: purchase(Game, 5)"));
		Assert.Equal(0, csGame.my.Purchased);
		Assert.False(csGame.bProperty[(int)START_PROPERTIES.RemoveAds] || csGame.bPremiumVersion);
	}

	[Fact]
	public void ForumMarketAndShareReachThePlatformWithTheGamesURLs()
	{
		Start();
		SignIn("GooglePlusSignIn");
		Run("tap Forum");
		Run("tap OpenMarket");
		Run("tap Share");
		const string URL = "Java: openBrowser(http://elroro.com/MobileBBS/Login.asp?param=";
		// The parameter runs up to the first comma, and URL-safe base64 is mapped back to the
		// standard alphabet.
		string s = log.First(l => l.StartsWith(URL)).Substring(URL.Length).Split(',')[0].Replace('-', '+').Replace('_', '/');
		// Padding rounds the length up to a multiple of 4; a 10-character string becomes 12 with
		// two '='.
		Assert.Equal("8\b0\b" + csGame.my.RID + "\bAlice\ben", Encoding.UTF8.GetString(Convert.FromBase64String(s.PadRight((s.Length + 3) / 4 * 4, '='))));
		Assert.True(Logged("Java: openMarket(" + csGame.strHouseURL + ")") && Logged("Java: share()"));
	}

	[Fact]
	public void ComponentsRollTipsJumpTintAndCastShadows()
	{
		Start();
		// the tips roll on every five seconds
		csGame.theGame.ShowTips(true);
		Run("wait 0.1");
		csGame.theGame.ShowTips(true);		// shown again, as logging in does: they stay
		string[] tips = csText.get(csText.Type.TIPS_OF_DAY).Split('/');
		int i = Array.IndexOf(tips, Text("pfTips(Clone)"));
		Run("wait 5");
		// Five seconds later the next tip is shown, wrapping around: with 4 tips, the one after
		// index 3 is index 0.
		Assert.Equal(tips[(i + 1) % tips.Length], Text("pfTips(Clone)"));
		// the invitation count jumps while there are invitations, then settles
		Transform badge = csMainMenu.theMain.mtInvitation.transform;
		float y = badge.localPosition.y;
		csMainMenu.theMain.setInvitation(2);
		Run("wait 0.2");
		// With invitations pending, the badge has jumped more than 0.1 above its rest height.
		Assert.True(badge.localPosition.y > y + 0.1f);
		csMainMenu.theMain.setInvitation(0);
		Run("wait 3");
		// Once the count is 0 the badge settles back to its rest height, compared to 2 decimal
		// places.
		Assert.Equal(y, badge.localPosition.y, 2);
		// a tint fading in, a hand's shadow on the table
		GameObject lit = new GameObject("Lit");
		lit.AddComponent<MeshRenderer>();
		csSimpleColorLerp lerp = lit.AddComponent<csSimpleColorLerp>();
		lerp.onColor = Color.red;
		lerp.on = true;
		GameObject hand = new GameObject("Hand");
		hand.transform.position = new Vector3(1, 2, 0);
		csShadow shadow = hand.AddComponent<csShadow>();
		shadow.plane = new GameObject("Table").transform;
		shadow.drLight = new Vector3(0.3f, 0, -0.3f);
		shadow.Shadow = new GameObject("Shadow").transform;
		Run("wait 1");
		Color c = lerp.GetColor();
		// After one second the tint has reached pure red on every channel, within 1e-3.
		Assert.True(c.r > 0.999f && c.g < 1e-3f && c.b < 1e-3f);
		// The shadow is placed on the table along the light direction; the expected point is
		// checked within 1e-4.
		Assert.True(Vector3.Distance(new Vector3(1.66f, 0.02f, -0.66f), shadow.Shadow.position) < 1e-4f);
	}
}
