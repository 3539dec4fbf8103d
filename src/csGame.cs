/*
 * Runs the application's top-level flow as a persistent Unity object. Awake sets up options, the
 * server list and Play Games, and Update then drives the MainJob queue of JOB values that steps
 * the main menu through sign-in, server connection, the login handshake, matchmaking and game
 * start. Server replies come back through OnNetwork_AckURL, which reads the command number in
 * scene 1 and hands the reply to a parse method. Those methods update the static player state and
 * either enqueue follow-up jobs or set bDirty so the next main-menu tick refreshes the UI. Dialogs
 * made by CreateDialog report back through OnDlgReturn, keyed by DLG_TYPE, and short notices pass
 * through ShortMsgQue to on-screen spot messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SimpleJSON;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;


public class csGame : csGameHelper
{
	/// <summary>
	/// The single live server link. OnNetworkConnected sets it and Reconnect and
	/// SilientDisconnection clear it. Most request methods use it directly, so they must only run
	/// after a connection has been made.
	/// </summary>
	public static csNetwork		net = null;		// singletone
	/// <summary>
	/// Set in Awake to the newest instance. Static helpers such as CallLevel and ReturnLevel reach
	/// instance methods through it.
	/// </summary>
	public static csGame    	theGame = null;	// singletone
	/// <summary>
	/// Record id of the game in progress, taken from parseRecord. Zero means no game.
	/// UpdateGameResult zeroes it before reporting, OnStart uses zero to choose STANDBY for guests,
	/// and OnInvitationReceived declines invitations while it is non-zero.
	/// </summary>
	public static int			nGameRID = 0;
	/// <summary>
	/// Turn count taken from the login reply. UPDATE_AC compares it with nRequestReview.
	/// </summary>
	public static int			nUsedTurn = 0;
	/// <summary>
	/// Turn threshold for the review or premium prompt. When nUsedTurn reaches it, the prompt is
	/// shown and the threshold moves 10 turns ahead. It is persisted and defaults to 10.
	/// </summary>
	public static int			nRequestReview = 0;
	/// <summary>
	/// Rank remembered from before the first game report after a game starts. It is copied from
	/// nRank in UpdateGameResult and persisted under OldRank.
	/// </summary>
	public static int			nLastRank = 0;
	public static string		API_KEY = "YOUR_API_KEY";

	/// <summary>
	/// Index into servers of the server that last connected. The value -1 means unknown and makes
	/// CONNECT probe every server through FindServer. It is persisted.
	/// </summary>
	public static int			nServerID = 0;
	public static int			nServerRevision = 0;
	/// <summary>
	/// Rebuilt on every Awake. The order matters because nServerID and Server keys are indices into
	/// this list.
	/// </summary>
	public static List<Server>	servers = new List<Server>();

	/// <summary>
	/// Filled from login and update replies and reset by resetUserData. AI and local matches also
	/// place it directly on the board as the local side.
	/// </summary>
	public static player 		my = new player();
	/// <summary>
	/// Star count from server replies. When it is below 3 and the turn timer runs out, Update asks
	/// the server for a refill.
	/// </summary>
	public static int			nStar = 0;
	public static int			nRank = 0;
	/// <summary>
	/// Seconds until the next refill, set by the server. Update counts it down. Once it goes
	/// negative it stops counting until a reply sets it again.
	/// </summary>
	public static float         fLeftTimeNextTurn = 10 * 60;
	/// <summary>
	/// Stack of scene indices for back navigation. CallLevel pushes the scene being left, and
	/// ReturnLevel pops it.
	/// </summary>
	public static System.Collections.Stack LevelHistory = new System.Collections.Stack ();
	/// <summary>
	/// When true, the next UpdateGameResult saves the current rank into nLastRank once. parseRecord
	/// sets it again for each new game.
	/// </summary>
	public static bool bRefreshLastRank = true;
	public string EditorLanguage = "English";
	/// <summary>
	/// When true, a CONNECT_FAIL outside the main menu does not force a return to the menu. Loading
	/// the main menu resets it.
	/// </summary>
	public static bool bBlockReturnOnDisconnect = false;

	/// <summary>
	/// Set after a successful handshake. The first connection failure after that retries CONNECT
	/// quietly instead of showing the network-fail dialog. Every failure clears it, so only one
	/// quiet retry happens in a row.
	/// </summary>
	public static bool bLastConnectionValid = false;

	/// <summary>
	/// Parallel to nPrice: index 0..3 selects a pack size and its price.
	/// </summary>
	public static int[] 		nStars = new int[4]{10,30,50,100};
	public static int[]			nPrice = new int[4]{1000,2000,3000,5000};
	public static int			idBought = 0;

	/// <summary>
	/// Twenty flags loaded from scene 100 of an item reply. Index 4 is also set by purchase result
	/// 4, and isAdFreed checks it.
	/// </summary>
	public static bool[]		bProperty = new bool[20];
	public static bool			bPremiumVersion = false;

	/// <summary>
	/// The one dialog on screen. CreateDialog and CreateServerDialog destroy any previous popup
	/// before creating a new one.
	/// </summary>
	public static UnityEngine.GameObject popup = null;
	/// <summary>
	/// Set when the match dialog is dismissed. The next empty search reply then stops retrying and
	/// enqueues CLEAR.
	/// </summary>
	private bool bFindMatchCanceling = false;

	/// <summary>
	/// Number of FindMatch attempts in the current search, used to widen the search window. Zero
	/// means no search is running, and OnNetwork_FindMatch reads zero as cancelled.
	/// </summary>
	private int nFMTimes = 0;
	/// <summary>
	/// Command number stored in argument 0 of scene 1 of each server reply. Values without a case
	/// in OnNetwork_AckURL fall to its default branch, which logs the reply and disconnects.
	/// </summary>
	private enum ASP:int
	{
		LogIn = 1,
		Report = 2,
		UpdateInfo = 3,
		Rank = 4,
		Item = 5,
		RankResult = 6,
		RecordList = 7,
		Replay = 8,
		GooglePurchase = 10,
		ChampList = 11,
		AIPlayerList = 12,
		Error = 117,
		Version = 777,
	};
	/// <summary>
	/// Persisted as an int. UPDATE_AC compares with &gt;= GooglePlay, so the numeric order matters.
	/// </summary>
	public enum LOGIN_TYPE:int
	{
		NONE = 0,
		Anonymous = 1,
		GooglePlay = 2,
	};
	/// <summary>
	/// Passed to csDialog.Create as the dialog id and read back as nDlgID in OnDlgReturn. DLG_ASP
	/// marks dialogs built from a server reply.
	/// </summary>
	public enum DLG_TYPE : int
	{
		DLG_NETWORKFAIL = 0,
		DLG_MATCH = 1,
		DLG_MATCHFAIL = 2,
		DLG_RECOVERFAIL = 3,

		DLG_SIMPLE_TEXT = 4,
		DLG_ACHIVEMENT = 5,
		DLG_INAPP_CONFIRM = 6,
		DLG_BUY_WITH_STAR = 7,
		DLG_REQUEST_RESET = 8,
		DLG_REPLAY_OTHER = 9,

		DLG_CHOOSE_PLAY = 10,
		DLG_CHOOSE_INVITE = 11,
		DLG_REPLAY_EXPIRED,
		DLG_REVIEW_BONUS,
		DLG_WATCH_ADS_OPTION,
		DLG_WATCH_ADS_OPTION_DISABLED,
		DLG_WAIT4RESPONSE,
		DLG_LIMITED_FUNCTION,
		DLG_PREMIUM_INFO,

		DLG_ASP = 1000,
	};
	/// <summary>
	/// Work items for MainJob. In the main menu, OnMainMenu handles one per tick. In other scenes,
	/// OnDefault handles only SERVER_MSG and SIMPLE_MSG. Polling states re-enqueue IDLE_1SEC and
	/// then themselves, so they repeat about once a second until something clears the queue.
	/// </summary>
	public enum JOB : int
	{
		IDLE,
		IDLE_1SEC,
		STANDBY,
		ZOOM_EARTH,
		DISCONNECT_EARTH,
		WAIT_ANIMATION,
		SIGN_IN,
		CONNECT,
		CONNECTING,
		SOCIAL_CONNECTING,
		CONNECT_FAIL,
		HANDSHAKE,
		HANDSHAKING,
		AFTER_HANDSHAKE,
		FIND_MATCH,
		FIND_MATCH_FAIL,
		SHOW_OPPONENT,
		START_GAME,		
		RECOVER_FAIL,
		SHOW_INAPPS,
		SERVER_MSG,
		CLEAR,
		SAVE_GAMERID,
		UPDATE_AC,
		INAPP_RETURN,
		SEND_INVITATION,
		ACCEPT_INVITATION,
		WAIT_RTMP_CALLBACK,
		MULTIPLAYER_HANDSHAKE,
		READY_INVITATION,
		VIEW_REPLAY,
		SIMPLE_MSG,
	};
	/// <summary>
	/// Wrapped with Queue.Synchronized so single enqueue, dequeue and clear calls from network and
	/// platform callbacks do not collide with Update. Many callbacks call Clear before enqueuing,
	/// which replaces whatever flow was queued.
	/// </summary>
	public static Queue	MainJob = Queue.Synchronized( new Queue() );
	/// <summary>
	/// Drained every Update into spot messages. While it has items, FixedUpdate also keeps the full
	/// frame rate.
	/// </summary>
	public static Queue<csAlarmMessage> ShortMsgQue = new Queue<csAlarmMessage>();

  	/// <summary>
  	/// Display name sent at login: "Guest" for anonymous play, and the Play Games name after Google
  	/// sign-in.
  	/// </summary>
  	public static string 						myOrgName = "Guest";
	public GameObject pfWait;
	public GameObject pfTips;

	public AudioClip	sndComplete;
	public AudioClip	sndWarnning;
	public AudioClip	sndIncoming;
	public AudioClip	sndAccepted;
	public AudioClip	sndDeclined;
	public AudioClip	sndNotice;

	/// <summary>
	/// Spinner instance. IsWaiting reports its presence, and Update uses that to block buttons.
	/// </summary>
	private GameObject goWait = null;
	private GameObject goTips = null;
	/// <summary>
	/// Time the spinner was last shown. DateTime.MaxValue means it is hidden.
	/// </summary>
	private DateTime tmBlockingUI = DateTime.MaxValue;
	/// <summary>
	/// Animation that a WAIT_ANIMATION job waits on. It is set by ZOOM_EARTH and DISCONNECT_EARTH.
	/// </summary>
	private UnityEngine.Animation mCurAnim = null;
	//google play invitation incoming::resolved in csRealTimeManager
	public static Invitation	mIncomingInvitation = null;
	/// <summary>
	/// An invitation flagged for auto-accept. SIGN_IN then forces Google login, and AFTER_HANDSHAKE
	/// accepts it and clears it.
	/// </summary>
	public static Invitation	mAcceptedInvitation = null;
	/// <summary>
	/// A separate id sent in place of my.UUID when logging in anonymously.
	/// </summary>
	public static string		strGuestUUID;
	public static string		strGuestImageURL;
	/// <summary>
	/// Set once the item flags arrive and cleared by OnAccountChange. It decides whether
	/// AFTER_HANDSHAKE requests item info and whether the subscription check may run.
	/// </summary>
	private bool				bItemInfoLoaded = false;
	private bool				bPremiumVersionQueried = false;

	public delegate void OnParseASP( csTextFile src );
	/// <summary>
	/// Set when the review-bonus dialog is accepted. When the app resumes from pause, the LasVegas
	/// achievement opens once.
	/// </summary>
	private static bool		bBonusViewTriggered = false;
	/// <summary>
	/// One-shot handlers. parseRank stays set between replies, while parseRecordCB is cleared after
	/// its first use so later reports go to parseRecord.
	/// </summary>
	public static OnParseASP	parseRank = null;
	public static OnParseASP	parseRecordCB = null;
	public static LOGIN_TYPE	typeLogIn = LOGIN_TYPE.NONE;

	/// <summary>
	/// True after a successful social sign-in. If the platform later reports the user as not
	/// authenticated, OnMainMenu signs the player out.
	/// </summary>
	public static bool		bOnceSocialAuthenticated = false;
	public static OnTextMessage	cbOnTextMessage = null;
	/// <summary>
	/// Image URLs keyed by player id, filled from record replies.
	/// </summary>
	public static Dictionary<int,string>	imgURLs = new Dictionary<int,string>();
	public static Dictionary<string,Texture>	imgCache = new Dictionary<string,Texture>();

	/// <summary>
	/// Location strings keyed by player id, filled from scene 52 of record replies.
	/// </summary>
	public static Dictionary<int, string>	LOCs = new Dictionary<int, string>();

	/// <summary>
	/// Shop items keyed by id. An id already present is never replaced.
	/// </summary>
	public static Dictionary<int, ShopItem>	iteminfos = new Dictionary<int, ShopItem>();
	/// <summary>
	/// Three slots filled from scene 31 of the login reply.
	/// </summary>
	public static player[]		champions = new player[3];
	/// <summary>
	/// AI player id mapped to rating. If it is empty after a handshake, the list is requested.
	/// TryEnterAIMode picks opponents from it.
	/// </summary>
	public static Dictionary<int,int>			AIPlayerRPs = new Dictionary<int, int>();

	/// <summary>
	/// Defaults that scene 30 of the login reply can replace.
	/// </summary>
	public static string strHouseApp = "Chess\nPremier";
	public static string strHouseURL = "elroro.game.wjc4e.Google";
	static bool	bCreated = false;	// protection from android excessive calling.
	/// <summary>
	/// Runs for every instance. One-time setup is guarded by bCreated, while theGame, the dialog
	/// callback and the server list are redone each time.
	/// </summary>
	void Awake()
	{
		// Keeps network callbacks and timers running while the app is in the background.
		Application.runInBackground = true;
		// Keeps this object, and the handlers registered on it, alive across scene loads.
		DontDestroyOnLoad(gameObject);

		//static variable protection
		if (bCreated == false)
		{
			bCreated = true;
			GetAppParameter();
			csOption.load();
			infoTexts = csText.get(csText.Type.INFO_TEXT).Split('/');
			InitializeGooglePlay();
		}

		// Resets any pause left by a previous scene.
		Time.timeScale = 1;

		theGame = this;
		csSimpleTextView.setCallBack(OnEventResult);

		// Clearing first prevents duplicate entries when Awake runs again.
		servers.Clear();
		if (bLocal)
		{
			servers.Add(new Server("Local", LOCAL_SERVER));
		}
		else
		{
			servers.Add(new Server("East Asia", "east-asia.gameserver.example"));
			servers.Add(new Server("North\nAmerica", "north-america.gameserver.example"));
			servers.Add(new Server("Europe", "europe.gameserver.example"));
		}
	}
	/// <summary>
	/// Persists the choice and starts the matching flow: NONE goes back to STANDBY and anything
	/// else begins SIGN_IN.
	/// </summary>
	public void OnSelectLogin(LOGIN_TYPE login)
	{
		typeLogIn = login;
		saveUserData();
		MainJob.Enqueue( typeLogIn == LOGIN_TYPE.NONE ? JOB.STANDBY : JOB.SIGN_IN);
	}
	/// <summary>
	/// On success it switches to the UI thread to read the profile and start the image lookup,
	/// which enqueues CONNECT when it finishes. On failure it resets the login type and replaces
	/// the queue with CONNECT_FAIL, which also drops the SOCIAL_CONNECTING poll.
	/// </summary>
	public void DoGooglePulsLogin()
	{
		Social.localUser.Authenticate((bool bSigned) => 
		{
			bOnceSocialAuthenticated = bSigned;
    		if (bSigned)
			{
				RunOnUIThread(() => 
				{
					myOrgName = PlayGamesPlatform.Instance.GetUserDisplayName() ;
					my.imgURL = PlayGamesPlatform.Instance.GetUserImageUrl();
					StartCoroutine(GetProfileImgURL(PlayGamesPlatform.Instance.GetAccessToken()));
				});
			}
			else
			{
				typeLogIn = LOGIN_TYPE.NONE;
				MainJob.Clear();
				MainJob.Enqueue(JOB.CONNECT_FAIL);
			}
		});        
		
	}
	
	/// <summary>
	/// Ids starting with "g" use the access-token form of the query. If no token was passed, it
	/// waits up to about 10 seconds (0.1 s steps) for one. A non-default image URL has its "?sz=50"
	/// size raised to 256. The queue is always replaced with CONNECT at the end, so a failed lookup
	/// only leaves the image URL as it was.
	/// </summary>
	public IEnumerator GetProfileImgURL(string authToken)
	{
		string strID = PlayGamesPlatform.Instance.GetUserId();
		string strURL;
		if (strID.StartsWith("g"))
		{
			if (authToken == null)
			{
				float tWait = 0;
				while(PlayGamesPlatform.Instance.GetAccessToken() == null && tWait < 10)
				{
					yield return new WaitForSeconds(0.1f);
					tWait += 0.1f;
				}
				authToken = PlayGamesPlatform.Instance.GetAccessToken();
			}
			strURL = "https://www.googleapis.com/plus/v1/people/me?access_token=" + authToken + "&";
		}
		else
		{
			strURL = "https://www.googleapis.com/plus/v1/people/" + strID + "?";
		}
		strURL += "fields=image&key=" + API_KEY;

		var header = new Dictionary<string, string> ();
		var www = new WWW (strURL, null, header);
		yield return www;
		if (www.error == null)
		{
			var json = JSON.Parse (www.text);
			if (!json ["image"] ["isDefault"].AsBool)
			{
	         	my.imgURL = ((string)(json ["image"] ["url"])).Replace("?sz=50", "?sz=256");
			}
		}
		MainJob.Clear();
		MainJob.Enqueue(JOB.CONNECT); 	
	}


	public delegate void OnInvited( int nInvitation );
	/// <summary>
	/// Does nothing unless both the social layer and Play Games report authentication, and in that
	/// case no callback runs. A null invitation array counts as zero. The menu badge is updated on
	/// the UI thread, but cb is called directly from the Play Games callback.
	/// </summary>
	public void IsThereInvitation( OnInvited cb )
	{
		if (Social.localUser.authenticated && PlayGamesPlatform.Instance.IsAuthenticated())
		{
			PlayGamesPlatform.Instance.RealTime.GetAllInvitations((Invitation[] invites) => 
			{
				if (csMainMenu.theMain)
				{
					RunOnUIThread(()=>
					{
						csMainMenu.theMain.setInvitation(invites == null ? 0 : invites.Length);
					});
				}
				if (cb != null)
					cb((invites != null) ? invites.Length : 0);
			});
		}
	}

	/// <summary>
	/// Saves login NONE first, clears the notification handler so the disconnect raises no notice,
	/// then resets the profile, empties history and reloads the main menu.
	/// </summary>
	public void OnSignOut()
	{
		if (Social.localUser.authenticated && PlayGamesPlatform.Instance.IsAuthenticated())
			PlayGamesPlatform.Instance.SignOut();

		OnSelectLogin(LOGIN_TYPE.NONE);
		if (net != null)
		{
			net.cbNotification = null;
			net.Disconnect();
		}
		resetUserData();
		LevelHistory.Clear();
		Application.LoadLevel((int)STEP.MAINMENU);
	}
	/// <summary>
	/// Unlinks the old link's delegates before disconnecting so its callbacks cannot clear the new
	/// queue. Nulling net makes CONNECT build a fresh link after the earth animation finishes.
	/// </summary>
	public void Reconnect()
	{
		if (net != null)
		{
			net.UnlinkAllDelegates();
			net.Disconnect();
		}
		net = null;
		MainJob.Clear();
		MainJob.Enqueue(JOB.DISCONNECT_EARTH);
		MainJob.Enqueue(JOB.WAIT_ANIMATION);
		MainJob.Enqueue(JOB.CONNECT);
	}
	/// <summary>
	/// Registers OnInvitationReceived as the invitation handler. Awake calls this once, guarded by
	/// bCreated.
	/// </summary>
	public void InitializeGooglePlay()
	{
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
			.WithInvitationDelegate(OnInvitationReceived)
				.Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.DebugLogEnabled = false;
		
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}
	/// <summary>
	/// Only for authenticated Google players. Premium players are topped up with stars first, then
	/// the queue plays the zoom, waits for it and sends an invitation.
	/// </summary>
	public void OnStartInvite()
	{
		if (typeLogIn != LOGIN_TYPE.GooglePlay || !PlayGamesPlatform.Instance.IsAuthenticated())
			return;
		PremiumAccountStarControl();
		MainJob.Enqueue(JOB.ZOOM_EARTH);
		MainJob.Enqueue(JOB.WAIT_ANIMATION);
		MainJob.Enqueue(JOB.SEND_INVITATION);
	}
	/// <summary>
	/// Auto-accept invitations are stored for AFTER_HANDSHAKE. Others are stored and announced only
	/// when no game is in progress, and are declined while a game is running.
	/// </summary>
	public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept )
	{
		if (shouldAutoAccept)
		{
			mAcceptedInvitation = invitation;
		}
		else if (nGameRID == 0)
		{
			mIncomingInvitation = invitation;
			ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.GP_MATCH_INCOMING), theGame.sndIncoming));
		}
		else
		{
			if (PlayGamesPlatform.Instance != null)
				PlayGamesPlatform.Instance.RealTime.DeclineInvitation(invitation.InvitationId);
		}

	}
	public bool IsWaiting()
	{
		return goWait != null;
	}
    /// <summary>
    /// With bInternal false, base.ShowWait may handle the request and return true, and the local
    /// spinner is skipped. Otherwise the spinner is created or destroyed on the UI thread, its
    /// start time is recorded, and false is returned.
    /// </summary>
    public bool ShowWait( bool bShow, bool bInternal = true )
    {
    	if (bInternal == false && base.ShowWait(bShow))
			return true;
		RunOnUIThread(() => 
		{
	    	if (bShow)
	    	{
				tmBlockingUI = DateTime.UtcNow;
	    		if (!goWait)
					goWait = (GameObject)Instantiate(pfWait);
	    	}
	    	else
	    	{
				tmBlockingUI = DateTime.MaxValue;
				if (goWait)
	    			Destroy(goWait);
	    	}
		});
    	return false;
    }
    /// <summary>
    /// Example: with the default limit of 30, a spinner shown 31 seconds ago returns true. A hidden
    /// spinner always returns false.
    /// </summary>
    public bool DoesUIBlockTooMuch( int limitSec = 30 )
    {
    	if (tmBlockingUI == DateTime.MaxValue)
			return false;
		return DateTime.UtcNow.Subtract( tmBlockingUI ).TotalSeconds > limitSec;
    }
    /// <summary>
    /// Creates the tips object only if none exists and destroys it only if one exists, so repeated
    /// calls are harmless.
    /// </summary>
    public void ShowTips(bool bShow)
    {
    	if (!goTips && bShow)
    	{
    		goTips = (GameObject)Instantiate(pfTips);
    		goTips.transform.position = new Vector3(0,-3.5f,0);
    	}
    	else if (goTips && !bShow)
    	{
    		Destroy(goTips);
    	}
    }

	private static bool bRewardAdsInitialized = false;
	/// <summary>
	/// The native call is made once per process, tracked by a static flag.
	/// </summary>
	public static void IninitializeRewardAds()
	{
		if (!bRewardAdsInitialized)
		{
			bRewardAdsInitialized = true;
			MakeJavaCall("makeupVideoAds");
		}
	}
	/// <summary>
	/// For premium players, clearing bPremiumVersionQueried makes the next dirty main-menu tick
	/// check the subscription again. The ad itself shows only when isAdFreed is false.
	/// </summary>
	public override void ShowFullScreen()
	{
		if (bPremiumVersion)
			bPremiumVersionQueried = false;
		if (!isAdFreed())
			base.ShowFullScreen();
	}
	/// <summary>
	/// Hiding always passes through, while showing is skipped for ad-free players.
	/// </summary>
	public override void ShowBanner(bool bShow)
	{
		if (!isAdFreed() || !bShow)
			base.ShowBanner(bShow);
	}
	public override void ShowNativeAds(bool bShow, int left, int top)
	{
		base.ShowNativeAds(!isAdFreed() && bShow, left, top);
	}
	public override void ShowRewardVideo(bool bReset)
	{
		base.ShowRewardVideo(bReset);
	}
	/// <summary>
	/// On the UI thread, it asks the server to add one heart and re-enters room 1, whose
	/// OnEnterRoom callback starts a new search.
	/// </summary>
	public void EarnReward()
	{
		RunOnUIThread(() =>
		{
			ShowWait(true, true);
			net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.HEART + "&Param=1", OnNetwork_AckURL, true);
			net.EnterRoom(1, OnEnterRoom);
		});
	}

	/// <summary>
	/// Mutes all audio while the app lacks focus.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		AudioListener.volume = focus ? 1 : 0;
	}
	/// <summary>
	/// Gives up a running board game, declines a pending invitation (clearing the field first),
	/// then disconnects.
	/// </summary>
	void OnApplicationQuit()
	{
		if (csBoard.theBoard != null)
		{
			csBoard.theBoard.QuitGame(csBoard.QUIT_TYPE.GIVEUP);
		}
		if (PlayGamesPlatform.Instance != null && mIncomingInvitation != null)
		{
			string strTemp = mIncomingInvitation.InvitationId;
			mIncomingInvitation = null;
			PlayGamesPlatform.Instance.RealTime.DeclineInvitation(strTemp);
		}

		if (net != null)
			net.Disconnect();
	}
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus && bBonusViewTriggered)
		{
			bBonusViewTriggered = false;
			csAchievement.Open( csAchievement.Type.LasVegas );
		}
	}
	/// <summary>
	/// Loads the persisted profile. The guest image is one of 1033 numbered files chosen by the
	/// guest id hash: for example, a hash of -2070 gives -2070 % 1033 = -4, so file 4. nServerID
	/// defaults to -1 so the first connect probes every server. Returns true only when a UUID was
	/// stored.
	/// </summary>
	static public bool getUserData()
	{
		my.UUID = PlayerPrefs.GetString("UUID", string.Empty);
		strGuestUUID = PlayerPrefs.GetString("GuestUUID", string.Empty);
		strGuestImageURL = "http://www.elroro.example/ms4/" + Mathf.Abs(strGuestUUID.GetHashCode() % 1033) + ".jpg";
		nServerID = PlayerPrefs.GetInt("ServerID", -1);
		csCity.status = PlayerPrefs.GetInt("AchieveGP", 0);
		typeLogIn = (LOGIN_TYPE)PlayerPrefs.GetInt("NewLogInType", (int)LOGIN_TYPE.NONE);

		nRequestReview = PlayerPrefs.GetInt("RequestReview", 10);
		nLastRank = PlayerPrefs.GetInt("OldRank", 0);
		csOption.load();
		infoTexts = csText.get(csText.Type.INFO_TEXT).Split('/');
		return my.UUID != string.Empty;
	}
	/// <summary>
	/// Missing ids are generated and existing ones are kept. Android, or a Unity version string
	/// comparing at or above "4.2.1", uses the device identifier; otherwise a random GUID is used.
	/// One RETAIL_MODE adds a prefix. Stats go back to a fresh guest with rating 1000, the login
	/// type becomes NONE, and everything is saved.
	/// </summary>
	static public void resetUserData()
	{
		if (my.UUID == string.Empty)
		{
			if (Application.platform == RuntimePlatform.Android || Application.unityVersion.CompareTo("4.2.1") >= 0)
				my.UUID = SystemInfo.deviceUniqueIdentifier;
			else
				my.UUID = System.Guid.NewGuid().ToString();
			if (RETAIL_MODE == RetailMode.LormeTec)
				my.UUID = "AD-" + my.UUID;
		}
		if (strGuestUUID == string.Empty)
		{
			strGuestUUID = System.Guid.NewGuid().ToString();
			if (RETAIL_MODE == RetailMode.LormeTec)
				strGuestUUID = "AD-" + strGuestUUID;
		}
		my.Name = csText.get(csText.Type.GUEST);
		my.imgURL = string.Empty;
		my.image = null;
		my.Win = 0;
		my.Lose = 0;
		my.Victory = 0;
		my.Purchased = 0;
		my.RP = 1000;
		my.UsedStar = 0;
		csCity.status = 0;
		typeLogIn = LOGIN_TYPE.NONE;
		saveUserData();
	}
	/// <summary>
	/// PlayerPrefs.Save writes to disk at once rather than waiting for a normal quit.
	/// </summary>
	static public void saveUserData()
	{
		PlayerPrefs.SetString("UUID",my.UUID);
		PlayerPrefs.SetString("GuestUUID",strGuestUUID);
		PlayerPrefs.SetInt("ServerID",nServerID);
		PlayerPrefs.SetInt("AchieveGP", (int)csCity.status);
		PlayerPrefs.SetInt("NewLogInType",(int)typeLogIn);
		PlayerPrefs.SetInt("RequestReview",nRequestReview);
		PlayerPrefs.SetInt("OldRank", nLastRank);
		PlayerPrefs.Save();
	}
	// infomation text through earth scene

	public static string[]	infoTexts = null;
	/// <summary>
	/// Once true, the current search ends in an AI match as soon as no search request is pending.
	/// </summary>
	private bool			bAIMode = false;
	/// <summary>
	/// Number of FindMatch requests still awaiting OnNetwork_FindMatch. TryEnterAIMode waits until
	/// it reaches zero.
	/// </summary>
	private int				nFindPending = 0;

	/// <summary>
	/// Seconds during which OnMainMenu takes no job. IDLE_1SEC sets it to 1, and connection and
	/// login replies reset it to 0.
	/// </summary>
	public static float		tmJobBlock = 0f;

	/// <summary>
	/// Does nothing while a CONNECT_FAIL is queued. A live link goes straight to HANDSHAKE. With no
	/// login, or a guest with no game and no accepted invitation, it goes to STANDBY; anything else
	/// goes to SIGN_IN. Example: a guest with nGameRID 5 gets SIGN_IN so the game can be recovered.
	/// </summary>
	public void OnStart()
	{
		tmJobBlock = 0;
		if (MainJob.Contains(JOB.CONNECT_FAIL))
			return;
		MainJob.Enqueue( (net != null && net.isConnected()) ? JOB.HANDSHAKE : (typeLogIn == LOGIN_TYPE.NONE || (nGameRID == 0 && mAcceptedInvitation == null && (typeLogIn == LOGIN_TYPE.Anonymous))) ? JOB.STANDBY : JOB.SIGN_IN);
	}

	/// <summary>
	/// Matchmaking criteria reused across attempts. MatchedRID is reallocated at each login.
	/// </summary>
	private static csNetwork.typeFindMatch fmcon = new csNetwork.typeFindMatch();


	//level management helper
	public static void CallLevel(int nLevel, bool bAsync = false)
	{
		// Ignores a request for the scene already loaded. The current scene is pushed so
		// ReturnLevel can go back, and the wait spinner stays up until the main menu load hides
		// it.
		if (Application.loadedLevel == nLevel)
			return;
		theGame.ShowWait(true, true);
		LevelHistory.Push (Application.loadedLevel);
		if (bAsync)
			Application.LoadLevelAsync(nLevel);
		else
			Application.LoadLevel(nLevel);
	}
	/// <summary>
	/// Pushes a scene so the next ReturnLevel goes there, skipping it if it is already on top.
	/// parseRecord uses this to show the ceremony after a victory.
	/// </summary>
	public static void InsertNextLevel( int nLevel )
	{
		if (LevelHistory.Count == 0 || (int)LevelHistory.Peek() != nLevel)
			LevelHistory.Push(nLevel);
	}
	/// <summary>
	/// Requires a non-empty history, since Stack.Peek throws on an empty stack.
	/// </summary>
	public static int GetParentLevel()
	{
		return (int)LevelHistory.Peek();
	}
	/// <summary>
	/// The plus button shows only on the option scene, and native ads are hidden everywhere except
	/// the main menu. The game scene gets 30 seconds of full frame rate and other non-menu scenes
	/// keep it indefinitely. The main menu keeps whatever countdown is running.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
	 	ShowPlusButton(level == (int)STEP.OPTION, (int)(Screen.width*0.05f), (int)(Screen.height*0.04f));
		if (level != (int)STEP.MAINMENU)
			ShowNativeAds(false, 0, 0);
		switch(level)
		{
		case (int)STEP.MAINMENU:
			if (theGame)
				theGame.ShowWait(false, true);
			bBlockReturnOnDisconnect = false;
			break;
		case (int)STEP.GAME:
			tAccelated = 30;
			break;
		default:
			tAccelated = float.MaxValue;
			break;
		}
	}
	//User Initialed Return
	public static void ReturnLevel()
	{
		// Falls back to the main menu when history is empty.
		theGame.ShowWait(true, true);
		Application.LoadLevel(LevelHistory.Count > 0 ? (int)LevelHistory.Pop() : (int)STEP.MAINMENU);
	}
	public static void ReturnLevelWithADs()
	{
		// Same as ReturnLevel but without the spinner, and a full-screen ad is requested after the
		// load call.
		Application.LoadLevel(LevelHistory.Count > 0 ? (int)LevelHistory.Pop() : (int)STEP.MAINMENU);
		theGame.ShowFullScreen();
	}
	//screen accelation control. this helps reducing heating.
	public static void SetFullFrameRate(float tMinimum)
	{
		// Only extends the countdown and never shortens it: with 10 seconds left, a request for 3
		// keeps 10.
		tAccelated = Mathf.Max(tMinimum, tAccelated);
	}
	/// <summary>
	/// With heat reduction on, it runs at 45 fps while the countdown is positive and 8 fps
	/// otherwise, and writes the setting only when it changes. With heat reduction off, vsync is
	/// disabled and the rate is left unlimited (-1).
	/// </summary>
	public static void UpdateFrameRate()
	{
		if (csOption.bHeatReduce)
		{
			int n = (tAccelated > 0 ? 45 : 8);
			if (Application.targetFrameRate != n)
			{
				QualitySettings.vSyncCount = 0;
				Application.targetFrameRate = n;
			}
		}
		else
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = -1;
		}
	}
	// managing screen acceleation - following physics updates
	static float tAccelated = 30f;
	/// <summary>
	/// Counts the full-rate window down, clamped at zero. Pending notices extend it to at least 5
	/// seconds and a new tap or click to at least 3.
	/// </summary>
	void FixedUpdate()
	{
		tAccelated -= Time.deltaTime;
		// if countdown is negative, reset to zero
		if (tAccelated < 0)
			tAccelated = 0;
		//some app message is in queue.
		if (ShortMsgQue.Count > 0)
			SetFullFrameRate(5);
		//check user interacts.
		if (IsKeyDowned())
			SetFullFrameRate(3);
		UpdateFrameRate();
	}
	/// <summary>
	/// True only on the frame a press begins (mouse, Fire1 or a new touch), not while it is held.
	/// </summary>
	public static bool IsKeyDowned()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1"))
			return true;
		foreach( Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began)
				return true;
		}
		return false;
	}

	//regular ticking - heart/internet connection displaying is one of the duties.
    public override void Update()
    {
    	// Order per frame: base tick, turn timer, scene-specific job handling, then notices, then
    	// button blocking while the spinner is up.
    	base.Update();
       	if (fLeftTimeNextTurn >= 0)
       	{
       		fLeftTimeNextTurn -= Time.deltaTime;
			//block infinity increasing
	       	if (fLeftTimeNextTurn < 0 && nStar < 3 && net != null && net.isConnected())
	       		UpdateTurn();
       	}

       	switch(Application.loadedLevel)
       	{
       	case (int)STEP.MAINMENU:
       		OnMainMenu();
       		break;
       	default:
			OnDefault();
			break;
       	}
       	while(ShortMsgQue.Count > 0)
       	{
			csSpotMessage.Create(ShortMsgQue.Dequeue(), 5);
       	}
		csSimpleButton.block = IsWaiting();
    }
    /// <summary>
    /// Outside the main menu, any queued CONNECT_FAIL sends the player back to the menu unless
    /// bBlockReturnOnDisconnect is set. Only SERVER_MSG or SIMPLE_MSG at the head is handled and
    /// removed; any other job stays queued for the main menu.
    /// </summary>
    private void OnDefault()
    {
       	if (MainJob.Count > 0)
       	{
			if (MainJob.Contains(JOB.CONNECT_FAIL) && bBlockReturnOnDisconnect == false)
			{
				MainJob.Clear();
				LevelHistory.Clear();
				Application.LoadLevel((int)STEP.MAINMENU);
				return;
			}
			if (MainJob.Count <= 0)
				return;
			switch((JOB)MainJob.Peek())
			{
			case JOB.SERVER_MSG:
				ShowTips(false);
				ShowWait(false,true);
				CreateServerDialog(aspMsg);
				MainJob.Dequeue();
				break;
			case JOB.SIMPLE_MSG:
				CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, simpleMsg);
				MainJob.Dequeue();
				break;
			}
       	}
    }

	/// <summary>
	/// Text for the SIMPLE_MSG job; set it before enqueuing the job.
	/// </summary>
	public static string simpleMsg;
    /// <summary>
    /// Forces item info, ranking data and subscription status to reload for the new account.
    /// </summary>
    void OnAccountChange()
    {
    	bItemInfoLoaded = false;
		csDlgRanking.rankASP = null;
		bPremiumVersionQueried = false;
    }

    /// <summary>
    /// Connects to every server at once. nInstance counts outstanding attempts, and the first
    /// success becomes net while later successes are disconnected. Failures decrement the count,
    /// and only when it reaches zero is failure reported. Example with three servers: if two fail
    /// and one succeeds, the count stops at 1 and no failure is reported.
    /// </summary>
    private void FindServer()
    {
		for (int i = 0 ; i < servers.Count ; i++)
		{
			csNetwork new_net = new csNetwork();
			csNetwork.nInstance++;
			new_net.nServerKey = i;
			new_net.Connect( servers[i].ip, 17470, (bool bConnected, csNetwork link) =>
			{
				if (bConnected)
				{
					if (net != null)
						link.Disconnect();
					else
					{
						link.SetCallBacks(OnNetworkConnected, OnSystemNotify);
						link.cbTalk = OnNetwork_Talk;
						link.cbNotification = this.AlarmMessage;
						OnNetworkConnected(true, link);
					}
				}
				else
				{
					csNetwork.nInstance--;
					if (csNetwork.nInstance == 0)
					{
						OnNetworkConnected(false, null);
					}
				}
			}, null);
		}
    }

    /// <summary>
    /// Skipped while tmJobBlock is running. A WAIT_ANIMATION at the head is held until mCurAnim
    /// stops, then one job is taken and handled. When the queue is empty, a pending incoming
    /// invitation starts the accept flow. After that come the dirty-UI refresh and detection of a
    /// lost social sign-in.
    /// </summary>
    private void OnMainMenu()
    {
		tmJobBlock -= Time.deltaTime;
		if (tmJobBlock >= 0)
			return;

		if (MainJob.Count > 0 && (JOB)MainJob.Peek() == JOB.WAIT_ANIMATION)
		{
			if (mCurAnim != null && mCurAnim.isPlaying)
				return;
			MainJob.Dequeue();
		}
		if (MainJob.Count > 0)
		{
			JOB todo = (JOB)MainJob.Dequeue();
			switch(todo)
			{
			case JOB.STANDBY:
	    		ShowWait(false, true);
				csMainMenu.StandBy();
				csMainMenu.theMain.showSignIn(true);
				break;
			case JOB.SIGN_IN:
				// A pending CONNECTING poll means a connection is already under way, so this
				// sign-in is dropped.
				if (MainJob.Contains(JOB.CONNECTING))
					break;
				csMainMenu.LockEarth(0,false);
				csMainMenu.theMain.showSignIn(false);
				// An auto-accepted invitation needs Play Games, so the login type is forced to
				// Google.
				if (mAcceptedInvitation != null)
					typeLogIn = LOGIN_TYPE.GooglePlay;

				OnAccountChange();
				switch(typeLogIn)
				{
				case LOGIN_TYPE.Anonymous:
					myOrgName = "Guest";
					my.Name = "Guest";
					my.imgURL = strGuestImageURL;
					MainJob.Enqueue(JOB.CONNECT);
					break;
				case LOGIN_TYPE.GooglePlay:
					bOnceSocialAuthenticated = false;
					my.imgURL = string.Empty;
					// If the platform is not yet signed in, a SOCIAL_CONNECTING poll is queued
					// while authentication runs, and GetProfileImgURL later replaces it with
					// CONNECT.
					if (!Social.localUser.authenticated)
					{
						MainJob.Enqueue(JOB.SOCIAL_CONNECTING);
						ShowTips(true);
						DoGooglePulsLogin();
					}
					else
						MainJob.Enqueue(JOB.CONNECT);
					break;
				}
				break;
			case JOB.CONNECT:
				if (popup != null)
					Destroy(popup);
				csMainMenu.setInfoText(infoTexts[0] + "..." );
				ShowTips(true);
				MainJob.Enqueue(JOB.IDLE_1SEC);
				MainJob.Enqueue(JOB.CONNECTING);
				// Resetting nInstance here means any later connect failure leaves it at zero, so
				// OnNetworkConnected forgets the server and the next CONNECT probes all of them.
				ShortMsgQue.Clear();
				csNetwork.nInstance = 0;
				// C# keeps the sign of a remainder, so -1 % 3 is -1. That is why the
				// unknown-server case goes to FindServer before servers is indexed.
				int new_server = nServerID % servers.Count;
				// A chosen real-time opponent pins the server to the one recorded for that match.
				if (csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0)
				{
					new_server = csRealTimeManager.Instance.indexMatchServer;
				}
				else if (nServerID == -1)
				{
					FindServer();
					break;
				}
				if (net == null)
					net = new csNetwork();
				net.SetCallBacks(OnNetworkConnected, OnSystemNotify);
				net.cbTalk = OnNetwork_Talk;
				net.nServerKey = new_server;
				net.Connect( servers[new_server].ip, 17470, OnNetworkConnected, this.AlarmMessage );
				break;
			case JOB.CONNECTING:
			case JOB.SOCIAL_CONNECTING:
				if (net == null || !net.isConnected())
				{
					// The dots animate with time: seconds % 3 of 0, 1 and 2 give Substring(2), (1)
					// and (0), that is ".", ".." and "...". The social poll uses info text 8, and
					// the plain connect poll uses text 0.
					csMainMenu.setInfoText(infoTexts[todo == JOB.SOCIAL_CONNECTING?8:0] + "...".Substring(2 - ((int)Time.time % 3)));
					csMainMenu.LockEarth(UnityEngine.Random.Range(0, 20), false);
					MainJob.Enqueue(JOB.IDLE_1SEC);
					MainJob.Enqueue(JOB.CONNECTING);
				}
				break;
			case JOB.CONNECT_FAIL:
				ClearMainMenu();
				csMainMenu.setInfoText(infoTexts[1]);
				ShowTips(false);
				ShowWait(false, true);
				// A signed-in player either gets one quiet retry after a previously valid
				// connection or the network-fail dialog. A player who is not signed in returns to
				// standby after a second.
				if (typeLogIn != LOGIN_TYPE.NONE)
				{
					if (bLastConnectionValid)
						MainJob.Enqueue(JOB.CONNECT);
					else
						CreateDialog(DLG_TYPE.DLG_NETWORKFAIL, null);
				}
				else
				{
					MainJob.Enqueue(JOB.IDLE_1SEC);
					MainJob.Enqueue(JOB.STANDBY);
				}
				bLastConnectionValid = false;
				break;
			// Starts the connect animation and sends the login request. Name and image URL are
			// sent URL-safe Base64, the social id is added only for signed-in non-guests, and
			// CHAMP=2 is added only when no game is in progress. The LogIn reply clears the queue
			// and enqueues AFTER_HANDSHAKE, which ends the HANDSHAKING poll.
			case JOB.HANDSHAKE:
				//start connect animation
	    		MainJob.Enqueue(JOB.HANDSHAKING);
	    		ShowAnimation("_Scene", "EarthConnect", true);
	    		csMainMenu.LockEarth(-1, false);
				csMainMenu.setInfoText(infoTexts[2]);
				net.SetLocale();
				net.EnterRoom(0);
				// Clears any board disconnect handler left from a previous match.
				net.cbDisconnect = null;
				
				string strFB = "&Name=" + csTextFile.StringToBase64URLSafe(myOrgName) + "&URL=" + csTextFile.StringToBase64URLSafe(my.imgURL);
				string strUUID = typeLogIn == LOGIN_TYPE.Anonymous ? strGuestUUID : my.UUID;
				if (typeLogIn != LOGIN_TYPE.Anonymous && Social.localUser.authenticated)
				{
					strFB += "&FID=" + Social.localUser.id;
				}
				if (nGameRID == 0)
				{
					strFB += "&CHAMP=2";
				}
				ShowTips(true);
				net.ReqURL("ACC_LogIn.asp?UDID=" + strUUID 
					+ "&TM=" + MARKET
					+ "&VN=" + VERSION_NAME 
					+ "&LOC=" + ISOCOUNTRY 
					+ strFB
					, OnNetwork_AckURL, true);
				break;
			case JOB.HANDSHAKING:
				csMainMenu.setInfoText(infoTexts[2] + "...".Substring(2 - ((int)Time.time % 3)));
				MainJob.Enqueue(JOB.IDLE_1SEC);
				MainJob.Enqueue(JOB.HANDSHAKING);
				break;
			case JOB.AFTER_HANDSHAKE:
				bLastConnectionValid = true;
				saveUserData();
				if (!bItemInfoLoaded)
				{
					RequestItemInfos();
				}
				if (AIPlayerRPs.Count == 0)
				{
					RequestAIList();
				}
				ShowTips(false);
        		ShowWait(false, true);
				// Three outcomes: a chosen real-time opponent goes straight to room 1 for
				// matchmaking, a stored auto-accept invitation is accepted, and otherwise the menu
				// is cleared and achievements and invitations are refreshed.
				if (csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0)
				{
					net.EnterRoom(1, OnEnterRoom);
				}
				else
				{
					if (mAcceptedInvitation != null)
					{
						csRealTimeManager.AcceptInvitation(mAcceptedInvitation.InvitationId);
						mAcceptedInvitation = null;
						ShowAnimation("_Scene", "EarthZoom", true);
						csMainMenu.setInfoText(infoTexts[4]);
					}
					else
					{
						ShowAnimation("_UI", "Main_Clear", false);
						csMainMenu.setInfoText(null);
						MainJob.Enqueue(JOB.UPDATE_AC);
						MainJob.Enqueue(JOB.READY_INVITATION);
					}
				}
				break;
			case JOB.SHOW_INAPPS:
				if (!csOption.bVideoAds)
					CreateDialog(DLG_TYPE.DLG_WATCH_ADS_OPTION_DISABLED, null);
				else
					ShowAnimation("_UI", "InApps", true);
				break;
			// Only blocks job handling for one second, and the next queued job runs after that.
			case JOB.IDLE_1SEC:
				tmJobBlock = 1f;
				break;
			case JOB.FIND_MATCH:
				FindMatch();
				break;
			case JOB.FIND_MATCH_FAIL:
				Destroy(popup);
				popup = null;
				CreateDialog(DLG_TYPE.DLG_MATCHFAIL, null);
				break;
			// Clearing bDirty here skips the main-menu refresh while the game scene loads.
			case JOB.START_GAME:
				saveUserData();
				CallLevel((int)STEP.GAME, false);
				bDirty = false;
				break;
			// Drops the unrecoverable game and any real-time session, returns to room 0 and saves
			// before telling the player.
			case JOB.RECOVER_FAIL:
				nGameRID = 0;
				nFMTimes = 0;
				if (csRealTimeManager.Instance != null)
					csRealTimeManager.Instance.CleanUp();
				if (net != null)
					net.EnterRoom(0);
				csMainMenu.setInfoText(null);
				saveUserData();
				CreateDialog(DLG_TYPE.DLG_RECOVERFAIL, null);
				break;
			case JOB.CLEAR:
				if (popup != null)
				{
					Destroy(popup);
					popup = null;
				}
				// Uses net without a check, so CLEAR must only be queued while connected.
				net.EnterRoom(0);
				nFMTimes = 0;
				ShowTips(false);
        		ShowWait(false, true);
				csMainMenu.setInfoText(null);
				ShowAnimation("_UI", "Main_Clear", false);
				ShowAnimation("_Scene", "EarthZoom", false);
	    		csMainMenu.LockEarth(-1, false);
				MainJob.Enqueue(JOB.WAIT_ANIMATION);
				MainJob.Enqueue(JOB.READY_INVITATION);
				break;
			case JOB.READY_INVITATION:
				net.EnterRoom(0);
				IsThereInvitation(null);
				break;
			case JOB.SAVE_GAMERID:
				saveUserData();
				break;
			case JOB.SERVER_MSG:
				CreateServerDialog(aspMsg);
				break;
			case JOB.SIMPLE_MSG:
				CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, simpleMsg);
				break;
			// Applies only to Google players. UpdateAC always returns true. The review dialog
			// takes priority until the LasVegas achievement is open, then the premium dialog is
			// used for non-premium players. Both need the turn threshold reached, zero stars and
			// no popup. Example: 12 turns used against a threshold of 10 shows the dialog and
			// moves the threshold to 22.
			case JOB.UPDATE_AC:
				if (typeLogIn >= LOGIN_TYPE.GooglePlay)
				{
					if (UpdateAC())
					{
						csMainMenu.LockEarth(-1, false);
        				bDirty = true;
						if (!csAchievement.IsOpened(csAchievement.Type.LasVegas) && nUsedTurn >= nRequestReview && nStar == 0 && popup == null)
						{
							nRequestReview = nUsedTurn + 10;
							saveUserData();
							CreateDialog(DLG_TYPE.DLG_REVIEW_BONUS, null);
						}
						else if (!bPremiumVersion && nUsedTurn >= nRequestReview && nStar == 0 && popup == null)
						{
							nRequestReview = nUsedTurn + 10;
							saveUserData();
							CreateDialog(DLG_TYPE.DLG_PREMIUM_INFO, null);
						}
					}
				}
				break;
			case JOB.INAPP_RETURN:
				ShowAnimation("_UI", "InApps", false);
				ShowWait(false, true);
				bDirty = true;
				break;
			case JOB.ZOOM_EARTH:
				ShowAnimation("_UI", "Main_Clear", true);
				mCurAnim = ShowAnimation("_Scene", "EarthZoom", true);
				break;
			case JOB.DISCONNECT_EARTH:
				ShowAnimation("_UI", "Main_Clear", true);
				mCurAnim = ShowAnimation("_Scene", "EarthConnect", false);
				break;
			// With no pending invitations it enters room -888 and opens the invitation screen;
			// otherwise it accepts from the inbox. The callback enqueues directly from the Play
			// Games callback.
			case JOB.SEND_INVITATION:
				IsThereInvitation((int n) => 
				{
					if (n == 0)
					{
						net.EnterRoom(-888);
						csRealTimeManager.CreateWithInvitationScreen();
						MainJob.Enqueue(JOB.WAIT_RTMP_CALLBACK);
					}
					else
						MainJob.Enqueue(JOB.ACCEPT_INVITATION);
				});
				break;
			case JOB.ACCEPT_INVITATION:
				net.EnterRoom(-888);
				csRealTimeManager.AcceptFromInbox ();
				MainJob.Enqueue(JOB.WAIT_RTMP_CALLBACK);
				break;
			// Polls while the real-time manager exists and stops once it is gone.
			case JOB.WAIT_RTMP_CALLBACK:
				if (csRealTimeManager.Instance != null)
				{
					MainJob.Enqueue(JOB.IDLE_1SEC);
					MainJob.Enqueue(JOB.WAIT_RTMP_CALLBACK);
					csMainMenu.setInfoText(infoTexts[5] + "...".Substring(2 - ((int)Time.time % 3)));
					csMainMenu.LockEarth(UnityEngine.Random.Range(0, 20), false);
				}
				break;
			// Once the room is connected it sends game data. If the opponent is already known, it
			// searches in room 1 when both are on the recorded server, or reconnects otherwise so
			// CONNECT can switch to indexMatchServer. Until then it polls each second.
			case JOB.MULTIPLAYER_HANDSHAKE:
				if (csRealTimeManager.Instance != null)
				{
					if (PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
					{
						csRealTimeManager.Instance.SendGameData(null);
						if (csRealTimeManager.Instance.ridMatchOpponent != 0)
						{
							if (csRealTimeManager.Instance.indexMatchServer == nServerID)
								net.EnterRoom(1, OnEnterRoom);
							else
								Reconnect();
							break;
						}
					}
					MainJob.Enqueue(JOB.IDLE_1SEC);
					MainJob.Enqueue(JOB.MULTIPLAYER_HANDSHAKE);
				}
				break;
			}
		}
		else
		{
			if (mIncomingInvitation != null)
			{
				if (net != null && net.isConnected())
				{
					mIncomingInvitation = null;
					MainJob.Enqueue(JOB.ZOOM_EARTH);
					MainJob.Enqueue(JOB.WAIT_ANIMATION);
					MainJob.Enqueue(JOB.ACCEPT_INVITATION);
				}
			}
		}
		// Refreshes the player panel once per dirty period. The first dirty tick after item info
		// loads also checks subscription type 5 a single time.
		if (bDirty)
		{
			ShowWait(false, true);
			csMainMenu.theMain.UpdateMyInfo();
			if (bItemInfoLoaded && !bPremiumVersionQueried)
			{
				bPremiumVersionQueried = true;
				CheckSubscription(5);

			}
			bDirty = false;
		}
		// Detects a social sign-in lost outside the app, ends any real-time session, signs out and
		// drops all queued work.
		if (bOnceSocialAuthenticated && !Social.localUser.authenticated)
		{
			bOnceSocialAuthenticated = false;
			if (csRealTimeManager.Instance != null)
				csRealTimeManager.Instance.CleanUp();
			OnSignOut();
			MainJob.Clear();
		}
    }
    /// <summary>
    /// Plays Main_Clear only when the camera sits at x 0 and reverses EarthConnect only when the
    /// earth is enlarged, so each animation runs only from the matching state.
    /// </summary>
    void ClearMainMenu()
    {
		if (Camera.main.transform.localPosition.x == 0)
		{
	        ShowAnimation("_UI", "Main_Clear", true);
	    }
		if (csMainMenu.IsEarthEnlarged())
		{
    		ShowAnimation("_Scene", "EarthConnect", false);
    	}
    	csMainMenu.LockEarth(-1, false);
    }

    /// <summary>
    /// Walks csCity.newAC one bit at a time, bit i meaning city i. A city not yet open is opened,
    /// saved and locked onto, and every open city visited is lit on the earth. Example: newAC 0b101
    /// visits cities 0, 1 and 2 and opens 0 and 2, and the loop stops after the highest set bit.
    /// Always returns true.
    /// </summary>
    public bool UpdateAC()
    {
    	int i = 0;
    	long newOne = csCity.newAC;
    	csEarth earth = null;
    	if (csMainMenu.goEarth != null)
		{
			earth = csMainMenu.goEarth.GetComponent<csEarth>();
		}
    	while(newOne != 0)
    	{
			if ((newOne & 1) == 1)
			{
				if (!csCity.isOpened(i))
				{
					csCity.setOpen(i);
					saveUserData();
					csMainMenu.LockEarth(i,true);
				}
			}
			if (earth != null)
			{
				if (csCity.isOpened(i))
					earth.EnlightenCity(i);
			}
			newOne >>= 1;
			i++;
    	}
    	return true;
    }

	/// <summary>
	/// Keeps one popup by destroying the previous one. args holds the message first and then the
	/// button labels, so nResult 0 in OnDlgReturn matches the first label. Timed match dialogs use
	/// nTimer -1 and append a two-number time template. Types without a case, such as
	/// DLG_CHOOSE_INVITE, create nothing and return null, but the old popup is still destroyed.
	/// </summary>
	public csDialog CreateDialog(DLG_TYPE type, string strMsg = null)
	{
		if (popup)
			Destroy(popup);
		string[] args = null;
		int nTimer = 0;
		switch(type)
		{
		case DLG_TYPE.DLG_NETWORKFAIL:
			args = new string[3]{csText.get(csText.Type.DLG_NETWORKFAIL),csText.get(csText.Type.QUIT_GAME), csText.get(csText.Type.RECONNECT)};
			break;
		case DLG_TYPE.DLG_MATCH:
			nTimer = -1;
			if (csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0)
			{
				args = new string[2]{csText.get(csText.Type.GP_MATCH_STARTING) + "\n{1:00}:{0:00}", csText.get(csText.Type.CANCEL)};
			}
			else
				args = new string[2]{string.Format(csText.get(csText.Type.DLG_MATCH), csText.get(csText.Type.ENDING_ROUND1 + my.LC)) + "\n{1:00}:{0:00}", csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_MATCHFAIL:
			args = new string[2]{csText.get(csText.Type.DLG_MATCHFAIL),csText.get(csText.Type.OK)};
			break;
		case DLG_TYPE.DLG_RECOVERFAIL:
			args = new string[2]{csText.get(csText.Type.DLG_RECOVERY_FAIL),csText.get(csText.Type.OK)};
			break;
		case DLG_TYPE.DLG_SIMPLE_TEXT:
		case DLG_TYPE.DLG_ACHIVEMENT:
			args = new string[2]{strMsg, csText.get(csText.Type.OK)};
			break;
		case DLG_TYPE.DLG_INAPP_CONFIRM:
		case DLG_TYPE.DLG_BUY_WITH_STAR:
		case DLG_TYPE.DLG_REQUEST_RESET:
		case DLG_TYPE.DLG_REPLAY_OTHER:
			args = new string[3]{strMsg, csText.get(csText.Type.OK), csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_REPLAY_EXPIRED:
			args = new string[4]{strMsg, csText.get(csText.Type.OK), csText.get(csText.Type.OPT_VIDEOADS), csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_CHOOSE_PLAY:
			args = new string[3]{csText.get(csText.Type.PLAY_CHOICE_INFO), csText.get(csText.Type.PLAY_WATCH), csText.get(csText.Type.PLAY_NOTWATCH)};
			break;
		case DLG_TYPE.DLG_WATCH_ADS_OPTION:
			args = new string[3]{strMsg, csText.get(csText.Type.PLAY_WATCH), csText.get(csText.Type.PLAY_NOTWATCH)};
			break;
		case DLG_TYPE.DLG_WATCH_ADS_OPTION_DISABLED:
			args = new string[4]{csText.get(csText.Type.REWARD_ADS_DISABLED), csText.get(csText.Type.OK), csText.get(csText.Type.BUY_STAR),csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_REVIEW_BONUS:
			args = new string[3]{csText.get(csText.Type.LEAVE_MSG_BONUS), csText.get(csText.Type.OK), csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_PREMIUM_INFO:
			args = new string[3]{csText.get(csText.Type.PREMIUM_ACCOUNT_INFO), csText.get(csText.Type.OK), csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_WAIT4RESPONSE:
			nTimer = -1;
			args = new string[2]{csText.get(csRealTimeManager.Instance.bInvitation ? csText.Type.GP_MATCH_STARTING : csText.Type.GP_MATCH_WAIT) + "\n{1:00}:{0:00}", csText.get(csText.Type.CANCEL)};
			break;
		case DLG_TYPE.DLG_LIMITED_FUNCTION:
			args = new string[3]{csText.get(csText.Type.GUEST_DONTDOTHAT), csText.get(csText.Type.GP_SIGNOUT), csText.get(csText.Type.CANCEL)};
			break;
		}
		if (args != null)
		{
			popup = csDialog.Create((int)type, args, this, Vector3.zero, false, nTimer);
			popup.transform.parent = Camera.main.transform;
			// Parented to the main camera 6 units ahead so it stays in view.
			popup.transform.localPosition = new Vector3(0,0,6);
			return popup.GetComponent<csDialog>();
		}
		return null;
	}
	/// <summary>
	/// Holds an error reply until the SERVER_MSG job shows it.
	/// </summary>
	private static csTextFile aspMsg;
	/// <summary>
	/// Cancels board dialogs and calls OnCorrupt on the board. The message joins scenes 1 and 10,
	/// and button labels come from scene 11 split on '/' or newlines. The reply is attached to the
	/// dialog so doCommand can read each button's command from it.
	/// </summary>
	private void CreateServerDialog( csTextFile asp )
	{
		if (popup)
			Destroy(popup);
		if (csBoard.theBoard != null)
		{
			csBoard.theBoard.CancelDialogs();
			csBoard.theBoard.OnCorrupt();
		}
		ShowWait(false, true);
		System.Collections.ArrayList	list = new System.Collections.ArrayList();
		string strAll = string.Empty;
		if (asp.readScene(1))
			strAll = asp.readWholeSceneText() + "\n";
		if (asp.readScene(10))
			strAll += asp.readWholeSceneText();
		list.Add( strAll );
		asp.readScene(11);
		list.AddRange( asp.readWholeSceneText().Trim().Split('/', '\n') );

		popup = csDialog.Create((int)DLG_TYPE.DLG_ASP, list.ToArray(), this, Vector3.zero, false, 0);
		popup.transform.parent = Camera.main.transform;
		popup.transform.localPosition = new Vector3(0,0,6);
		popup.GetComponent<csDialog>().asp = asp;
	}
	/// <summary>
	/// nResult 0 is the first button in CreateDialog's labels. Returns true except when the
	/// match-fail or recover-fail dialog is confirmed, which instead clears the menu and re-enters
	/// room 0.
	/// </summary>
	public override bool OnDlgReturn(csDialog dialog)
	{
		switch((DLG_TYPE)dialog.nDlgID)
		{
		case DLG_TYPE.DLG_MATCH:
			ShowWait(true, true);
			// The open search is not stopped here; the next empty search reply sees this flag and
			// enqueues CLEAR.
			bFindMatchCanceling = true;
			break;
		case DLG_TYPE.DLG_MATCHFAIL:
		case DLG_TYPE.DLG_RECOVERFAIL:
			if (dialog.nResult == 0)
			{
				MainJob.Clear();
				MainJob.Enqueue(JOB.CLEAR);
				if (csRealTimeManager.Instance != null)
					csRealTimeManager.Instance.CleanUp();
				net.EnterRoom(0, OnEnterRoom);
				return false;
			}
			break;
		case DLG_TYPE.DLG_WAIT4RESPONSE:
			if (dialog.nResult == 0)
			{
				MainJob.Clear();
				MainJob.Enqueue(JOB.CLEAR);
				if (csRealTimeManager.Instance != null)
					csRealTimeManager.Instance.CleanUp();
			}
			break;
		case DLG_TYPE.DLG_NETWORKFAIL:
			switch(dialog.nResult)
			{
			case 0:
				Application.Quit();
				break;
			case 1:
				MainJob.Clear();
				// Reconnect restarts from sign-in, or from standby when no login is chosen.
				MainJob.Enqueue(typeLogIn == LOGIN_TYPE.NONE ? JOB.STANDBY : JOB.SIGN_IN);
				break;
			}
			break;
		case DLG_TYPE.DLG_ASP:
			doCommand(dialog.asp, dialog.nResult);
			break;
		case DLG_TYPE.DLG_ACHIVEMENT:
			MainJob.Enqueue(JOB.UPDATE_AC);
			break;
		case DLG_TYPE.DLG_SIMPLE_TEXT:
			bDirty = true;
			csMainMenu.LockEarth(-1, false);
			break;
		case DLG_TYPE.DLG_INAPP_CONFIRM:
			if (dialog.nResult == 0)
				MakeMoney(dialog.nParam);
			break;
		case DLG_TYPE.DLG_BUY_WITH_STAR:
		case DLG_TYPE.DLG_REQUEST_RESET:
			if (dialog.nResult == 0)
				PurchaseWithHeart(dialog.nParam);
			break;
		case DLG_TYPE.DLG_REPLAY_OTHER:
			if (dialog.nResult == 0)
			{
				ShowWait(true, true);
				UseTurn(JOB.VIEW_REPLAY, 1); 	
			}
			break;
		case DLG_TYPE.DLG_REPLAY_EXPIRED:
			switch(dialog.nResult)
			{
			case 0:
				PurchaseWithHeart(dialog.nParam);
				break;
			case 1:
				ShowRewardVideo(false);
				break;
			}
			break;
		case DLG_TYPE.DLG_CHOOSE_PLAY:
			switch(dialog.nResult)
			{
			case 0:
				ShowRewardVideo(true);
				break;
			case 1:
				if (MainJob.Count == 0)
					UseTurn(JOB.FIND_MATCH, 1, false);
				break;
			}
			break;
		case DLG_TYPE.DLG_WATCH_ADS_OPTION:
			if (dialog.nResult == 0)
				ShowRewardVideo(true);
			break;
		case DLG_TYPE.DLG_WATCH_ADS_OPTION_DISABLED:
			switch(dialog.nResult)
			{
			case 0:
				csOption.bVideoAds = true;
				csOption.save();
				break;
			case 1:
				ShowAnimation("_UI", "InApps", true);
				break;
			}
			break;
		case DLG_TYPE.DLG_CHOOSE_INVITE:
			switch(dialog.nResult)
			{
			case 0:
				ShowRewardVideo(true);
				break;
			default:
				break;
			}
			break;
		case DLG_TYPE.DLG_REVIEW_BONUS:
			if (dialog.nResult == 0)
			{
				bBonusViewTriggered = true;
				// Runs UpdateGame; the LasVegas achievement opens when the app next resumes from
				// pause.
				UpdateGame();
			}
			break;
		case DLG_TYPE.DLG_PREMIUM_INFO:
			if (dialog.nResult == 0)
			{
				MakeMoney(5);
			}
			break;
		case DLG_TYPE.DLG_LIMITED_FUNCTION:
			if (dialog.nResult == 0)
			{
				OnSelectLogin(LOGIN_TYPE.NONE);
				if (net != null)
				{
					net.cbNotification = null;
					net.Disconnect();
				}
			}
			break;
		}
	  	return true;
	}
	
	/// <summary>
	/// Result codes from the simple text view: -999 quits, 998 resets the profile and goes back,
	/// 999 goes back. Always returns false.
	/// </summary>
	public static bool	OnEventResult( int nResult, csTextFile src )
	{
		switch(nResult)
		{
		case -999:
			Application.Quit();
			break;
		case 998:
			resetUserData();
			ReturnLevel();
			break;
		case 999:
			ReturnLevel();
			break;
		}
		return false;
	}


  	/// <summary>
  	/// The button's command is read from the reply's integer argument at the button index. Command
  	/// 777 runs UpdateGame, 888 does nothing, and -1 quits only when no board is active.
  	/// </summary>
  	private void doCommand(  csTextFile asp, int idButton )
	{
		int command = asp.getIntArg(idButton);
		switch(command)
		{
		case 777:
			UpdateGame();
			break;
   		case 888:
   			break;
		case -1:
			if (csBoard.theBoard == null) Application.Quit();
			break;
		}
	}
	/// <summary>
	/// Premium players below 3 stars ask the server to add 3 before searching or inviting.
	/// </summary>
	public void PremiumAccountStarControl()
	{
		if (bPremiumVersion && nStar < 3 && net != null)
		{
			net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.HEART + "&Param=3", OnNetwork_AckURL, true);
		}
	}

	/// <summary>
	/// Ad-free when property 4 is owned, fewer than 3 games are played, or premium. Example: 1 win
	/// and 1 loss total 2, so the player is ad-free.
	/// </summary>
	public bool	isAdFreed()
	{
		return bProperty[4] || my.Win+my.Draw+my.Lose < 3 || bPremiumVersion;
	}

	public override void MakeMoney(int nItemType)
	{
		// Enters room -888 before the purchase starts, as the invitation flows do before handing
		// control elsewhere.
		net.EnterRoom(-888); 
		base.MakeMoney(nItemType);
	}
	/// <summary>
	/// Fields are split on backspace: [1] is the item index and [0] and [2] are passed as the JSON
	/// and signature. Negative indices are ignored.
	/// </summary>
	public void GoogleInAppResult( string strComposition )
	{
		string[] comps = strComposition.Split('\b');
		int n = int.Parse(comps[1]);
		if (n >= 0)
			GoogleUpdatePurchased( n, comps[0], comps[2], false );
	}
	/// <summary>
	/// Fields: [0] type, [1] result, [2] and [3] JSON and signature. Only type 5 is handled. A true
	/// result is sent to the server check-only, and a false one clears premium status at once.
	/// </summary>
	public void GoogleSubscriptionResult( string strComposition )
	{
		string[] comps = strComposition.Split('\b');
		int		n = int.Parse(comps[0]);
		bool	bResult = bool.Parse(comps[1]);
		if (n == 5)
		{
			if (bResult)
			{
				GoogleUpdatePurchased( n, comps[2], comps[3], true );
			}
			else
			{
				bPremiumVersion = false;
				if (csMainMenu.theMain)
    				csMainMenu.theMain.UpdateMyInfo();
			}
		}
	}

	public void GoogleUpdatePurchased( int n, string json, string sig, bool bCheckOnly )
	{
		ShowWait(true, true);
		// The reply arrives as the GooglePurchase command, whose parser hides the spinner.
		net.ReqURL( "Google_Purchase.asp?Type=" + n + "&CHKONLY=" + (bCheckOnly ? 1 : 0) + "&JSON=" + csTextFile.StringToBase64URLSafe(json) + "&SIG=" + csTextFile.StringToBase64URLSafe(sig) + "&TM=" + MARKET, OnNetwork_AckURL, true );		
	}


	public void OnPurchaseComplete(string strMessage)
	{
		ShortMsgQue.Enqueue(new csAlarmMessage(strMessage, sndComplete));
	}
	/// <summary>
	/// Re-enters room 0, then result 0..3 adds 10, 30, 50 or 100 to Purchased and reports it with
	/// the matching nPrice. Example: "2" adds 50 at price 3000. Result 4 sets property 4. The shop
	/// closes in every case.
	/// </summary>
	private void dighehsqjfdjTek(string strReturn)
	{
		net.EnterRoom(0);
		int n = int.Parse(strReturn);
		if (n >= 0 && n < 4)
		{
			int[] reps = new int[]{10, 30, 50, 100};
			my.Purchased += reps[n];
	      	UpdatePurchased( reps[n],  nPrice[n] );
			csAchievement.Open( csAchievement.Type.Cairo );
		}
		if (n == 4)
		{
			bProperty[4] = true;
		}
    	ShowAnimation("_UI", "InApps", false);
    	if (csMainMenu.theMain)
    		csMainMenu.theMain.UpdateMyInfo();
	}
	/// <summary>
	/// Sets premium status for type 5 straight from the result flag, without a server check.
	/// </summary>
	public void rnehrrufrhk(string strComposition)
	{
		string[] comps = strComposition.Split('\b');
		int n = int.Parse(comps[0]);
		bool bResult = bool.Parse(comps[1]);
		if (n == 5)
		{
			bPremiumVersion = bResult;
			if (csMainMenu.theMain)
				csMainMenu.theMain.UpdateMyInfo();
		}
	}
	private void TapJoyResult(string strReturn)
	{
		CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, strReturn);
	}
	/// <summary>
	/// Adds the earned count and reports it with price 0.
	/// </summary>
	private void TapJoyEarn(string strReturn)
	{
		int n = int.Parse(strReturn);
		my.Purchased += n;
		UpdatePurchased(n, 0 );
    	if (csMainMenu.theMain)
    		csMainMenu.theMain.UpdateMyInfo();
    	ShowAnimation("_UI", "InApps", false);
	}
	/// <summary>
	/// Raised by parsers when player data changes and consumed once by OnMainMenu.
	/// </summary>
	public static bool bDirty = true;

	/// <summary>
	/// Replaces the queue. On success it records the server index and starts the handshake. On
	/// failure with no attempts outstanding it forgets the server, so the next CONNECT probes all
	/// servers.
	/// </summary>
	public void OnNetworkConnected(bool bConnected, csNetwork instance)
	{
		net = instance;
		tmJobBlock = 0;
		MainJob.Clear();
		if (bConnected)
		{
			nServerID = instance.nServerKey;
			MainJob.Enqueue(JOB.HANDSHAKE);
		}
		else
		{
			if (csNetwork.nInstance == 0)
				nServerID = -1;
			MainJob.Enqueue(JOB.CONNECT_FAIL);
		}
	}
	/// <summary>
	/// Only notice type 1 is handled. A parameter of 0 or less disconnects at once; a positive one
	/// warns with whole minutes, so 150 seconds shows 2.
	/// </summary>
	public void OnSystemNotify(csNetwork.typeNotify msg)
	{
		switch(msg.nNotifyType)
		{
		case 1:
			if (msg.nParam1 <= 0)
			{
				Debug.Log("Disconnect:Server Down:");
				if (net != null)
					net.Disconnect();
			}
			else
			{
				ShortMsgQue.Enqueue(new csAlarmMessage(string.Format(csText.get(csText.Type.SERVER_DOWN), msg.nParam1/60), sndWarnning));
			}
			break;
		}
	}
	public void AlarmMessage(string strMessage)
	{
		ShortMsgQue.Enqueue(new csAlarmMessage(strMessage, null));
	}

	// contents talk

	public static Queue	netMsgs = Queue.Synchronized(new Queue());
	/// <summary>
	/// Filled by OnNetwork_Talk from network callbacks. Both are wrapped with Queue.Synchronized,
	/// and netMsgs is cleared when a match begins.
	/// </summary>
	public static Queue	netVoice = Queue.Synchronized(new Queue());

	/// <summary>
	/// Voice is queued only when the voice option is on, binary data is queued as a notify record,
	/// and text goes to the handler only when it comes from another player.
	/// </summary>
	public void OnNetwork_Talk(int idFrom, csNetwork.ContentsType type, byte[] src)
	{
		switch(type)
		{
		case csNetwork.ContentsType.Audio:
			if (csOption.bVoice)
				netVoice.Enqueue(new VoiceMessage(idFrom, src));
			break;
		case csNetwork.ContentsType.Binary:
			netMsgs.Enqueue( new csNetwork.typeNotify(src) );
			break;
		case csNetwork.ContentsType.Text:
			if (cbOnTextMessage != null && idFrom != my.RID)
				cbOnTextMessage( idFrom, src );
			break;
		}
	}

	//url for server
	public void OnNetwork_AckURL( csTextFile src )
	{
		// Replies without scene 1 are ignored. The command in argument 0 selects the parser, and
		// an unknown command is logged and disconnects the link.
		if (src.readScene(1))
		{
			ASP command = (ASP)src.getIntArg(0);
			switch(command)
			{
			// Clearing the queue ends the HANDSHAKING poll, and zeroing tmJobBlock lets
			// AFTER_HANDSHAKE run on the next tick.
			case ASP.LogIn:
				parseLogIn(src);
				tmJobBlock = 0;
				MainJob.Clear();
				MainJob.Enqueue(JOB.AFTER_HANDSHAKE);
				break;
			case ASP.UpdateInfo:
				parseInfo(src);
				break;
			case ASP.Item:
				parseItemUpdate(src);
				break;
			case ASP.GooglePurchase:
				parseGooglePurchase(src);
				break;
			case ASP.Report:
				if (parseRecordCB != null)
				{
					parseRecordCB(src);
					parseRecordCB = null;
				}
				else
					parseRecord( src );
				break;
			case ASP.RankResult:
				if (parseRank != null)
					parseRank( src );
				break;
			case ASP.AIPlayerList:
				parseAIList( src );
				break;
			// Replaces all queued work with the message, which both OnMainMenu and OnDefault
			// display.
			case ASP.Error:
				aspMsg = src;
				MainJob.Clear();
				MainJob.Enqueue(JOB.SERVER_MSG);
				break;
			default:
				Debug.LogError("Unknown Scene Key :" + command + "\n" + src);
				net.Disconnect();
				break;
			}
		}
	}
	/// <summary>
	/// The server revision is read from scene 1. Scene 2 holds the name and location lines and
	/// twelve numbered fields in a fixed order. Scene 20 gives three matched ids, scene 30 the
	/// house app and link (spaces become newlines), scene 31 one champion per following scene, and
	/// scene 32 the rank. Win and victory thresholds open achievements. bDirty is set only when
	/// scene 2 is present.
	/// </summary>
	private void parseLogIn( csTextFile src )
	{
		nServerRevision = src.getIntArg(2);
		if(src.readScene(2))
		{
			my.Name = src.readNextLine();
			my.LOC = src.readNextLine();
			my.RID = src.getIntArg(0);
			my.RP = src.getIntArg(1);
			my.LC = src.getIntArg(2);
			my.Victory = src.getIntArg(3);
			my.Win = src.getIntArg(4);
			my.Lose = src.getIntArg(5);
			nStar = src.getIntArg(6);
			my.Purchased = src.getIntArg(7);
			csCity.newAC = src.getLongArg(8);
			fLeftTimeNextTurn = src.getIntArg(9);
			my.Draw = src.getIntArg(10);
			nUsedTurn = src.getIntArg(11);
			fmcon.MatchedRID = new int[3];
			if (src.readScene(20))
			{
				for(int i = 0 ; i < 3 ; i++)
					fmcon.MatchedRID[i] = src.getIntArg(i);
			}

			if (my.Win >= 10)
				csAchievement.Open( csAchievement.Type.Rio );
			if (my.Win >= 100)
				csAchievement.Open( csAchievement.Type.Sydney );
			if (my.Win >= 1000)
				csAchievement.Open( csAchievement.Type.Beijing );
			if (my.Victory >= 10)
				csAchievement.Open( csAchievement.Type.Ayutthaya );
			if (my.Victory >= 100)
				csAchievement.Open( csAchievement.Type.Newyork);
			if (src.readScene(30))
			{
				string tmp = src.readNextLine();
				if (tmp != null && tmp.Length > 0)
				{
					strHouseApp = tmp.Replace(' ','\n');
					strHouseURL = src.readNextLine();
				}
			}
			if (src.readScene(31))
			{
				int i = 0;
				while(src.readNextScene())
				{
					champions[i] = new player();
					champions[i].RID = src.getIntArg(0);
					champions[i].RP = src.getIntArg(1);
					champions[i].Name = src.readNextLine();
					champions[i].LOC = src.readNextLine();
					champions[i].imgURL = src.readNextLine();
					i++;
				}
			}
			if (src.readScene(32))
			{
				nRank = src.getIntArg(0);
			}
			bDirty = true;
		}
	}
	/// <summary>
	/// Scene 1 holds the update kind, follow-up job, purchases, stars and timer; scene 2 holds two
	/// longs. For turn and consume updates, a non-negative first long is the new star count and a
	/// negative one means too few hearts. Achievement updates XOR old and new to find changed bits:
	/// old 0b0011 and new 0b0111 add 0b0100 to newAC.
	/// </summary>
	private void parseInfo( csTextFile src )
	{
		int what = src.getIntArg(1);
		JOB idFollowing = (JOB)src.getIntArg(2);
		my.Purchased = src.getIntArg(3);
		nStar = src.getIntArg(4);
		fLeftTimeNextTurn = src.getIntArg(5);
		if(!src.readScene(2))
			return;
		long newAC = src.getLongArg(0);
		long oldAC = src.getLongArg(1);
		bDirty = true;
		switch(what)
		{
		case (int)INFO_UPDATE.NAME:
			my.Name = src.readNextLine();
			break;
		case (int)INFO_UPDATE.TURN:
		case (int)INFO_UPDATE.CONSUME:
			if (newAC >= 0 )
			{
				nStar = (int)newAC;
				if (idFollowing != JOB.IDLE)
				{
					switch(idFollowing)
					{
					// A follow-up search starts right away through room 1 instead of the queue.
					// The return leaves bDirty false, so the menu is not refreshed while
					// searching.
					case JOB.FIND_MATCH:
						nFMTimes = 0;
						nGameRID = 0;
						bDirty = false;
						net.EnterRoom(1, OnEnterRoom);
						return;
					}
					MainJob.Enqueue(idFollowing);
				}
			}
			else
			{
				// Shows only the part of the text between its first two double quotes, then opens
				// the shop.
				ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART).Split('"')[1], sndWarnning));
				MainJob.Enqueue(JOB.SHOW_INAPPS);
			}
			bDirty = true;
			break;
		case (int)INFO_UPDATE.IAP:
			bDirty = true;
			break;
		case (int)INFO_UPDATE.ACH:
			if (oldAC != newAC)
			{
				csCity.newAC |= newAC ^ oldAC;
				bDirty = true;
				MainJob.Enqueue(JOB.UPDATE_AC);
			}
			break;
		}
	}
	public void OnShortageOfHeart()
	{
		ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART).Split('"')[1], sndWarnning));
	}
	/// <summary>
	/// Argument 1 selects the record kind and argument 2 is the game id. Kind 1 starts a new game,
	/// kind 2 reports a finished one, and kind 3 recovers a game: scene 49 present means the game
	/// can resume, absent means it cannot. Scene 52, when present, adds location and image for each
	/// listed player.
	/// </summary>
	public void parseRecord( csTextFile src )
	{
		int what = src.getIntArg(1);
		nGameRID = src.getIntArg(2);
		switch(what)
		{
		case 1:
			if (src.readScene(48))
			{
				while(src.readNextScene())
				{
					int idPlayer = src.getIntArg(0);
					player pFound = csBoard.GetPlayer(src.getIntArg(0));
					if (pFound != null)
					{
						pFound.Win = src.getIntArg(1);
						pFound.Draw = src.getIntArg(2);
						pFound.Lose = src.getIntArg(3);
						pFound.Victory = src.getIntArg(4);
						pFound.RP = src.getIntArg(5);
						pFound.imgURL = src.readNextLine();
						pFound.Name = src.readNextLine();
					}
					else
					{
						imgURLs[idPlayer] = src.readNextLine();
					}
				}

				// shuffle pCho and pHan when pHan is opponent.
				if (csBoard.playerHan == csBoard.PLAYER_TYPE.AI && csBoard.pHan.RP < csBoard.pCho.RP)
				{
					player tmp = csBoard.pHan;
					csBoard.pHan = csBoard.pCho;
					csBoard.pCho = tmp;
					csBoard.playerHan = csBoard.PLAYER_TYPE.LOCAL;
					csBoard.playerCho = csBoard.PLAYER_TYPE.AI;
					RequestRecordModify(nGameRID, csBoard.pCho.RID, csBoard.pHan.RID);
				}
			}
			// A real-time opponent found through matchmaking costs one turn first, and START_GAME
			// follows the server reply. Other games start directly.
			if (csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0 && !csRealTimeManager.Instance.bInvitation)
			{
				net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.CONSUME + "&Param=1&JK=" + (int)JOB.START_GAME, OnNetwork_AckURL, true);
			}
			else
			{
				bRefreshLastRank = true;
				MainJob.Enqueue(JOB.START_GAME);
			}
			// Scene 48 is read a second time only to store every listed player's image URL.
			if (src.readScene(48))
			{
				while(src.readNextScene())
				{
					int idPlayer = src.getIntArg(0);
					imgURLs[idPlayer] = src.readNextLine();
				}
			}
			break;
		case 2:
			MainJob.Enqueue(JOB.SAVE_GAMERID);
			if (src.getIntArg(3) == 1)
			{
				my.Victory ++;
				InsertNextLevel((int)STEP.CEREMONY);
				csAchievement.Open(csAchievement.Type.Roma );
			}
			if (src.readScene(2))
			{
				if (src.getIntArg(0) >= 3)
					csAchievement.Open( csAchievement.Type.London );
				if (src.getIntArg(2) >= 3)
					csAchievement.Open( csAchievement.Type.Barcelona );
			}
			break;
		case 3:
			if(src.readScene(49))
			{
				MainJob.Enqueue(JOB.START_GAME);
			}
			else		//Invalid Game Record
			{
				nGameRID = 0;
				MainJob.Enqueue(JOB.RECOVER_FAIL);
			}
			break;
		}
		if (src.readScene(52))
		{
			while(src.readNextScene())
			{
				int idPlayer = src.getIntArg(0);
				LOCs[idPlayer] = src.readNextLine();
				imgURLs[idPlayer] = src.readNextLine();
			}
		}
	}
	/// <summary>
	/// Replaces the list with one entry per remaining scene. A repeated id makes Dictionary.Add
	/// throw.
	/// </summary>
	public void parseAIList( csTextFile src )
	{
		AIPlayerRPs.Clear();
		while(src.readNextScene())
			AIPlayerRPs.Add(src.getIntArg(0), src.getIntArg(1));
	}
	/// <summary>
	/// Scene 8 is a purchase result (bought id 0 means too few hearts), scene 100 gives twenty
	/// property flags, scene 101 lists shop items, and scene 103 names an item to consume, where
	/// ACCOUNT_RESET starts a reset. bDirty is set to whether anything changed, so a reply with
	/// none of these scenes clears it.
	/// </summary>
	public void parseItemUpdate(  csTextFile src )
	{
		bool bAchanged = false;
		if (src.readScene(8))
		{
			idBought = src.getIntArg(1);
			if (idBought == 0)
			{
				simpleMsg = csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART);
				MainJob.Enqueue(JOB.SIMPLE_MSG);
			}
			else
			{
				my.Purchased = src.getIntArg(0);
				nStar = src.getIntArg(2);
				OnPurchaseComplete(csText.get(csText.Type.IAP_COMPLETED));
				bAchanged = true;
			}
		}
		if (src.readScene(100))
		{
			for(int i = 0 ; i < 20 ; i++)
			{
				bProperty[i] = src.getIntArg(i) > 0;
			}
			bItemInfoLoaded = true;
			bAchanged = true;
		}
		if (src.readScene(101) )
		{
			while(src.readNextScene())
			{
				ShopItem itm = new ShopItem(src.getIntArg(0), src.getIntArg(1), src.getIntArg(2), 0, (src.getIntArg(3) == 0));
				if (iteminfos.ContainsKey(itm.id) == false)
					iteminfos.Add(itm.id, itm);
			}
		}
		if (src.readScene(103) )
		{
			if (src.readNextScene())
			{
				int mItem = src.getIntArg(0);
				ConsumeItem(mItem);
				switch((PurchaseType)mItem)
				{
				case PurchaseType.ACCOUNT_RESET:	// request begin reseting
					RequestAccountReset();
					break;
				default:
					break;
				}
			}
			bAchanged = true;
		}
		bDirty = bAchanged;
	}
	/// <summary>
	/// Argument 1 is the new heart total and argument 2 the product. A higher total than before
	/// opens the Cairo achievement, and any positive total closes the shop. The sound plays on the
	/// UI thread.
	/// </summary>
	private void parseGooglePurchase( csTextFile src )
	{
		int nHeart = src.getIntArg(1);
		int what = src.getIntArg(2);
		ShowWait(false, true);
		if (what == 4)
			bProperty[4] = true;
		if (what == 5)
			bPremiumVersion = true;
		if (nHeart > 0)
		{	
			if (my.Purchased < nHeart)
			{
				csAchievement.Open( csAchievement.Type.Cairo );
			}
			my.Purchased = nHeart;
			MainJob.Enqueue(JOB.INAPP_RETURN);
		}
		bDirty = true;
		RunOnUIThread(()=> { PlayOneShot(sndComplete);});
	}

	//misc

	public void UpdateName()
	{
		if (net != null)
			net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.NAME + "&Param=" + csTextFile.StringToBase64URLSafe(my.Name), OnNetwork_AckURL, true);
	}
	public void UpdateTurn()
	{
		if (net != null)
			net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.TURN, OnNetwork_AckURL, true);
	}
	/// <summary>
	/// bConsume false sends a turn update instead of a consume update. The job number travels as
	/// JK, and parseInfo treats argument 2 of the reply as the follow-up job. Any real-time session
	/// is cleaned up first.
	/// </summary>
	public void UseTurn(JOB todo, int nTurn = 1, bool bConsume = true)
	{
		int nUpdate = bConsume ? (int)INFO_UPDATE.CONSUME : (int)INFO_UPDATE.TURN;
		ShowWait(true, true);
		if (csRealTimeManager.Instance != null)
			csRealTimeManager.Instance.CleanUp();
		net.ReqURL("INFO_Update.asp?Type=" + nUpdate + "&Param=" + nTurn + "&JK=" + (int)todo, OnNetwork_AckURL, true);
	}
	public void UpdatePurchased( int n, int nPrice )
	{
		net.ReqURL("INFO_Update.asp?Type=" + (int)INFO_UPDATE.IAP + "&Param=" + n + "&Price=" + nPrice, OnNetwork_AckURL, true);
	}

	public void RequestItemInfos()
	{
		net.ReqURL("ITEM_Update.asp?W=-1", OnNetwork_AckURL, true);
	}
	public void PurchaseWithHeart( int nType )
	{
		ShowWait(true, true);
		// Premium players reset the account directly without spending hearts.
		if (nType == (int)PurchaseType.ACCOUNT_RESET && bPremiumVersion)
		{
			RequestAccountReset();
			return;
		}
		net.ReqURL("ITEM_Update.asp?W=1&C=" + nType, OnNetwork_AckURL, true);
	}
	public void ConsumeItem(int nType)
	{
		net.ReqURL("ITEM_Update.asp?W=2&C=" + nType, OnNetwork_AckURL, true);
	}
	/// <summary>
	/// Sends a login request with RE=2. Its reply is handled as a login, so AFTER_HANDSHAKE runs
	/// again afterward.
	/// </summary>
	public void RequestAccountReset()
	{
		string strFB = string.Empty;
		if (Social.localUser.authenticated)
		{
			strFB = "&Name=" + csTextFile.StringToBase64URLSafe(myOrgName) + "&FID=" + Social.localUser.id 
				+ "&URL=" + csTextFile.StringToBase64URLSafe(my.imgURL);
		}
		string	strUUID = typeLogIn == LOGIN_TYPE.Anonymous ? strGuestUUID : my.UUID;
		net.ReqURL("ACC_LogIn.asp?RE=2&UDID=" + strUUID 
			+ strFB  
			+ "&TM=" + MARKET
			+ "&VN=" + VERSION_NAME, OnNetwork_AckURL, true);
	}

	//rank comes :: cannot accept any more
	public void UpdateGameResult(int nP1Result)
	{
		// nGameRID is zeroed first so repeated calls send only one report. The first report of a
		// game also saves the pre-game rank.
		int nRID0 = nGameRID;
		if (nRID0 != 0)		// ignore multiple call
		{
			nGameRID = 0;		// for something wrong on server side. 
			if (bRefreshLastRank)
			{
				bRefreshLastRank = false;
				nLastRank = nRank;
				saveUserData();
			}
			net.ReqURL( "GAME_Report.asp?N=2&R=" + Mathf.Abs(nRID0) + "&P1=" + nP1Result, OnNetwork_AckURL, false);
		}
	}
	public void UpdateGameRecord(bool bSide, string strParam, int nLT)
	{
		if (nGameRID != 0)
		{
			// Side true is sent as player 0 and false as player 1.
			net.ReqURL( "GAME_Report.asp?N=0&R=" + Mathf.Abs(nGameRID) + "&P1=" + (bSide == true ? 0 : 1) 
						+ "&P2=" + nLT + "&P=" + csTextFile.StringToBase64URLSafe(strParam), OnNetwork_AckURL, false);
		}
	}
	public void RequestRanking( int nStart, int nLen, OnParseASP cb )
	{
		parseRank = cb;
		net.ReqURL( "Rank_Result.asp?S=" + nStart + "&L=" + nLen, OnNetwork_AckURL, true);
	}
	public void RequestAIList()
	{
		net.ReqURL( "Game_AIList.asp", OnNetwork_AckURL, true);
	}
	public void RequestCurrentGame(OnParseASP cb)
	{
		parseRecordCB = cb;
		net.ReqURL( "GAME_Report.asp?N=3&R=" + Mathf.Abs(nGameRID), OnNetwork_AckURL, true);
	}
	public void RequestMatchRecord(int pCho, int pHan, OnParseASP cb = null )
	{
		parseRecordCB = cb;
		net.ReqURL( "GAME_Report.asp?N=1&p1=" + pCho + "&p2=" + pHan, OnNetwork_AckURL, true);
	}
	public void RequestRecordModify(int idGame, int p1, int p2)
	{
		net.ReqURL("GAME_Report.asp?N=1&R=" + idGame + "&p1=" + p1 + "&p2=" + p2, OnNetwork_AckURL, false );
	}
	// match make sequences: StartFindMatch -> EnterRoom(1) -> FindMatch -> OnNetwork_FindMatch
	public void FindMatch()
	{
		// The rating window widens by 15 on each attempt: rating 1200 on attempt 4 searches
		// 1140..1260. Attempt 1 resets state and shows the match dialog unless a real-time
		// opponent is set. Attempt 30 drops the level limit and attempt 60 opens the window to
		// 0..3000.
		nFMTimes++;
		fmcon.MaxRP = (short)(my.RP + 15 * nFMTimes);
		fmcon.MinRP = (short)(my.RP - 15 * nFMTimes);

		switch(nFMTimes)
		{
		default:
			break;
		case 1:
			bAIMode = false;
			nFindPending = 0;
			fmcon.MaxLC = (short)my.LC;
			fmcon.MinLC = (short)my.LC;
			bFindMatchCanceling = false;
			if (csRealTimeManager.Instance == null || csRealTimeManager.Instance.ridMatchOpponent == 0)
			{
				Destroy(popup);
				CreateDialog(DLG_TYPE.DLG_MATCH, null);
				ShowAnimation("_UI", "Main_Clear", true);
				ShowAnimation("_Scene", "EarthZoom", true);
			}
			break;
		case 30:
			fmcon.MaxLC = 100;
			fmcon.MinLC = 0;
			break;
		case 60:
			fmcon.MaxRP = 3000;
			fmcon.MinRP = 0;
			break;
		}
		// A real-time search targets the known opponent, stored negated in MatchedRID[0], with
		// both level bounds set to 1000.
		if (csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0)
		{
			fmcon.MaxLC = fmcon.MinLC = 1000;
			fmcon.MatchedRID[0] = -csRealTimeManager.Instance.ridMatchOpponent;
		}
		else
		{
			switch(csOption.nTypeMatching)
			{
			case (int)TypeMatching.MOVE_DEST:
				bAIMode = true;	// AI mode only
				break;
			case (int)TypeMatching.MATCH_ELO:			// related to Elo Rating
				// AI becomes possible after clamp((rating - 1000) / 25, 5, 15) attempts, for
				// example 8 at rating 1200 and 5 at rating 900. After that, each attempt has a 49
				// in 100 chance, since Range(0, 100) > 50 holds for 51..99.
				if (nFMTimes > Mathf.Clamp((my.RP - 1000) / 25, 5, 15) && UnityEngine.Random.Range(0, 100) > 50)	// about 60~80s
				{
					bAIMode =  true;
				}
				break;
			case (int)TypeMatching.MATCH_SIM:
				break;
			}
		}
		if (nFMTimes % 3 == 1)
		{
			csMainMenu.LockEarth( UnityEngine.Random.Range(0, 20), false );
		}
		if (bAIMode)
		{
			TryEnterAIMode();
		}
		else
		{
			nFindPending ++;
			net.FindMatch(fmcon, OnNetwork_FindMatch);
		}
	}
	/// <summary>
	/// Waits while search requests are pending, then stops the search and seats the local player as
	/// Cho against a new AI Han. The record request lists the lower-rated side first, and its reply
	/// is what starts the game. Without an AI list, an id from 50 to 99 is used.
	/// </summary>
	private bool TryEnterAIMode()
	{
		if (!bAIMode)
			return false;
		// while a search request is still unanswered, wait for its answer
		if (nFindPending > 0)
		{
			return false;
		}
		MainJob.Clear();
		netMsgs.Clear();
		nFMTimes = 0;
		net.EnterRoom(0);
		csBoard.playerCho = csBoard.PLAYER_TYPE.LOCAL;
		csBoard.playerHan = csBoard.PLAYER_TYPE.AI;
		net.cbDisconnect = csBoard.OnPlayerDisconect;
		csBoard.pCho = my;
		player p2 = new player();
		csBoard.pHan = p2;
		UnityEngine.Random.seed = (int)(Time.time*1000);

		if (AIPlayerRPs.Count > 0)
		{
			var order = AIPlayerRPs.OrderBy(pair => Mathf.Abs(pair.Value - my.RP));
			// AIs are sorted by rating distance from the player. Multiplying coordinates from two
			// random points in the unit circle gives a value in -1..1 that clusters near zero, so
			// the chosen index usually lands near the closest-rated AI.
			var selected = order.ElementAt((int)(System.Math.Abs(UnityEngine.Random.insideUnitCircle.x * UnityEngine.Random.insideUnitCircle.y * order.Count())));
			p2.RID = selected.Key;
			p2.RP = selected.Value;
			if (my.RP <= p2.RP)
			{
				RequestMatchRecord(my.RID, p2.RID);
			}
			else
			{
				RequestMatchRecord(p2.RID, my.RID);
			}
		}
		else
		{
			int idAI = UnityEngine.Random.Range(0, 50);
			p2.RID = 50 + idAI;
			RequestMatchRecord(my.RID, p2.RID);
		}
		return true;
	}
	/// <summary>
	/// Each reply lowers the pending count. A null p1 means no match this round: it returns if the
	/// search was cancelled or the room id is 268435456 or more, otherwise it tries AI mode or
	/// retries in a second. A found match resets the search, seats both players and queues a
	/// one-second idle.
	/// </summary>
	public void OnNetwork_FindMatch(player p1, player p2)
	{
		nFindPending --;
		if (p1 == null)		// matchmaking fail but valid
		{
			if (nFMTimes == 0)		// cancelled from DLG_MATCH
				return;

			if (net.nRoomID >= 268435456)	//warning::In multiplayer mode, AI battle is not allowed at all.
				return;
			if (nFMTimes > 0 && !bFindMatchCanceling)
			{
				if (!TryEnterAIMode())
				{
					MainJob.Enqueue(JOB.IDLE_1SEC);
					MainJob.Enqueue(JOB.FIND_MATCH);				// try again
				}
			}
			else
			{
				if (csRealTimeManager.Instance != null)
					csRealTimeManager.Instance.CleanUp();
				net.EnterRoom(0);
				MainJob.Enqueue( bFindMatchCanceling ? JOB.CLEAR : JOB.FIND_MATCH_FAIL );
				bFindMatchCanceling = false;
			}
			return;
		}
		MainJob.Clear();
		netMsgs.Clear();
		nFMTimes = 0;
		csBoard.playerHan = csBoard.PLAYER_TYPE.NONE;
		csBoard.playerCho = csBoard.PLAYER_TYPE.NONE;
		net.cbDisconnect = csBoard.OnPlayerDisconect;
		csBoard.pCho = p1;
		csBoard.pHan = p2;
		MainJob.Enqueue(JOB.IDLE_1SEC);
	}
	/// <summary>
	/// Room 0 clears the menu and room 1 starts a fresh search. Other rooms trigger nothing.
	/// </summary>
	public void OnEnterRoom(int nRoomID)
	{
		switch(nRoomID)
		{
		case 0:
			MainJob.Enqueue(JOB.CLEAR);
			break;
		case 1:
			ShowWait(false, true);
			nFMTimes = 0;
			MainJob.Enqueue(JOB.FIND_MATCH);
			break;
		}
	}

	//find match
	public void StartFindMatch()
	{
		// Tops up premium stars, then enters room 1; its callback starts FindMatch.
		ShowWait(true, true);
		PremiumAccountStarControl();
		net.EnterRoom(1, OnEnterRoom);	// to find by matchmaker
	}

	/// <summary>
	/// Unlinks delegates first so no disconnect callback fires, then drops the link.
	/// </summary>
	public void SilientDisconnection()
	{
		if (net != null)
		{
			net.UnlinkAllDelegates();
			net.Disconnect();
			net = null;
		}
	}
	/// <summary>
	/// Seats two local players on one device, with the opponent as a guest with id -2 and the local
	/// id set to -1 if it is zero. It drops the network link before loading the game scene.
	/// </summary>
	public void LocalMatch()
	{
		MainJob.Clear();
		netMsgs.Clear();
		player pl = my;
		player po = new player();
		if (pl.RID == 0 && po.RID == 0)
			pl.RID = -1;
		po.LOC = pl.LOC;
		po.RID = -2;
		po.Name = csText.get(csText.Type.GUEST);
		csBoard.playerCho = csBoard.PLAYER_TYPE.LOCAL;
		csBoard.playerHan = csBoard.PLAYER_TYPE.LOCAL;
		csBoard.pCho = pl;
		csBoard.pHan = po;
    	SilientDisconnection();
		CallLevel((int)STEP.GAME);
	}
	public void OnGUI()
	{
	}
}
