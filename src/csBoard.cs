/*
 * Runs a two-player card board of 15 piles, held in cards with the last list entry on top, plus a
 * dealer dictionary for cards that lie in no pile (position 9). Taps, drops, the AI and network
 * messages go through Report* methods: in network games these send a message with csGame.net.Talk,
 * and in local and AI games they call the matching On* handler directly. Handlers change state and
 * queue JOB values on BoardJob. Update animates the Motion list and runs one queued job only on a
 * frame with no motion left, so each job starts after the moves queued before it have landed. A
 * round runs PrepareNewRound, SHUFFLE, CreateAllCards, DECK2HANDS, DECK2FLOOR and BEGIN_GAME in
 * that order, and LateUpdate keeps the clock, runs the AI and reports the round winner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class csBoard : csMobileHelper
{
	/// <summary>
	/// Seconds a Motion takes at speed 1. Update computes rate = (tick - delay) / MOTION_TIME *
	/// speed, so a speed 2 move lasts 0.25 s and a speed 4 return lasts 0.125 s.
	/// </summary>
	public const float MOTION_TIME 	= 0.5f;
	public const float HELP_DELAY 	= 0f;
	/// <summary>
	/// Seconds the other side's countdown runs after one player puts a hand on a deck; when the
	/// countdown fires, ReportActionDeck2Floor flips the deck cards even if the second hand never
	/// comes.
	/// </summary>
	public const float NEXTCARD_TIMEOUT = 10f;
	/// <summary>
	/// Timeout handed to the wait-for-entry and opponent-disconnect dialogs.
	/// </summary>
	public const int WAIT_FOR_DISCONNECTED_OPPONENT = 30;
	public const int DISCONNECTED_PENALTY	= 30;
	/// <summary>
	/// Rounds in a game. RoundWinner has one slot per round, and EndOfRound ends the game early
	/// once one side's lead is larger than the rounds left.
	/// </summary>
	public const int MAX_ROUND = 3;
	/// <summary>
	/// Height step between stacked cards. A card at index n of a pile sits at n * 0.05 + 0.0625, so
	/// the third card (index 2) sits at 0.1625; FindHeight, DeckHeight, _Height2N and the Try2Fix
	/// methods all use this formula.
	/// </summary>
	public const float CARD_THICKNESS = 0.05f;
	public const float CARD_MOTIONERROR = 0.1f;
	private const int UT_WHITECHO = 2048;
	
	/// <summary>
	/// Byte codes sent as the first argument of csGame.net.Talk and dispatched in OnNetMessage. The
	/// values follow declaration order, so both peers must build the same list; an entry added in
	/// the middle renumbers every later one.
	/// </summary>
	public enum MSG_TYPE : int {
		Handshake = 0,
		HandOnDeck,
		ReqConfirmMove ,
		ConfirmedMove,
		CancelMove,
		Deck2Floor 				,
		Shuffle 				,
		Redeck 				,
		Ready4Round 			,
		RoundWinner 			,
		FullRecovery 			,
		ReqRecovery ,
		QUIT 					,
		ReqReGame	,
		AckReGame ,	
		RestartGame,
		ShowEmotion	
	}
	
	/// <summary>
	/// What drives each side. The static playerCho and playerHan hold these, and the Is*Game tests
	/// and GetPlayerType read them.
	/// </summary>
	public enum PLAYER_TYPE
	{
		LOCAL							,
		REMOTE							,
		REPLAY,
		AI									,
		NONE
		
	}
	/// <summary>
	/// Also travels as nParam2 of a QUIT message and comes back through OnOpponentQuit.
	/// </summary>
	public enum QUIT_TYPE : int
	{
		NO_DIALOG = -1, // NO DIALOG
		
		GIVEUP,
		DISCONNECT,
		NO_GAME,
		ENDGAME
		
	}
	
	/// <summary>
	/// Work items for BoardJob. DoJob takes one per frame, and only on a frame with no running
	/// motion.
	/// </summary>
	public enum JOB : int
	{
		IDLE,
		SHUFFLE,
		DECK2HANDS,
		DECK2FLOOR,
		REDECK,
		REDECK_DO,
		CANCELMOVE,
		SENDRECOVERY,
		BEGIN_GAME,
		RESUME_GAME,
		CLEAR_HAND,
		END_ROUND,
		END_GAME
	}
	/// <summary>
	/// Cast to int as the dialog id passed to csDialog.Create and cast back from nDlgID in
	/// OnDlgReturn and IsDialogTop.
	/// </summary>
	public enum DLG_TYPE 
	{
		DLG_ALL ,
		DLG_CHO_SETUP		,
		DLG_HAN_SETUP				,
		DLG_WAIT_ENTER			,
		DLG_WAIT_SETUP			,
		DLG_QUIT_RESTART		,
		DLG_QUIT_NET_GIVEUP		,
		DLG_EXIT_ROOM_REGAME	,
		DLG_CONFIRM_GIVEUP	,	
		DLG_DISCONNECT_SELF		,
		DLG_DISCONNECT_OPPONENT	,
		DLG_WIN						,
		DLG_LOSE					,
		DLG_WIN_BYSCORE ,
		DLG_LOSE_BYSCORE ,
		DLG_DRAWGAME					,
		DLG_NOGAME					,
		DLG_PROMOTION,
		DLG_SIMPLEWAIT	,
		DLG_SIMPLECONFIRM,
		DLG_REQ_REGAME,
		DLG_WAIT4REGAME
	}
	
	public enum SPECIAL_MOVE : int
	{
		SKIP_TURN = -1,
		PROMOTION = -2
	}
	
	/// <summary>
	/// Answer codes carried in nParam1 of AckReGame and handled by OnAckRegame.
	/// </summary>
	public enum REGAME : int
	{
		OK = 0,
		No,
		Not_Enough_Star,
		Exit
	}

	public	GameObject viewCamera;
	public  csSideInfo myInfo;
	public  csSideInfo opponentInfo;
    public GameObject pfNextMove;
	public GameObject pfCaptureEffect;
	public GameObject pfCard;
	public GameObject pfDebug;
	/// <summary>
	/// Set in Start when the local player is not Cho. Every "my" lookup (GetCol, GetMyDeck,
	/// GetPlayer, GetPlayerType) XORs its flag with this, and GetCardPosition mirrors the layout
	/// with it.
	/// </summary>
	public bool bUpsideDown					= false;
	public bool bDoubleClick				= true;
	public AudioClip sndMoved				= null;
	public AudioClip sndMiss					= null;
	public AudioClip sndCapture				= null;
	public AudioClip sndFlip					= null;
	public csMsText mtMiss;
	public csMsText mtTime;
	public csMsText mtRound;
	public Camera uiCamera;
	[HideInInspector]
	public List<GameObject> debugs			= new List<GameObject>();
	public GameObject myHand				= null;
	public GameObject yourHand				= null;
	public csSimpleButton myDeckBase;
	public csSimpleButton yourDeckBase;
	public csSimpleButton missTracker;
	public csSimpleCountdown myTimeout;
	public csSimpleCountdown yourTimeout;
	/// <summary>
	/// Card objects indexed by type 0-51, filled once in CreateCard. OnFullRecovery uses it to find
	/// a card by type after clearing both the piles and the dealer.
	/// </summary>
	private	csCard[] _cards					= new csCard[52];
	/// <summary>
	/// Cards at position 9, keyed by type. PickCardOnTop adds to it; StackMove removes a card when
	/// it moves from 9 and adds it back when it moves to 9.
	/// </summary>
	public	Dictionary<int,csCard> dealer	= new Dictionary<int, csCard>();
	/// <summary>
	/// The 15 piles, each created in Awake. A card's position field should name the pile that lists
	/// it, and the Try2Fix methods restore that.
	/// </summary>
	public	List<csCard>[] cards	= new List<csCard>[15];
	/// <summary>
	/// Asks LateUpdate to redraw the time and miss labels once.
	/// </summary>
	private bool bDirty						= false;
	/// <summary>
	/// Open dialogs, newest on top; OnDlgReturn pops one for every dialog that returns.
	/// </summary>
	private Stack<csDialog>		popup		= new Stack<csDialog>();
	/// <summary>
	/// Running motions. While this holds any, Update animates instead of calling DoJob, so queued
	/// jobs wait for the cards to land. Most code that edits it locks SyncRoot.
	/// </summary>
	private ArrayList arrayMotion			= new ArrayList();
	/// <summary>
	/// In network games, this side's own moves that were sent with ReqConfirmMove and not yet
	/// confirmed, in the order sent. ConfirmedMove trims the front, and CancelMove reverses moves
	/// from the back.
	/// </summary>
	private ArrayList unConfirmedMove		= new ArrayList();
	/// <summary>
	/// -1 until the first PrepareNewRound. It then indexes RoundWinner and the '/'-separated round
	/// texts, so it must stay within 0 to MAX_ROUND - 1.
	/// </summary>
	private int nRound						= -1;
	/// <summary>
	/// Corners of the board's box collider in board-local space, filled by GetOrigins;
	/// GetCardPosition lays out the piles between them.
	/// </summary>
	private Vector3 LT						= Vector3.zero;
	private Vector3 RT						= Vector3.zero;
	private Vector3 LB						= Vector3.zero;
	private Vector3 RB						= Vector3.zero;
	/// <summary>
	/// Across-the-board fractions for the five middle-column piles; _bposr holds the same values
	/// mirrored as 1 - x (3/8 becomes 5/8, -1/8 becomes 9/8), for an upside-down board. Values
	/// under 0 or over 1 put a pile outside the collider's width.
	/// </summary>
	private float[] _bpos					= { 3f/8f, 5f/8f, -1f/8f, 9f/8f, 4f/8f };
	private float[] _bposr					= { 5f/8f, 3f/8f, 9f/8f, -1f/8f, 4f/8f };
	/// <summary>
	/// Countdown to the AI's next move, decremented in LateUpdate. DoAI acts only once it drops
	/// below 0, and float.MaxValue holds it off while paused or while the AI is replying.
	/// </summary>
	private float tAIMove					= 0;
	/// <summary>
	/// Seconds without help marks on each side; once positive, DoJob draws new marks. RedrawHelp
	/// zeroes it, so marks return one frame later.
	/// </summary>
	private float tMyIdle					= 0;
	private float tYourIdle					= 0;
	/// <summary>
	/// True while help marks are shown for that side, which switches DoJob from drawing marks to
	/// checking them.
	/// </summary>
	private bool bMyHelp					= false;
	private bool bYourHelp					= false;
	/// <summary>
	/// rule follows the live board (nTurn counts cards landed on the floors); ai is a second
	/// instance that DoAI refreshes from rule with clone before each search.
	/// </summary>
	private csRuleBase rule;
	private csRuleSpeed ai;
	/// <summary>
	/// Set before this board starts; Cho plays the bottom, and Start reads their RIDs.
	/// </summary>
	public static player pCho				= null;
	public static player pHan				= null;
	public static PLAYER_TYPE playerCho		= PLAYER_TYPE.LOCAL;
	public static PLAYER_TYPE playerHan		= PLAYER_TYPE.LOCAL;
	
	/// <summary>
	/// Both flags must be set before OnReadyForNextRound starts the next round; they are cleared at
	/// each reset and at each round win.
	/// </summary>
	private bool bMyReady					= false;
	private bool bYourReady					= false;
	/// <summary>
	/// Makes LateUpdate report the round winner once per round; resetBoard clears it.
	/// </summary>
	private bool bReportRoundWinner			= false;
	/// <summary>
	/// The winner of each round, or null for a round not yet won; GetRoundScore counts entries by
	/// reference.
	/// </summary>
	private player[] RoundWinner			= new player[MAX_ROUND];
	private float tRoundPlayingTime			= 0f;
	/// <summary>
	/// Misses this round: cards sent back to my hand after a bad play onto a floor.
	/// </summary>
	private int nMiss						= 0;
	/// <summary>
	/// Deck-to-floor flips started with delay 0 this round; EndOfRound checks it for achievements.
	/// </summary>
	private int nActionDeck					= 0;
	/// <summary>
	/// Type of the last card that landed anywhere, set by UpdateCardParam.
	/// </summary>
	private int nLastMovedCard				= -1;
	/// <summary>
	/// Static, so Start clears leftovers from an earlier board. Queue.Synchronized makes each
	/// single call thread-safe.
	/// </summary>
	public static Queue	BoardJob			= Queue.Synchronized( new Queue() );
	public static csBoard theBoard=null;

	/// <summary>
	/// The piles are created here so they exist before any Start, including those of other objects,
	/// reads them.
	/// </summary>
	void Awake()
	{
		for( int i=0; i<15; i++)
		{
			cards[i] = new List<csCard>();
		}
	}
	
	/// <summary>
	/// Registers this board as theBoard, builds the rule and AI objects, and places the players. It
	/// then waits for a network handshake or marks itself ready for round 0.
	/// </summary>
	public override void Start()
	{
		base.Start();
		theBoard	= this;
		csDlgRanking.rankASP = null;
		rule		= new csRuleSpeed(this);
		
		ai		= new csRuleSpeed(this);
		if(csGame.theGame)
		{
			csGame.theGame.ShowBanner(false);
			csGame.theGame.ShowWait(false,true);
			csGame.theGame.PrepareNextInterstitial();
			// When the local player is not Cho the board is flipped, so myInfo shows Han and every
			// my-side lookup takes Han's column and deck.
			if( csGame.my.RID != pCho.RID)
				bUpsideDown = true;
			myInfo.Set( bUpsideDown ? pHan : pCho);
			opponentInfo.Set( bUpsideDown ? pCho : pHan);
			
			// AI setup 대충 설정.
			Random.seed = GetPlayerRID(false);
			// Random.Range with int arguments excludes the top, so the last term is -1, 0 or 1
			// plus Han's RP / 600 in integer steps; for RP 1300 that is 2 plus the offset.
			ai.setAIparam( Random.Range(0.75f, 2f), Random.Range(0.5f, 1f), Random.Range(0.5f,0.9f), Random.Range(-1,2) + pHan.RP/600);
		}
		// Must run before any GetCardPosition, which measures from these corners.
		GetOrigins();
		BoardJob.Clear();
		bDoubleClick		= csOption.bDoubleClick;
		if( IsLocalGame() || IsAIGame())
			csGame.bBlockReturnOnDisconnect	= true;
		
		// In network games a waiting dialog opens and a Handshake goes to the peer, whose answer
		// OnStartGame handles. Other games report ready for round 0, and OnReadyForNextRound marks
		// the opponent ready in local and AI games, which starts the round.
		if( IsReplay() == false && (IsLocalGame() || IsAIGame()) == false )
		{
			CreateDialog( DLG_TYPE.DLG_WAIT_ENTER);
			csGame.net.Talk( (byte) MSG_TYPE.Handshake, csGame.my.RID, 0, 0, null);
		}
		else
		{
			ReportReadyForNextRound( 0);
		}
	}
	
	/// <summary>
	/// Clears round winners and scores; callers follow it with PrepareNewRound(0).
	/// </summary>
	public void ResetGame()
	{
		nRound		= -1;
		System.Array.Clear( RoundWinner, 0, MAX_ROUND);
		myInfo.ResetScore();
		opponentInfo.ResetScore();
	}
	
	/// <summary>
	/// PrepareNewRound calls this after setting nRound, which picks the round's name from the
	/// '/'-separated text.
	/// </summary>
	public void resetBoard()
	{
		mtRound.UpdateText( csText.get(csText.Type.DLG_ROUND_RESULT).Split('/')[nRound], 0, 0 );
		mtRound.DoFadeEffect( true, 1);
		// A negative clock stops LateUpdate from timing, running the AI or checking the round end
		// until BeginGame sets it to 0.
		tRoundPlayingTime		= -1f;
		nMiss					= 0;
		nActionDeck				= 0;
		PauseAction(true);
		arrayMotion.Clear();
		rule.reset();
		myHand.SetActive( false);
		yourHand.SetActive( false);
		myTimeout.cancel();
		yourTimeout.cancel();
		bMyReady		= bYourReady	= false;
		bDirty					= true;
		bReportRoundWinner		= false;
	}
	
	/// <summary>
	/// Queued by ActionDeck2Hands behind DECK2FLOOR, so it runs after the deal and the first flip
	/// have landed: it starts the clock, resets help on both sides and lets the AI move.
	/// </summary>
	public void BeginGame()
	{
		tRoundPlayingTime = 0f;
		RedrawHelp( true);
		RedrawHelp( false);
		mtRound.DoFadeEffect( false, 1);
		unConfirmedMove.Clear();
		PauseAction(false);
		csSimpleSpotSound.Create( "Panpare");
	}
	
	/// <summary>
	/// float.MaxValue keeps DoAI's tAIMove &lt; 0 check false. Unpausing reloads ai.k1 as the wait
	/// before the AI's first move, and the wait sign shows only while the round label is hidden.
	/// </summary>
	private void PauseAction( bool bPause)
	{
		tAIMove		= bPause ? float.MaxValue : ai.k1;
		if( csGame.theGame)
			csGame.theGame.ShowWait( bPause && mtRound.gameObject.activeSelf == false, true);
	}

	/// <summary>
	/// Run by the END_ROUND job with whether this round's winner is me. It scores the round, opens
	/// achievements, and decides between the next round and the end of the game.
	/// </summary>
	private void EndOfRound( bool bMyWin)
	{
		if( bMyWin)
			myInfo.AddWin();
		else
			opponentInfo.AddWin();
			
		if( IsConnected())
		{
			// Win Achievements
			if( bMyWin)
			{
				if( nMiss == 0)
					csAchievement.Open( csAchievement.Type.TajMahal); // 타지마할
					
				if( nActionDeck == 0)	// 행동카드 한번도 겟 못했으면
					csAchievement.Open( csAchievement.Type.Istanbul); // 이스탄불
					
				if( nActionDeck >= 10)	// 행동카드 10번 skip
					csAchievement.Open( csAchievement.Type.La);
					
				if( tRoundPlayingTime < 60)
					csAchievement.Open( csAchievement.Type.Easter);

				// CountLeftCard(false) counts the opponent's remaining hand cards: ten or more
				// opens one city, one or none another.
				int nLeftCounts = CountLeftCard( false);
				if( nLeftCounts >= 10)
					csAchievement.Open( csAchievement.Type.Athens);
					
				if( nLeftCounts <= 1)
					csAchievement.Open( csAchievement.Type.Moscow); // 모스크바
					
				if( nLastMovedCard == 0)
					csAchievement.Open( csAchievement.Type.Paris);
			}
			else
			{
				// Lose 
				int nLeftCounts = CountLeftCard( true);
				if( nLeftCounts <= 1)
					csAchievement.Open( csAchievement.Type.PhnomPenh); // 프놈 팬
			}
		}
		
		PauseAction(false);
		int nScoreDiff = GetRoundScore( true) - GetRoundScore( false);
		if( csGame.theGame )
		{
			if( bMyWin)
			{
				// The flag is 1 when the winner is Cho and 2 when Han; since bMyWin is true here,
				// an upside-down (Han) player gets 2. The round's seconds are truncated to int.
				csGame.theGame.UpdateGameRecord( GetPlayerSide(true), (bMyWin ^ bUpsideDown ? 1 : 2) + "|", (int) tRoundPlayingTime);
			}
		}
		
		// The game ends after the third round or when the lead exceeds the rounds still to play.
		// After round 0, the bound is 3 - 0 - 1 = 2, so a 1-0 lead goes on; after round 1, it is
		// 1, so 2-0 ends while 1-1 goes on.
		if ( (nRound >= 2 || System.Math.Abs(nScoreDiff) > MAX_ROUND - nRound - 1) )
		{
			ReportGameResult( nScoreDiff>0, QUIT_TYPE.NO_DIALOG);
			if( csGame.theGame )
				csGame.theGame.UpdateTurn();
			
			CreateDialog( (nScoreDiff > 0) ? DLG_TYPE.DLG_WIN_BYSCORE : DLG_TYPE.DLG_LOSE_BYSCORE);
		}
		else
			CreateDialog( bMyWin ? DLG_TYPE.DLG_WIN : DLG_TYPE.DLG_LOSE);
	}

	public bool IsNetworkGame()
	{
		return playerCho == PLAYER_TYPE.REMOTE || playerHan == PLAYER_TYPE.REMOTE;
	}
	
	public bool IsReplay()
	{
		return playerCho == PLAYER_TYPE.REPLAY || playerHan == PLAYER_TYPE.REPLAY;	
	}
	
	public bool IsLocalGame()
	{
		return playerCho == PLAYER_TYPE.LOCAL && playerHan == PLAYER_TYPE.LOCAL;
	}
	
	public bool IsAIGame()
	{
		return playerCho == PLAYER_TYPE.AI || playerHan == PLAYER_TYPE.AI;
	}
	
	/// <summary>
	/// One side has emptied its five hand piles. In network games the round also waits until every
	/// move this side sent is confirmed, so a move the peer may still cancel does not end it.
	/// </summary>
	public bool IsEndOfRound()
	{
		bool bCheckEndOfRound = CountLeftCard( true) == 0 || CountLeftCard( false) == 0;
		return bCheckEndOfRound && (!IsNetworkGame() || unConfirmedMove.Count == 0);
	}
	
	/// <summary>
	/// EndBoard zeroes nGameRID, so this turns true once a result has been reported.
	/// </summary>
	public bool IsEndOfNetworkGame()
	{
		return csGame.nGameRID == 0;		
	}

	/// <summary>
	/// A position's column is position / rule.MAXROW, and it belongs to a side when that equals the
	/// side's column from GetCol.
	/// </summary>
	public bool IsMyHand( int position, bool bMy)
	{
		return position/rule.MAXROW == GetCol(bMy);		
	}
	
	/// <summary>
	/// Only one peer deals, the one with the higher RID; local and AI games always deal here.
	/// </summary>
	public bool AmIDealer()
	{
		if (!IsNetworkGame())
			return true;
		return GetPlayerRID( true) > GetPlayerRID( false);
	}
	
	/// <summary>
	/// XOR table: not upside down, my side is Cho (true) and the other is Han; upside down, the two
	/// swap.
	/// </summary>
	private bool GetPlayerSide( bool bMy)	// true means Cho (bottom), false means Han(top)
	{
		return bMy ^ bUpsideDown;
	}

	private int GetCol( bool bMy)
	{
		return bMy ^ bUpsideDown ? csRuleSpeed.CHO : csRuleSpeed.HAN;
	}
		
	/// <summary>
	/// Cho's deck is pile 7 and Han's pile 8; an upside-down player asking for its own deck gets
	/// true ^ true = false, so 8.
	/// </summary>
	private int GetMyDeck( bool bMy)
	{
		return bMy ^ bUpsideDown ? 7 : 8;
	}
	
	private string GetPlayerSideName( bool bMy)
	{
		return GetPlayer( bMy).Name;
	}
	
	private player GetPlayer( bool bMy)
	{
		return bMy ^ bUpsideDown ? pCho : pHan;
	}
	
	public int GetPlayerRID( bool bMy)
	{
		player ply = GetPlayer( bMy);
		return ply == null ? (bMy ? -1 : -2 ) : ply.RID;
	}
	
	
	private PLAYER_TYPE GetPlayerType( bool bMy)
	{
		return bMy ^ bUpsideDown ? playerCho : playerHan;
	}
	
	/// <summary>
	/// Looks up a side's type by RID, checking Cho first, and returns NONE for an RID that belongs
	/// to neither player.
	/// </summary>
	public static PLAYER_TYPE GetPlayerType(int rid)
	{
		if (pCho.RID == rid)
			return playerCho;
		if (pHan.RID == rid)
			return playerHan;
		return PLAYER_TYPE.NONE;
	}
	
	private bool IsConnected()
	{
		return GetPlayerType(true) == PLAYER_TYPE.LOCAL && ( GetPlayerType( false ) == PLAYER_TYPE.REMOTE || GetPlayerType( false ) == PLAYER_TYPE.AI);
	}
	
	/// <summary>
	/// Counts the rounds whose winner is this side's player object; rounds not yet won are null.
	/// </summary>
	private int GetRoundScore( bool bMy)
	{
		int score   = 0;
		for( int i=0; i < RoundWinner.Length ; i++)
		{
			if( RoundWinner[i] == GetPlayer( bMy))
				score++;
		}
		
		return score;
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		// 장점 할일이 있으면 주사율 높임.
		if( arrayMotion.Count > 0)
			csGame.SetFullFrameRate(3);
			
		// 입력처리를 하는 프레임 주사율을 설정해둠.
		csGame.UpdateFrameRate();
		
		// While motions run, only they advance, and DoJob waits until all have landed, so a job's
		// follow-up jobs start after the cards it moved arrive.
		if( arrayMotion.Count > 0)
		{
			// Iterates over a copy, so finished motions can be removed from the list inside the
			// loop.
			lock( arrayMotion.SyncRoot)
			{
				foreach(Motion m in arrayMotion.ToArray())
				{
					// Drops motions whose card object is gone.
					if( m.card.transform == null)
					{
						arrayMotion.Remove(m);
						continue;
					}
					m.tick += Time.deltaTime;
					// Before the delay passes, rate stays 0 and the card does not move. With delay
					// 0.1, speed 2 and tick 0.2, rate is 0.1 / 0.5 * 2 = 0.4.
					float rate = Mathf.Clamp((m.tick - m.delay) / MOTION_TIME * m.speed,0,1);
					
					if( rate > 0)
					{
						m.card.transform.localRotation = Quaternion.Lerp( m.rSrc, m.rDst, rate);
						// The lift rate * (1 - rate) * 2 is 0 at both ends and peaks at 0.5
						// halfway, giving the card an arc.
						m.card.transform.localPosition = Vector3.Lerp( m.src, m.dst, rate) + Vector3.up * (rate * (1 - rate) * 2);
					}
					
					// 단계에 따라 카드 소속 바꾸기. 마우스/터치 인식 오류일 수 있음. 임시방편코드.
					// Center 위치 내 일정범위 내 카드는 center 소속.
					if( rate == 1)
					{
						// Pile membership changes only when a card lands. StackMove does nothing
						// if the card is already in the target pile (NetMove stacks before
						// animating), so no card is listed twice.
						StackMove( m.card.position, m.dstPosition, m.card);
						m.card.position		= m.dstPosition;	// 행동중에는 착지 위치로 바뀌지 않음.
						
						// 카드 끼리의 두께를 얼마로 두느냐에 따라 자연스럽지 못할 수 있음..
						m.dst.y			= FindHeight(m.dstPosition,m.card);
						m.card.transform.localPosition = m.dst;
						UpdateCardParam( m.card);
						// A landing on floor 5 or 6 counts a turn; LateUpdate reports no round
						// winner before 15 of these.
						if( m.dstPosition == 5 || m.dstPosition == 6)
						{
							rule.nTurn++;
							Instantiate( pfCaptureEffect, m.card.transform.position + Vector3.up, Quaternion.identity);
							csSimpleSpotSound.Create(sndCapture);
						}
						else
						{
							csSimpleSpotSound.Create( sndMoved);
						}
						arrayMotion.Remove(m);
					}
				}
			} // lock
		}
		else
		{
			// Runs at most one queued job, and only on frames with no motion.
			DoJob();
		}
	
		// Network이든, AI든 약속한 메시지 처리
		// 죽었다가 살아난 경우과 네트워크 딜레이 때문에 같은 체크 타입일때 같은 카드가 두 행동을 보이므로 값을 체크해서 프로세싱을 해줘야 한다.
		while(csGame.netMsgs.Count > 0)
		{
			// Every queued network message is handled this frame, in arrival order.
			csNetwork.typeNotify r = (csNetwork.typeNotify) csGame.netMsgs.Dequeue();
			OnNetMessage( r);
		}
		
		while(csGame.netVoice.Count > 0)
		{
			VoiceMessage r = (VoiceMessage) csGame.netVoice.Dequeue();
			// Incoming voice clips are played as they arrive.
			csVoice.Create( r.pcm);
		}
	}
	
	/// <summary>
	/// Times the round, runs the AI and reports the round end, then refreshes labels and advances
	/// the AI and idle timers. Between rounds the clock is negative and only the labels and timers
	/// run.
	/// </summary>
	public void LateUpdate()
	{
		if( tRoundPlayingTime >= 0)
		{
			if ( !IsEndOfRound() )
			{	
				tRoundPlayingTime += Time.deltaTime;
				// True when a whole second passes: 59.98 + 0.03 gives ints 59 and 60, so the clock
				// label redraws once per second.
				if( ((int) (tRoundPlayingTime - Time.deltaTime)) != ((int) (tRoundPlayingTime)))
					bDirty = true;
				DoAI();	// AI or Server..!
			}
			else
			{
				// 이 Report는 오직 한번만 해야 한다.
				lock( arrayMotion.SyncRoot)
				{
					// At most once per round, and only after 15 cards have reached the floors and
					// no sent move awaits confirmation. In network games each peer reports only
					// its own empty hand; local and AI games also report the opponent's.
					if( rule.nTurn >= 15 && bReportRoundWinner == false && unConfirmedMove.Count == 0)
					{
						int nLeftMyside		= CountLeftCard( true);
						int nLeftYourside	= CountLeftCard( false);
						if( nLeftMyside == 0)
						{
							ReportRoundWinner( GetPlayerRID(true));
						}
						
						if( IsAIGame() || IsLocalGame())
						{
							if( nLeftYourside == 0)
							{
								ReportRoundWinner( GetPlayerRID(false));
							}
						}
					}
				}
			}
		}

		if( bDirty)
		{
			bDirty = false;
			// mm:ss of the round clock, for example 75.4 s shows "01:15"; a negative clock shows
			// "--:--".
			mtTime.UpdateText( tRoundPlayingTime < 0 ? "--:--" : string.Format("{0:00}:{1:00}", (int)(tRoundPlayingTime/60), (int)(tRoundPlayingTime % 60)), 0 , 0);
			mtMiss.UpdateText( nMiss.ToString(), 0, 0);
		}
		
		// Counts down even while paused; float.MaxValue minus a frame time stays far above zero.
		tAIMove -= Time.deltaTime;
		// Idle time grows only while no help is shown, and showing help resets it.
		if( bMyHelp == false)
			tMyIdle += Time.deltaTime;
		else
			tMyIdle = 0;
			
		if( bYourHelp == false)
			tYourIdle += Time.deltaTime;
		else
			tYourIdle = 0;
	}
	
	/// <summary>
	/// Takes one job per call. Jobs queue their follow-ups, which wait for the motions the job
	/// started.
	/// </summary>
	void DoJob()
	{
		if( BoardJob.Count > 0)
		{
			switch((JOB) BoardJob.Dequeue())
			{
				case JOB.SHUFFLE:
					Shuffle();
					break;
				case JOB.DECK2HANDS:
					ActionDeck2Hands();
					break;
				case JOB.DECK2FLOOR:
					ActionDeck2Floor();
					break;
				case JOB.REDECK:
					ReDeckStart();
					break;
				case JOB.REDECK_DO:
					DoReDeck();
					break;
				case JOB.CLEAR_HAND:
					// Also clears both deck-to-floor agreements, so the next flip needs both sides
					// again.
					bMyDeck2FloorOK = bYourDeck2FloorOK = false;
					this.myHand.SetActive( false);
					this.yourHand.SetActive( false);
					this.myTimeout.cancel();
					this.yourTimeout.cancel();
					break;
				case JOB.BEGIN_GAME:
					BeginGame();
					break;
				case JOB.RESUME_GAME:
					PauseAction(false);
					break;
				case JOB.END_ROUND:
					// Passes whether this round's stored winner is my player.
					EndOfRound( RoundWinner[nRound] == GetPlayer( true));
					break;
				case JOB.SENDRECOVERY:
					SendFullRecovery();
					PauseAction(false);
					break;
			}
		}
		else
		{
			// With no jobs left, every pile's heights are snapped back to the stacking formula.
			Try2FixCardHeight();		// 아주 가끔 딜러에 쌓아둔 카드가 다른 배치에 포함되는 문제가 있다.
		
			if( csGame.theGame.IsWaiting())
				csGame.theGame.ShowWait( false , true);
			
			if( arrayMotion.Count == 0)
			{
				lock(arrayMotion.SyncRoot)
				{
					// 가이드
					if( bMyHelp == false)
					{
						if( tMyIdle > 0)
						{
							MarkNextAvailMoves(true);
						}
					}
					else
					{
						ClearInvalidHelp( true);
					}
					
					// The second side gets help only when both players are local on this device.
					if(IsLocalGame())
					{
						if( bYourHelp == false)
						{
							if( tYourIdle > 0)
								MarkNextAvailMoves(false);
						}
						else
						{
							ClearInvalidHelp( false);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The longest remaining time among running motions, or 0 with none; DoReDeck waits at least
	/// this long.
	/// </summary>
	private float CalcTotalMotionTime()
	{
		float latest = 0;
		float courtime = 0;
		foreach(Motion m in arrayMotion)
		{
			courtime = m.GetLeftTime();
			if( courtime > latest)
				latest = courtime;
		}
		
		return latest;
	}
	
	/// <summary>
	/// True when no running motion is landing on that side's hand piles; DoAI waits for this before
	/// thinking for the opponent.
	/// </summary>
	private bool IsAnmationDone( bool bMy)
	{
		foreach(Motion m in arrayMotion)
		{
			if( IsMyHand(m.dstPosition, bMy))
				return false;
		}
		
		return true;
	}
	
	private bool IsMoving( csCard cs)
	{
		foreach(Motion m in arrayMotion)
		{
			if( m.card == cs)
				return true;
		}
		return true;
	}
	
	/// <summary>
	/// Collider bounds are in world space; the four corners are built there (LB the minimum, RT the
	/// maximum, LT and RB shifted by the width in x) and then turned into board-local points.
	/// </summary>
	private void GetOrigins()
	{
		BoxCollider boxcollider	= (BoxCollider) GetComponent( typeof( BoxCollider));
		Bounds boundBox	= boxcollider.bounds;
		
		Vector3 whd	= boundBox.size;
		LB				= boundBox.center - whd/2;
		RT				= boundBox.center + whd/2;
		LT				= RT - new Vector3( whd.x, 0, 0);
		RB				= LB + new Vector3( whd.x, 0, 0);
		
		LB				= this.transform.InverseTransformPoint( LB);
		RT				= this.transform.InverseTransformPoint( RT);
		LT				= this.transform.InverseTransformPoint( LT);
		RB				= this.transform.InverseTransformPoint( RB);
	}
	

	
	/// <summary>
	/// Splits a pile number into row = position % MAXROW and column = position / MAXROW; with rows
	/// of five, 12 is row 2 of column 2.
	/// </summary>
	public Vector3 GetCardPosition( int position)
	{
		return GetCardPosition( position % rule.MAXROW, position / rule.MAXROW);
	}
	
	/// <summary>
	/// Rows 0-4 spread at 0.25 steps across the width, and columns 0, 1 and 2 sit at 0, half and
	/// all of the depth. The height is the pile's current top, and each call adds up to 0.1 of
	/// random jitter in x and z, so two calls for one pile differ slightly.
	/// </summary>
	private Vector3 GetCardPosition( int row, int col)
	{
		// 평상시 카드가 위치할 곳을 정해줌.
		float xLocalPos	= row * 0.25f;
		float yLocalPos	= DeckHeight(row, col);	// the pile's own height, before the column is mirrored for the view

		// The middle column takes its x from the fraction tables instead of row * 0.25.
		if( col == 1)	// this is center, special!
			xLocalPos	= bUpsideDown ? _bposr[row] : _bpos[row];			// 3/8
		else
		{
			
			// The outer columns mirror differently by view: unflipped, columns 0 and 2 swap front
			// to back; flipped, x runs the other way across the board.
			if ( !bUpsideDown )
				col		= 2 - col;
			else
				xLocalPos= 1 - xLocalPos;
		}

		return new Vector3( LT.x + (RT.x - LT.x) * xLocalPos + Random.Range(-0.1f,0.1f),		//카드 위치에 약간씩 변화를 줌.
						yLocalPos,
						LB.z + (RT.z - RB.z) * col * 0.5f + Random.Range(-0.1f,0.1f));
						
	}
	
	/// <summary>
	/// The pile nearest a local point in the table plane, ignoring height. Strict mode needs a
	/// squared distance under 0.1 (about 0.32 units) and returns -1 beyond it; row 4 of the middle
	/// column is never returned.
	/// </summary>
	private int GetCardPosition( Vector3 xy, bool bStrict = false)
	{
		// 평상시 카드가 위치할 곳을 정해줌.
		int position		= -1;
		Vector3 distance;
		float minDist		= bStrict ? 0.1f : float.MaxValue;
		for( int col = 0; col < rule.MAXCOL; col ++)
		{
			for( int row  = 0 ; row < rule.MAXROW ; row ++)
			{
				if( row == 4 && col == 1)
					continue;
				
				distance		= GetCardPosition( row, col) - xy;
				distance.y = 0;
				if( distance.sqrMagnitude < minDist)
				{
					minDist = distance.sqrMagnitude;
					position = row + col * rule.MAXROW;
				}
			}
		}	
		
		return position;
	}
	
	/// <summary>
	/// Only pile tops are searched; the AI reply uses this to turn a card type back into a card,
	/// and it returns null when no top has that type.
	/// </summary>
	private csCard FindCardOnTop( int nType)
	{
		for( int i=0; i<15; i++)
		{
			csCard cs = GetCardOnTop( i);
			if( cs != null)
				if( cs.nType == nType)
					return cs;
		}	
		return null;
	}
	
	/// <summary>
	/// The top card of that side's deck, or null when the deck is empty.
	/// </summary>
	private csCard GetNextCard( bool bMy)
	{
		int from = bMy ^ bUpsideDown ? 7 : 8;
		return GetCardOnTop( from);
	}
	
	/// <summary>
	/// Position 9 is set before any Motion is built for the card, so the Motion records 9 as its
	/// source and the landing's StackMove takes the card out of the dealer.
	/// </summary>
	private csCard PickCardOnTop(int position)
	{
		if( cards[position].Count > 0)
		{
			csCard pick = cards[position].Last();
			cards[position].Remove( pick);
			pick.ShowFocus( 0);
			pick.position = 9;	// 일단 운반 위치
			if(!dealer.ContainsKey( pick.nType))
				dealer.Add(pick.nType, pick);
			return pick;
		}
		
		return null;		
	}

	/// <summary>
	/// Makes each pile's cards name that pile in position and returnPosition. A card with the wrong
	/// position, or lying more than about 0.32 from its pile, glides back at speed 4, and others
	/// snap; floor cards turn face up and deck cards face down.
	/// </summary>
	private void Try2FixCardPosition()
	{
		// 덱 카드에 배치는 그냥 아무렇게나 배치하므로 신경쓰지 말자.
		int h = 0;
		bool moved;
		for( int dest = 0; dest < 15 ; dest++)
		{
			foreach( csCard c in cards[dest].ToArray())
			{
				Vector3 newcardpos = c.transform.localPosition;
				moved = false;
				if( c.position != dest || GetCardPosition( c.transform.localPosition, true) != dest)
				{
					newcardpos	= GetCardPosition( dest);
					moved = true;
				}
				// The height index restarts at 0 for each pile, so the bottom card sits at 0.0625.
				newcardpos.y	= h * CARD_THICKNESS + 0.0625f;
				c.position		= dest;
				c.returnPosition= dest;
				if( dest == 5 || dest == 6)
					c.Flip( true);
				else if( dest == 7 || dest == 8)
					c.Flip( false);
				
				if( moved)
					arrayMotion.Add( new Motion( c, newcardpos, dest, c.transform.localRotation, 0, 4));
				else
					c.transform.localPosition	= newcardpos;
					
				h++;
			}
			h = 0;
		}
	}
	
	/// <summary>
	/// Resets only y to the stacking formula, skipping a card being dragged so it stays under the
	/// finger.
	/// </summary>
	private void Try2FixCardHeight()
	{
		int h = 0;
		for( int dest = 0; dest < 15 ; dest++)
		{
			foreach( csCard c in cards[dest])
			{
				if( c.isDragging)
					continue;
				float dstHeight	= h * CARD_THICKNESS + 0.0625f;
					
				Vector3 newcardpos = c.transform.localPosition;
				newcardpos.y = dstHeight;
				c.transform.localPosition = newcardpos;
				
				h++;
			}
			h = 0;
		}
	}
	
	/// <summary>
	/// Null for an empty pile; position must be 0-14.
	/// </summary>
	public csCard GetCardOnTop(int position)
	{
		if( cards[position].Count > 0)
		{
			return cards[position].Last();
		}
		
		return null;		
	}
	
	/// <summary>
	/// The card directly beneath front in its pile when that card is face up and of the same rank
	/// (nType % 13, so types 3 and 16 match). Returns null when front is at the bottom or not in
	/// the pile.
	/// </summary>
	public csCard GetSiblingCard(csCard front)
	{
		int p = front.position;
		if( cards[p].Count <= 1)
			return null;
		
		csCard back = null;
		for(int i=0; i < cards[p].Count ; i++)
		{
			if( cards[p][i] == front)
			{
				if( back != null && back.IsFaceUp() && Mathf.Abs(front.nType % 13 - back.nType % 13) == 0)
					return back;
				
				break;
			}
			else
				back = cards[p][i];
		}
		return null;
	}
	
	
	private bool IsNeglectableMove( csCard cs, int dst)
	{
		return cs.position == dst && cs.IsFaceUp();
	}
	
	
	/// <summary>
	/// Checks are ordered: a deck to its own floor (7 to 5, 8 to 6) always passes; otherwise decks
	/// are never sources and piles 7-9 never targets; the same pile passes (a flip); then the top
	/// cards decide.
	/// </summary>
	private bool IsValidActionMove(int src, int dst)
	{
		if( (src == 7 && dst == 5) || (src == 8 && dst == 6) )
			return true;
		// && binds tighter than ||, so this reads src 7, src 8, or a target from 7 to 9.
		if( src == 7 || src == 8|| dst >= 7 && dst <= 9)
			return false;
		if( src == dst )
			return true;
		
		bool bSameCol = (src / rule.MAXROW == dst / rule.MAXROW);
		csCard cs	= GetCardOnTop( src);
		csCard cd	= GetCardOnTop( dst);
		
		if(cs == null)
			return false;
		
		// An empty pile takes a card only from its own column; floors are in the middle column, so
		// an empty floor rejects hand cards.
		if (cd == null)
			return bSameCol;
		
		int nDelta	= Mathf.Abs(cs.nType % 13 - cd.nType % 13);
		// Within a column, a card stacks only on a face-up card of the same rank.
		if (bSameCol)
		{		
			// 옆으로 쌓는 규칙. 같은 숫자로만 쌓을 수 있고, 이미 놓인 카드는 뒤집혀있어야 한다.
			
			// 스피드전용
			return nDelta == 0 && cd.IsFaceUp();
		}
		else
		{
			// Across columns only the floors take cards, and only ranks one apart, with 0 and 12
			// counted as neighbours: 4 on 5 passes, and 12 on 0 passes with a delta of 12.
			if( dst != 5 && dst != 6)
				return false;
			return nDelta == 1 || nDelta == 12;
		}
	}
	
	/// <summary>
	/// Sums the five hand piles of that side's column.
	/// </summary>
	int CountLeftCard( bool bMy)
	{
		int total = 0;
		int at = GetCol( bMy) * rule.MAXROW;
		for( int i=0; i<5 ; i++)
		{
			total += cards[at].Count;
			at++;
		}
		return total;
	}
	
	private int CountCard( int position)
	{
		return cards[position].Count;
	}
	
	/// <summary>
	/// True when any card in the pile is face down, not just the top.
	/// </summary>
	private bool IsThereHiddenCard( int position)
	{
		foreach( csCard cs in cards[position])
		{
			if( !cs.IsFaceUp())
				return true;
		}
		
		return false;
	}
	
	private float DeckHeight( int row, int col)
	{
		return DeckHeight( col * rule.MAXROW + row, null);
	}
	
	
	/// <summary>
	/// The height the card's index in the pile gives, or 0 when the card is not there.
	/// </summary>
	private float FindHeight( int position, csCard cs)
	{
		int find = cards[position].IndexOf(cs);
		return find < 0 ? 0 : cards[position].IndexOf(cs) * CARD_THICKNESS + 0.0625f;
	}
	
	/// <summary>
	/// The height the next card on the pile would take; a pile of 3 gives 3 * 0.05 + 0.0625 =
	/// 0.2125, or 0.1625 when the excluded card is the top.
	/// </summary>
	private float DeckHeight( int position, csCard csExclude = null)
	{
		int	nStacked = CountCard( position);
		if( GetCardOnTop( position) == csExclude)
			nStacked--;
		return nStacked * CARD_THICKNESS + 0.0625f;
	}
	
	/// <summary>
	/// Inverse of the stacking formula: y 0.1625 gives index 2.
	/// </summary>
	public int _Height2N( float y)
	{
		return (int) Mathf.Round(( y - 0.0625f) / CARD_THICKNESS);
	}
	
	/// <summary>
	/// Sends every pile's cards to the dealer, each starting 0.05 s after the previous one (the
	/// thickness reused as a delay), then queues the shuffle, which runs after they land.
	/// </summary>
	public void PrepareNewRound( int nNewRound)
	{
		nRound = nNewRound;
		resetBoard();
		float d = 0;
		for( int i=0; i<15; i++)
		{
			while( cards[i].Count > 0)
			{
				arrayMotion.Add(new Motion( PickCardOnTop(i), 9,d, false));
				d += CARD_THICKNESS;
			}
		}
		
		BoardJob.Enqueue( JOB.SHUFFLE);
		
	}
		
	/// <summary>
	/// Only the dealer shuffles: every position is swapped with a random one, then the order is
	/// sent to the peer in network games or applied here otherwise.
	/// </summary>
	private void Shuffle()
	{
		if( !AmIDealer())
			return;
		
		// Reseeds from the clock, so later random calls no longer follow the per-opponent seed set
		// in Start.
		Random.seed = (int) System.DateTime.Now.Ticks;
		byte[] datas =	new byte[ 52];
		byte tmp;
		for( byte d = 0; d < 52; d++)
		{
			datas[d]	= d;
		}
		
		for( byte d = 0; d < 52; d++)
		{
			int p		= Random.Range(0, 52);
			tmp			= datas[d];
			datas[d]	= datas[p];
			datas[p]	= tmp;
		}
		
		if( IsNetworkGame())
			csGame.net.Talk( (byte) MSG_TYPE.Shuffle, csGame.my.RID, 0, 0, datas, true);
		else
			OnShuffle( datas);
	}
	
	/// <summary>
	/// Stops all motions, moves every pile card into the dealer, then destroys child cards that are
	/// not at position 9 or whose type is out of range.
	/// </summary>
	private void EnsureAllCardAtDealer()
	{
		lock(arrayMotion.SyncRoot)
			arrayMotion.Clear();
		for( int i=0;i<15;i++)
		{
			while( cards[i].Count > 0)
			{
				PickCardOnTop(i);
			}
		}
		
		var all = this.gameObject.GetComponentsInChildren<csCard>();
		foreach(csCard o in all.ToArray())
		{
			if( o.position != 9 || o.nType < 0 || o.nType > 52)
				Destroy(o.gameObject);
		}
	}
	
	/// <summary>
	/// Ignores data that is too short or holds a value of 52 or more; otherwise clears pending
	/// moves, gathers every card, and deals in a coroutine.
	/// </summary>
	private void OnShuffle( byte[] c)
	{
		if( c == null || c.Length < 52)
			return;
		for( int i = 0; i < 52; i++)
		{
			if( c[i] >= 52)
				return;
		}
		unConfirmedMove.Clear();
		EnsureAllCardAtDealer();
		StartCoroutine("CreateAllCards", c);
	}
	
	/// <summary>
	/// Entries 0-25 of the order go to row 2 and entries 26-51 to row 3 of the middle column, one
	/// pair each 0.1 s. DECK2HANDS is queued with the last pair and runs once all 52 have landed.
	/// </summary>
	private IEnumerator CreateAllCards(byte[] c)
	{
		for( int i=0;i < 26;i++)
		{
			CreateCard( 2, 1, c[i]);
			CreateCard( 3, 1, c[i + 26]);
			if( i == 25)
				BoardJob.Enqueue( JOB.DECK2HANDS);
			yield return new WaitForSeconds( .1f);
		}
	}
	
	private void debugdesks()
	{
		string s = "Dealer (9)=" + dealer.Count;
		for( int i = 0; i < 15 ; i++)
		{
			s += "\ndeck (" + i + ")=" + cards[i].Count;	
		}
		Debug.Log("== Decks \n" + s );
	}
	/// <summary>
	/// Deals 20 cards from each deck, one per hand pile per pass, 0.125 s apart: deck 8 feeds
	/// column 0 and deck 7 the piles from 10. Only passes 15-19, the top card of each pile with
	/// rows of five, land face up, and 6 cards stay in each deck.
	/// </summary>
	private void ActionDeck2Hands()
	{
		float delta = 0;
		for( int i= 0; i < 20; i++)
		{
			arrayMotion.Add( new Motion( PickCardOnTop(8), i % rule.MAXROW, delta, i >= 15, 1));
			arrayMotion.Add( new Motion( PickCardOnTop(7), i % rule.MAXROW + 10, delta, i >= 15, 1));
			delta += MOTION_TIME / 4;
		}

		BoardJob.Enqueue( JOB.DECK2FLOOR);
		BoardJob.Enqueue( JOB.BEGIN_GAME);
	}
	
	/// <summary>
	/// Stops all motions and moves both floor piles into the dealer.
	/// </summary>
	private void EnsureAllUsedCardAtDealer()
	{
		lock(arrayMotion.SyncRoot)
			arrayMotion.Clear();
		
		for( int i=5;i<=6;i++)
		{
			while( cards[i].Count > 0)
			{
				PickCardOnTop(i);
			}
		}
	}	
	
	// 딜러 카드에 넘겨버림.
	public void ReDeckStart()
	{
		PauseAction(true);
		byte tmp;
		int cnt = 0;
		float d = 0;
		byte[] dat = new byte[ 52];
		
		for( int i=5;i<=6;i++)
		{
			d=0;
			while( cards[i].Count > 0)
			{
				csCard cs = PickCardOnTop(i);
				dat[cnt++] = (byte) cs.nType;
				arrayMotion.Add(new Motion( cs, 9, d, false));
				d += CARD_THICKNESS;
			}
		}

		if( !AmIDealer())
			return;
		
		byte[] datArray = new byte[cnt];
		for( int i = 0; i < cnt; i++)
		{
			datArray[i] = dat[i];
		}

		Random.seed = (int) System.DateTime.Now.Ticks;
		for( int k = 0; k < cnt; k++)
		{
			int p		= Random.Range(0, cnt);
			tmp			= datArray[k];
			datArray[k]	= datArray[p];
			datArray[p]	= tmp;
		}
		if( IsNetworkGame())
			csGame.net.Talk( (byte) MSG_TYPE.Redeck, csGame.my.RID, 0, 0, datArray, true);
		else
			OnReDeckDataReceived( datArray);
	}
	
	/// <summary>
	/// Held between receiving the order and the REDECK_DO job that uses it.
	/// </summary>
	private byte[] _redeck_data = null;
	/// <summary>
	/// Rejects fewer than 2 entries, since the last two go to the floors, and more than 52.
	/// </summary>
	private void OnReDeckDataReceived( byte[] c)
	{
		if( c == null || c.Length < 2 || c.Length > 52)
			return;
		_redeck_data = c;
		BoardJob.Enqueue( JOB.REDECK_DO);
	}
	
	/// <summary>
	/// Starts after the running motions end, or after 1 s if that is longer. All but the last two
	/// types alternate by index between decks 7 and 8 (even to 7), and the last two land face up on
	/// floors 5 and 6: with 10 types, 0-7 fill the decks and 8 and 9 go to the floors.
	/// </summary>
	private void DoReDeck()
	{
		if( csGame.theGame)
			csGame.theGame.ShowWait(false, true);
			
		float d = Mathf.Max(1, CalcTotalMotionTime());
		int i = 0;
		csCard cs;
		if( _redeck_data != null && _redeck_data.Length >= 2)
		{
			for( ; i < _redeck_data.Length-2; i++)
			{
				if( !dealer.TryGetValue( _redeck_data[i], out cs))
					continue;
				arrayMotion.Add( new Motion( cs, 7 + (i&1), d, false));
				d += MOTION_TIME / 4;
			}
			if( dealer.TryGetValue( _redeck_data[i++], out cs))
				arrayMotion.Add(new Motion( cs, 5, d, true));
			if( dealer.TryGetValue( _redeck_data[i++], out cs))
				arrayMotion.Add(new Motion( cs, 6, d, true));
		}
		_redeck_data = null;
		
		BoardJob.Enqueue( JOB.CLEAR_HAND);
		BoardJob.Enqueue( JOB.RESUME_GAME);
	}
	
	private csCard GetFrom( int position, int nType)
	{
		return cards[position].Where( card => card.nType == nType ).ElementAt(0);
	}
	
	/// <summary>
	/// Flips the top of each deck onto its floor and ends with CLEAR_HAND and RESUME_GAME. A call
	/// with delay 0 counts a flip and shows both hands first. When both decks are empty it queues a
	/// redeck instead.
	/// </summary>
	private void ActionDeck2Floor( float delay = 0)
	{
		PauseAction(true);
		if ( delay == 0) 	// 대충 첫턴
		{
			nActionDeck++;
			this.myHand.SetActive( true);
			this.yourHand.SetActive( true);
		}
			
		myTimeout.cancel();
		yourTimeout.cancel();
		
		csCard pickHand = PickCardOnTop(7);
		csCard pickEnemy = PickCardOnTop(8);
		if( pickHand != null)
		{
			arrayMotion.Add( new Motion( pickHand, 5, delay, true));
		}
		
		if( pickEnemy != null)
		{
			arrayMotion.Add( new Motion( pickEnemy, 6, delay, true));
		}
			
		// 행동으로 설정하지 않으면 리덱.
		if( pickHand == null && pickEnemy == null)
		{
			BoardJob.Enqueue( JOB.REDECK);
		}
		else
		{
			// A deck base is clickable only once its deck is empty, which is when OnClick's deck
			// button case can act.
			myDeckBase.enabled = GetNextCard( true) == null;
			yourDeckBase.enabled = GetNextCard( false) == null;
			BoardJob.Enqueue( JOB.CLEAR_HAND);
			BoardJob.Enqueue( JOB.RESUME_GAME);
		}
	}
	
	/// <summary>
	/// Encodes the board as one byte per card type: a bottom card stores 0x80 | pile, any other
	/// card the type of the card below it, and 0x40 marks face up. On pile 5, type 10 face up under
	/// type 23 face up gives 0xC5 for 10 and 0x4A for 23.
	/// </summary>
	private void SendFullRecovery()
	{
		byte[] datas = new byte[ 52];
		for( int i=0; i< 15; i++)
		{
			int lastType = -1;
			foreach( csCard c in cards[i].ToArray())
			{
				//						뒤집혀졌나?\
				if( lastType == -1)
					datas[c.nType] = (byte) ((c.IsFaceUp()?0x40:0) | 0x80 | i);		// ON Deck
				else //    앞에 카드  \
					datas[c.nType] = (byte) ((c.IsFaceUp()?0x40:0) | lastType );		// On Card
				lastType = c.nType;
			}
		}
		csGame.net.Talk( (byte) MSG_TYPE.FullRecovery,GetPlayerRID( true), 0, 0, datas, true);
	}
	
	/// <summary>
	/// Rebuilds every pile from that encoding: for each pile it finds the card flagged 0x80 with
	/// that pile, then keeps adding the card whose link names the last one added. placed stops a
	/// chain from looping, and Try2FixCardPosition then moves the cards into place.
	/// </summary>
	private void OnFullRecovery( byte[] c)
	{
		if( c == null || c.Length < 52)
			return;
		lock(arrayMotion.SyncRoot)
		{
			bool[] placed = new bool[52];
			unConfirmedMove.Clear();
			dealer.Clear();
			arrayMotion.Clear();
			for( int i = 0 ; i < 15; i++)
				cards[i].Clear();
			
			myHand.SetActive( false);
			yourHand.SetActive( false);
			myTimeout.cancel();
			yourTimeout.cancel();
			bool bFaceUp= false;
			for( int slot = 0 ; slot < 15 ; slot ++)
			{
				int nNextType = -1;
				int curCardType = -1;
				for( int i=0; i < 52; i++)
				{
					if( (c[i] & 0x80) != 0 && (c[i] & 0x3F) == slot)	// 자리 찾음.
					{
						bFaceUp = (c[i] & 0x40) != 0;
						curCardType = i;
						break;
					}
				}
				
				while( curCardType != -1 && !placed[curCardType] && _cards[curCardType] != null)
				{
					placed[curCardType] = true;
					_cards[curCardType].Flip(bFaceUp);
					cards[slot].Add(_cards[curCardType]);
					
					nNextType = -1;
					for( int i=0; i < 52 && nNextType == -1 ; i++)
					{
						if( (c[i] & 0x80) == 0 && (c[i] & 0x3F) == curCardType)	// 자리 찾음.
						{
							nNextType = i;
							bFaceUp = (c[i] & 0x40) != 0;
							break;
						}
					}
					
					curCardType = nNextType;
				}
			}
			Try2FixCardPosition();
		}
	}
	
	/// <summary>
	/// moveParam packs the source in its high 16 bits and the target in its low 16, so 0x00030005
	/// is pile 3 to pile 5. The first matching unconfirmed move and later related ones are
	/// reversed.
	/// </summary>
	private void CancelMoveUpto(int nType, int moveParam)
	{
		int from	= (moveParam >> 16) & 0xFFFF;
        int to      = (moveParam) & 0xFFFF;
		
		int mv		= -1;
		
		for( int i=0; i < unConfirmedMove.Count && mv == -1; i++)
		{
			Motion m	= (Motion)	unConfirmedMove[i];
			if( m.card.nType == nType && m.srcPosition == from && m.dstPosition == to)
			{
				mv = i;
				break;
			}
		}

		if( mv >= 0)
			CancelMove( mv );
	}
	
	/// <summary>
	/// nLinkedType is a top type + 1 as GetLinkedCardParam makes it. The card lying just above that
	/// type in the target pile is found, and the unconfirmed move that put it there is cancelled;
	/// this returns false when there is no such card or move.
	/// </summary>
	private bool CancelMovedTo( int nLinkedType, int to)
	{
		int mv		= -1;
		csCard linked = null;
		for( int i = 0; i < cards[to].Count; i++)
		{
			if( cards[to][i].nType == nLinkedType-1)
			{
				if( i < cards[to].Count - 1)
					linked = cards[to][i+1];
				break;
			}
		}
		
		if( linked == null)
			return false;
		
		for( int i=0; i < unConfirmedMove.Count && mv == -1; i++)
		{
			Motion m	= (Motion)	unConfirmedMove[i];
			if( m.card.nType == linked.nType && m.dstPosition == to)
			{
				mv = i;
				break;
			}
		}

		if( mv == -1 )
			return false;
		else
			CancelMove( mv );
		return true;
	}
	
	/// <summary>
	/// Walks the unconfirmed moves from newest to oldest, undoing each one related to the lead move
	/// and stopping at the lead. Reversed cards go back to their piles at once through StackMove
	/// and glide there 0.125 s apart, and the AI pauses until the queued RESUME_GAME.
	/// </summary>
	private void CancelMove( int nIndex)
	{
		float delay = 0;
		int n = 0;
		PauseAction(true);
		Motion lead	= (Motion)	unConfirmedMove[nIndex];
		foreach(Motion m in unConfirmedMove.ToArray().Reverse())
		{
			if( !isRelatedMove( m, nIndex))
				continue;
			unConfirmedMove.Remove(m);
			m.Reverse(delay);
			if( StackMove( m.srcPosition,m.dstPosition, m.card) )
			{
				arrayMotion.Add(m);
				delay += MOTION_TIME/4;
				n++;
			}
			if(m== lead)
				break;
		}
		if( csOption.bCommLagWarn && n > 0)
		{
			csGame.ShortMsgQue.Enqueue( new csAlarmMessage( csGame.infoTexts[ (int) csGame.InfoTextCode.MOVE_CANCELLED], csGame.theGame.sndNotice));
		}
		Try2FixCardHeight();
		BoardJob.Enqueue(JOB.RESUME_GAME);
	}
	
	/// <summary>
	/// A move is related when it is the lead move, or shares a pile (as source or target) with a
	/// related move between the lead and itself. With lead A (0 to 5), B (3 to 5) shares pile 5 and
	/// is undone too, while C (1 to 2) is not.
	/// </summary>
	private bool isRelatedMove(Motion m, int org)
	{
		int my	= unConfirmedMove.IndexOf(m);
		if( my < 0)
			return false;
		if( my == org)
			return true;
		
		for( int i=my-1; i >= org; i--)
		{
			Motion prev = (Motion) unConfirmedMove[i];
			if( m.srcPosition == prev.dstPosition || m.srcPosition == prev.srcPosition || m.dstPosition == prev.dstPosition || m.dstPosition == prev.srcPosition)
			{
				if( isRelatedMove( prev, org))
					return true;
			}
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// A move to a floor first cancels a hand on that side's deck. Unconfirmed moves are then
	/// dropped from the front through the matching one, and the list empties entirely if none
	/// matches.
	/// </summary>
	private void OnConfirmedMove( int nType, int moveParam)
	{
		int from	= (moveParam >> 16) & 0xFFFF;
        int to      = (moveParam) & 0xFFFF;
        if( to == 5 || to == 6)
			ActionWhileHandOn( from);
		foreach(Motion m in unConfirmedMove.ToArray())
		{
			unConfirmedMove.Remove(m);
			if( m.card.nType == nType && m.srcPosition == from && m.dstPosition == to)
				break;
		}
	}
	
	/// <summary>
	/// Sends the card back to returnPosition at speed 4, face down only for a deck. A critical
	/// return into my own hand counts as a miss, with a pump and a sound.
	/// </summary>
	private void ActionReturn( csCard cs, bool bCritical = false)
	{
		if( bCritical && IsMyHand( cs.returnPosition, true))
		{
			nMiss ++;
			bDirty = true;
			missTracker.motion.DoMotion( csSimpleMotion.Motion.Pump, 0, 1f);
			csSimpleSpotSound.Create( sndMiss);	
		}
		arrayMotion.Add( new Motion( cs, cs.returnPosition, 0, cs.returnPosition != 7 && cs.returnPosition != 8, 4));
	}
	
	private bool ActionMove( int src, int dst, float delay = 0, bool bShowFace = false)
	{
		return ActionMove( GetCardOnTop(src), src, dst, delay, bShowFace);
	}
	
	/// <summary>
	/// returnPosition is set so a later return goes back here. In network games, moves from my own
	/// hand are also kept as unconfirmed until the peer answers.
	/// </summary>
	private bool ActionMove( csCard cs, int src, int dst, float delay = 0, bool bShowFace = false)
	{
		if( cs == null)
			return false;
		cs.returnPosition = src;
		cs.ShowFocus(0);
		Motion m = new Motion( cs, dst, delay, bShowFace, 2f);
		if( IsNetworkGame() && IsMyHand( src, true))
			unConfirmedMove.Add( m);
		arrayMotion.Add( m);
		return true;
	}
	
	/// <summary>
	/// A peer's move is entered into the piles at once. A face-down card is first turned over, so
	/// the Motion starts from face up and only glides.
	/// </summary>
	private void NetMove( csCard cs, int from, int to)
	{
		if( !cs.IsFaceUp())
			cs.transform.localRotation *= Quaternion.AngleAxis(180, Vector3.forward);
		
		StackMove( from, to, cs);
		cs.returnPosition = to;		// 되돌리기 없다. AI가 호텔카드까지 보고 선택했다는 가정.
		cs.position = to;
		arrayMotion.Add( new Motion( cs, to, 0, true, 2f));
		
	}
	
	private void ActionWhileHandOn( int src)
	{
		if( (myHand.activeSelf && IsMyHand(src, true))
		||	(yourHand.activeSelf && IsMyHand(src, false)))
		{
			this.myHand.SetActive( false);
			this.yourHand.SetActive( false);
			this.myTimeout.cancel();
			this.yourTimeout.cancel();
			csSimpleSpotSound.Create("CancelHand");
		}
		if( (myTimeout.isActiveAndEnabled && IsMyHand(src, true))
		||	(yourTimeout.isActiveAndEnabled && IsMyHand(src, false)))
		{
			myTimeout.reset(NEXTCARD_TIMEOUT);
			yourTimeout.reset(NEXTCARD_TIMEOUT);
		}
	}
	
	private bool AmIDragging( bool bMySide)
	{
		// 이중으로 드래그 하기 위한 변수.
		int from = GetCol( bMySide) * rule.MAXROW;
		for( int i= 0 ; i < 5; i++)
		{
			foreach( csCard c in cards[from].ToArray())
			{
				if( c.isDragging)
				{
					return true;
				}
			}
			from ++;
		}
		return false;
	}
	
	private bool OnClickCardAction( csCard cs, bool bMySide)
	{
		// 접전의 우해 체크
		if( cs != GetCardOnTop(cs.position))
		{		
			Try2FixCardHeight();
			if( cs != GetCardOnTop(cs.position))
				return false;
		}
		
		if( IsMyHand(cs.position, bMySide)) 
		{
			if( !cs.IsFaceUp()&& AmIDragging( bMySide) == false) // 맨위의 카드가 오픈되어 있으면 선택 불가.
			{
				ReportMove( cs, cs.position, cs.position);
			}
			return true;
		}
		else if( cs.position == GetMyDeck( bMySide)) // 덱카드 선택은 행동 실행 체크
		{
			HandOnDeck( cs.position, true);
			return true;
		}
		
		return false;
	}
	
	private Motion CreateCard( int row, int col, int nType)
	{
		// -1 means no card and creates nothing.
		if( nType == -1)
			return null;
			
		csCard cs;
		// A card is instantiated once per type and registered in the dealer and _cards; later
		// rounds reuse the dealer's copy, which EnsureAllCardAtDealer put there.
		if(!dealer.ContainsKey( nType))
		{
			GameObject o = (GameObject) Instantiate( pfCard, new Vector3(0, 5, 0), Quaternion.identity);
			o.transform.parent	= this.gameObject.transform;
			cs = o.GetComponent<csCard>();
			cs.SetType( nType);
			cs.myCam = viewCamera.camera;
			cs.handler = this;
			
			cs.position		= 9;
			dealer.Add( nType, cs);
			cs.draggable	= true;
			_cards[nType]	= cs;
		}
		else
		{
			cs	= dealer[nType];
		}
		
		// Queued to land face down on row + column * MAXROW.
		Motion m = new Motion(cs, col * rule.MAXROW + row);	// ..에 쌓인다.
		lock(arrayMotion.SyncRoot)
			arrayMotion.Add(m);
		return m;
	}
	
	private void UpdateCardParam( csCard cs){
	
		nLastMovedCard = cs.nType;
		cs.returnPosition = cs.position;
	}

	/// <summary>
	/// Returns false and changes nothing for a move within one pile or a card the target already
	/// holds. A card missing from its source pile is removed from whichever pile lists it, so it is
	/// never listed in two places.
	/// </summary>
	public bool StackMove( int from, int to, csCard cs)
	{
		// 이중으로 쌓이는 카드를 여기서 제거함. 만일 이중일시 to에는 쌓지 않음.
		lock(arrayMotion.SyncRoot)
		{
			if( from == to || cards[to].IndexOf(cs) >= 0)
				return false;
			// 보낸 카드에서 
			if(from == 9)	// Dealer
				dealer.Remove( cs.nType);
			else
			{
				if(!cards[from].Remove(cs))	// 문제 있으면 강제 디버깅...
				{
					for(int i=0; i < 15 ; i++)
						if(cards[i].Remove(cs))
							break;
				}
			}
						
			// 받는 카드에 쌓음...	
			if( to == 9)	// Dealer
				dealer.Add( cs.nType, cs);
			else
				cards[to].Add(cs);
		}
		
		return true;
	}
	
	// 맨 윗장 카드에 오브젝트를 놓음.
	private void showGameObject( int row, int col, ref GameObject instance, GameObject prefab, float yHeight = .5f)
	{
		if( !prefab)
			return;
		if( !instance)
		{
			instance = (GameObject) Instantiate( prefab);
			instance.transform.parent = this.gameObject.transform;
		}
		instance.transform.localPosition = GetCardPosition( row, col);
	}
	
	private void ClearGameObject( ref GameObject instance)
	{
		if( instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = null;
	}
	
	
	
	/// <summary>
	/// Clears the side's marks and idle time, so DoJob draws fresh help one frame later.
	/// </summary>
	private void RedrawHelp(bool bMySide)
	{
		ClearNextAvailMoves(bMySide);
		if(bMySide)
		{
			tMyIdle = 0;
			bMyHelp = false;
		}
		else
		{
			tYourIdle = 0;
			bYourHelp = false;
		}
	}

	/// <summary>
	/// Tries filter levels 3, 2, 1 and 0 in turn until one marks a card: 3 is a play to a floor, 2
	/// a face-down card to flip, 1 a stack that uncovers a hidden card, and 0 the deck. The deck's
	/// mark is then cleared when a higher level was found, when the hand is already on the deck, or
	/// when the side's hand is empty.
	/// </summary>
	private void MarkNextAvailMoves(bool bMySide)
	{
		int filterHelpLevel = 3;
		
		if( bMySide)
			bMyHelp = true;
		else
			bYourHelp = true;
			
		for(; filterHelpLevel >= 0 && !_MarkNextAvailMoves( bMySide, 1, filterHelpLevel); filterHelpLevel--){}
		
		if( filterHelpLevel > 0 || ( bMySide && myHand.activeSelf) || (!bMySide && yourHand.activeSelf) || CountLeftCard( bMySide) == 0)
		{	
			// 떼고 눌르는게 아닌, 대기 중에 누르는것도 행동 선택으로...
			csCard mv = GetNextCard( bMySide);
			if( mv != null)
				mv.ShowFocus( 0);
		}

	}
	
	/// <summary>
	/// At level 0 the deck's top card is marked when there is one. Otherwise each hand pile's top
	/// is marked when CanAction's level equals the filter, up to nMaxHelp marks, and every other
	/// top is cleared; it returns whether anything was marked.
	/// </summary>
	private bool _MarkNextAvailMoves(bool bMySide = true, int nMaxHelp = 5, int nFilterHelpLevel = 0)
	{
		int from = GetCol( bMySide);
		int nTotal	= 0;
		int nHelpMark = 0;
		csCard cs;

		if(nFilterHelpLevel == 0)
		{
			// 덱 도움
			// 행동으로 설정되는 카드만 help를 주도록 하였다. 
			cs = GetNextCard( bMySide);
			if( cs != null)
			{
				cs.ShowFocus( (int)CARD_HELP.FIND_FLIP);
				return true;
			}
		}

		// 보통 카드 도움.
		Vector3 dst			= Vector3.zero;
		for(int i= 0 ; i < 5; i ++)
		{
			from = this.GetCol( bMySide) * rule.MAXROW + i;
			cs = GetCardOnTop( from);
			if( cs!= null)
			{
				if ( (nHelpMark = CanAction( cs, ref dst)) == nFilterHelpLevel)
				{
					if( nTotal++ < nMaxHelp)
					{
						cs.ShowFocus( nHelpMark, dst);
						continue;
					}
				}
				cs.ShowFocus(0);
			}
		}
		return nTotal > 0;
	}
	
	/// <summary>
	/// Re-rates each top card and keeps its mark only when the level it shows still equals the
	/// level CanAction gives now; marks on cards under the tops are cleared. Any possible play
	/// clears the deck's mark, and with no marks left RedrawHelp restarts the cycle.
	/// </summary>
	private void ClearInvalidHelp( bool bMySide)		// 도움 해제 및 가능한 도움 취함.
	{
		int from = GetCol( bMySide);
		int nHelpMark	= 0;
		int nHelper = 0;
		int canmove	= 0;
		csCard cs;
		Vector3 dst			= Vector3.zero;
		for(int i= 0 ; i < 5; i ++)
		{
			from = this.GetCol( bMySide) * rule.MAXROW + i;
			cs = GetCardOnTop( from);
			if( cards[from].Count > 1)
				foreach( csCard cc in cards[from])
				{
					if( cc != cs)		// 컨선상 있으면. 컨투어가 남는 문제가 해결되지 않음.
						cc.ShowFocus(0);
				}
			if( cs!= null)
			{
				
				if( (nHelpMark = CanAction(cs, ref dst)) > 0)
					canmove++;
				
				if(cs.hasHelp() != nHelpMark || nHelpMark == 0)
					cs.ShowFocus(0);
				else
				{
					nHelper++;
					cs.ShowFocus( nHelpMark, dst);
				}
			}
		}
		
		if( canmove > 0 || nHelper > 0)
		{
			cs = GetNextCard( bMySide);
			if( cs != null && cs.hasHelp() > 0)
				cs.ShowFocus( 0);
		}
		
		if( nHelper == 0)
			RedrawHelp( bMySide);
	}
	
	/// <summary>
	/// Rates a card by its best play and fills in where the help points: 2 for a face-down card, 3
	/// for a floor, 1 for a stack within the column that helps only while the card's pile hides a
	/// face-down card, and 0 for none.
	/// </summary>
	private int CanAction(csCard cs, ref Vector3 dstloc)
	{
		dstloc		= cs.transform.position;
		
		if( !cs.IsFaceUp())
			return (int)CARD_HELP.FIND_FLIP;

		if( IsValidActionMove( cs.position, 5))
		{
			dstloc = GetCardPosition( 5);
			return 3;
		}
	    else	
    	if( IsValidActionMove( cs.position, 6))
		{
			dstloc = GetCardPosition( 6);
			return 3;
		}
		// The column of whichever side owns the card's pile.
		int from		= GetCol( IsMyHand( cs.position, true));
		for( int i = 0; i < 5 ; i++)
		{
			int dst	= from * rule.MAXROW + i;			
			if( (dst != cs.position) 
				&& IsThereHiddenCard(cs.position) 
				&&	IsValidActionMove( cs.position, dst))
			{
				dstloc = GetCardPosition( dst);
				return 1;
			}
		}
		
		return 0;
	}
	
	
	/// <summary>
	/// Clears the marks on the top cards of that side's five hand piles.
	/// </summary>
	private void ClearNextAvailMoves(bool bMySide)
	{
		int from = GetCol( bMySide);
		for( int i = 0; i < 5; i ++)
		{
			int dst	= from * rule.MAXROW + i;
			csCard cs = GetCardOnTop( dst);
			if( cs)
				cs.ShowFocus(0);
		}
	}
	
	private void ClearNextAvailMoves()
	{
		for( int i = 0; i < 15; i ++)
		{			
			csCard cs = GetCardOnTop( i);
			if( cs)
				cs.ShowFocus(0);
		}
	}
	
	/// <summary>
	/// Shows a value above a pile on the UI thread: float.MaxValue reads "Win", float.MinValue
	/// "Lose". The marker moves back by (to - from) / 5, or forward one unit when from and to are
	/// equal.
	/// </summary>
	public void debug(float from, float to, float v)
	{
		csGame.theGame.RunOnUIThread( delegate{	

		GameObject o = (GameObject) Instantiate( this.pfDebug);
		o.transform.parent	= this.gameObject.transform;
		o.transform.localPosition = GetCardPosition( (int) from) + Vector3.up + Vector3.back* (to/5f - from/5f);
		if( to == from)
			o.transform.localPosition += Vector3.forward;
		string s = string.Format( "{0:0.000}", v);
		if( v == float.MaxValue)
			s = "Win";
		if( v == float.MinValue)
			s = "Lose";
		s += "\n" + (int) from + " to " + (int) to;
		o.transform.GetComponent<csMsText>().UpdateText( s, 0, 0);
		debugs.Add( o);
		});
	}
	
	/// <summary>
	/// The AI moves only when it is not thinking, no motion lands on its piles, and its timer has
	/// run out. It refreshes rule, copies it into ai, and searches from the opponent's column.
	/// </summary>
	private void DoAI()
	{
		if( GetPlayerType(false) == PLAYER_TYPE.AI)
		{
			if( !ai.isThinking() && IsAnmationDone( false) && tAIMove < 0) // 최후 응답 후 1초 지연.
			{
				tAIMove = 0;
				rule.update();		// 최상위 보드 카드 갱신.
				rule.clone(ai);
				ai.doAI( GetCol(false), delegate( Vector3 v){
					// tAIMove was 0 at the start and LateUpdate has pulled it below 0 by the time
					// spent thinking, so a move cost of 1.2 s after 0.5 s of thought sleeps 0.7 s.
					// float.MaxValue then holds off a new search until the move runs.
					float difTime = tAIMove + ai.NextMoveCost();
					tAIMove = float.MaxValue;
					if( difTime > 0 && difTime < float.MaxValue)	// paused while thinking (float.MaxValue): no endless sleep
						System.Threading.Thread.Sleep((int) (difTime * 1000));
	                csGame.theGame.RunOnUIThread( delegate{
					
						// A zero vector means a hand on the AI's deck; otherwise x is the card
						// type, y the source pile and z the target.
						if(v== Vector3.zero)
							HandOnDeck( GetMyDeck( false), true);
						else
							ReportMove(FindCardOnTop( (int) v.x), (int) v.y, (int) v.z);
						
						tAIMove = ai.NextReactionDelay();
					});
				});
			}
		}
	}
	
	/// <summary>
	/// Destroys every open dialog and hides the wait sign.
	/// </summary>
	public void CancelDialogs()
	{
		if( csGame.theGame)
			csGame.theGame.ShowWait(false, true);
		
		if(popup.Count > 0)
		{
			foreach(csDialog d in popup.ToArray())
			{
				Destroy( d.gameObject);
			}
			popup.Clear();
		}
	}
	
	/// <summary>
	/// Tells each open dialog to expire.
	/// </summary>
	private void ExpireDialogs()
	{

		foreach(csDialog d in popup.ToArray())
		{
			d.Expire();
		}
	}
	
	/// <summary>
	/// True when the newest dialog has the given type.
	/// </summary>
	private bool IsDialogTop( DLG_TYPE type)
	{
		return popup.Count > 0 && popup.Peek().nDlgID == (int) type;
	}
	
	/// <summary>
	/// Closes any open dialogs first, so at most one shows. texts[0] is the message and the rest
	/// are buttons; OnDlgReturn reads result n as texts[n + 1] (for the quit dialog, 0 is exit and
	/// 1 restart). Types with no texts close dialogs and open nothing.
	/// </summary>
	private void CreateDialog( DLG_TYPE type, csText.Type info = csText.Type.NONE, int nParam = 0)
	{
		string [] texts = null;
		bool bOK = false;
		int nTimeout = 0;
		
		CancelDialogs();
		
		switch( type)
		{
			case DLG_TYPE.DLG_WAIT_ENTER:
				nTimeout = WAIT_FOR_DISCONNECTED_OPPONENT;
				texts = new string[]{ csText.get(csText.Type.DLG_WAIT_ENTER)};
				break;
			case DLG_TYPE.DLG_WAIT_SETUP:
				break;
			case DLG_TYPE.DLG_QUIT_RESTART:
				texts = new string[]{ csText.get(csText.Type.DLG_CONFIRM), csText.get(csText.Type.DLG_EXIT), csText.get(csText.Type.DLG_RESTART), csText.get(csText.Type.DLG_RESUME) };
				break;
			case DLG_TYPE.DLG_QUIT_NET_GIVEUP:
				texts = new string[]{ csText.get(csText.Type.DLG_CONFIRM), csText.get(csText.Type.DLG_GIVE_UP), csText.get(csText.Type.DLG_RESUME) };
				break;
			case DLG_TYPE.DLG_EXIT_ROOM_REGAME:
				texts = new string[]{ csText.get(csText.Type.DLG_EXIT_GAME), csText.get(csText.Type.DLG_EXIT), csText.get(csText.Type.DLG_RESTART), csText.get(csText.Type.CANCEL) };
				break;
			case DLG_TYPE.DLG_CONFIRM_GIVEUP:
				texts = new string[]{ csText.get(csText.Type.DLG_GIVE_UP_CONFIRM), csText.get(csText.Type.DLG_GIVE_UP), csText.get(csText.Type.DLG_RESUME) };
				break;
			case DLG_TYPE.DLG_DISCONNECT_SELF:
				break;
			case DLG_TYPE.DLG_DISCONNECT_OPPONENT:
				texts = new string[]{ csText.get(csText.Type.DLG_OPPONENT_DISCONNECT), csText.get(csText.Type.OK)};
				
				nTimeout = WAIT_FOR_DISCONNECTED_OPPONENT;
				break;
			case DLG_TYPE.DLG_WIN:
				texts = new string[]{  csText.get(csText.Type.DLG_ROUND_RESULT).Split( '/')[nRound] + "\n" + csText.get(csText.Type.DLG_WIN), csText.get(csText.Type.OK) };
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_LOSE:
				texts = new string[]{  csText.get(csText.Type.DLG_ROUND_RESULT).Split( '/')[nRound] + "\n" + csText.get(csText.Type.DLG_LOSE), csText.get(csText.Type.OK) };
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_WIN_BYSCORE:
				texts = new string[]{ string.Format( csText.get(csText.Type.DLG_GAME_RESULT), GetRoundScore(true), GetRoundScore(false)) + "\n" + csText.get(csText.Type.DLG_WIN), csText.get(csText.Type.OK)};
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_LOSE_BYSCORE:
				texts = new string[]{ string.Format( csText.get(csText.Type.DLG_GAME_RESULT), GetRoundScore(true), GetRoundScore(false)) + "\n" + csText.get(csText.Type.DLG_LOSE), csText.get(csText.Type.OK)};
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_DRAWGAME:
				break;
			case DLG_TYPE.DLG_NOGAME:		// 연습게임
				texts = new string[]{  csText.get(csText.Type.DLG_NOGAME), csText.get(csText.Type.DLG_EXIT), csText.get(csText.Type.CANCEL) };
				break;
			case DLG_TYPE.DLG_PROMOTION:
				break;
			case DLG_TYPE.DLG_SIMPLEWAIT:
				texts = new string[]{ csText.get(csText.Type.GP_MATCH_STARTING)+"\n\n"};
				nTimeout = -1;
				break;
			case DLG_TYPE.DLG_SIMPLECONFIRM:
				texts = new string[]{ string.Empty, csText.get(csText.Type.OK)};
				break;
			case DLG_TYPE.DLG_REQ_REGAME:
				texts = new string[]{ csText.get(csText.Type.REGAME_REQUESTED), csText.get(csText.Type.CANCEL), csText.get(csText.Type.DLG_RESTART)};
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_WAIT4REGAME:
				texts = new string[]{ csText.get(csText.Type.REGAME_WAIT4RESPONSE), csText.get(csText.Type.CANCEL)};
				nTimeout = -1;
				break;
		}
		
		// Passes the larger of 3 and the dialog timeout.
		csGame.SetFullFrameRate( Mathf.Max( 3, nTimeout));
		
		if( texts != null)
		{
			if( info != csText.Type.NONE)
				texts[0] += "\n" + string.Format( csText.get(info), GetPlayerSideName( true), GetPlayerSideName( false));
		
			GameObject o	= csDialog.Create( (int) type, 
													texts, 
													this, 
													FindUIPosition( uiCamera, 0, 0, -5 + popup.Count),
				                                    bOK, nTimeout);
			
			csDialog d = o.GetComponent<csDialog>();
			d.nParam = nParam;
			popup.Push( d );
		}
	}
	
	/// <summary>
	/// Pops one dialog for each dialog that returns. Choices that leave for the main menu return
	/// false, and all others return true.
	/// </summary>
	public override bool OnDlgReturn(csDialog dialog)
	{
		popup.Pop();
		
		switch( (DLG_TYPE) dialog.nDlgID)
		{
			case DLG_TYPE.DLG_QUIT_RESTART:
				switch( dialog.nResult)
				{
					case 0 :
						QuitGame( QUIT_TYPE.ENDGAME);
						if( csRealTimeManager.Instance!=null)
 						csRealTimeManager.Instance.CleanUp();
						csGame.ReturnLevelWithADs();
						return false;
					case 1 :
						ResetGame();
						PrepareNewRound(0);
						break;
					default:
						break;
				}
				break;
			case DLG_TYPE.DLG_REQ_REGAME:
				switch( dialog.nResult)
				{
					// A timeout declines the rematch like the cancel button.
					case -1 :	// timeout
					case 0 :
						csGame.net.Talk((byte)MSG_TYPE.AckReGame, (int) REGAME.No, 0, 0, null);
						break;
					case 1 :
						csGame.net.Talk((byte)MSG_TYPE.AckReGame, (int) REGAME.OK, 0, 0, null);
						
						break;
				}
				break;
			case DLG_TYPE.DLG_QUIT_NET_GIVEUP:
				switch( dialog.nResult)
				{
					case 0 :
						CreateDialog( DLG_TYPE.DLG_CONFIRM_GIVEUP);
						break;
					case 1 :
						break;
				}
				break;
			case DLG_TYPE.DLG_CONFIRM_GIVEUP:
				switch( dialog.nResult)
				{
					case 0 :
						QuitGame( QUIT_TYPE.GIVEUP);
						Return2MainMenu();
						break;
					case 1 :
						break;
				}
				break;
			case DLG_TYPE.DLG_WAIT_ENTER:
				// Closing the wait-for-entry dialog, whatever its result, reports a game that
				// never started.
				ReportGameResult( GetPlayerSide(true), QUIT_TYPE.NO_GAME);
				break;
			case DLG_TYPE.DLG_DISCONNECT_OPPONENT:
				ReportGameResult( true, QUIT_TYPE.GIVEUP);
				break;
			case DLG_TYPE.DLG_WIN:
			case DLG_TYPE.DLG_LOSE:
				// Either round result leads to readiness for the next round.
				ReportReadyForNextRound( nRound+1);
				break;
			case DLG_TYPE.DLG_WIN_BYSCORE:
			case DLG_TYPE.DLG_LOSE_BYSCORE:
				CreateDialog( DLG_TYPE.DLG_EXIT_ROOM_REGAME);
				break;
			case DLG_TYPE.DLG_EXIT_ROOM_REGAME:
				switch( dialog.nResult)
				{
					case 0 :
						QuitGame( QUIT_TYPE.ENDGAME);
						Return2MainMenu();
						return false;
					case 1 : // 재대결
						if( IsLocalGame())
						{
							ResetGame();
							PrepareNewRound(0);
						}
						else
						{
							RequestRegame();
						}
						break;
				}
				break;
			case DLG_TYPE.DLG_DRAWGAME:
			case DLG_TYPE.DLG_NOGAME:
				if( dialog.nResult == 0)
				{
					QuitGame( QUIT_TYPE.ENDGAME);
					Return2MainMenu();
					return false;
				}
				break;
			default:
				break;
		}

		return true;
	}
	
	void Return2MainMenu()
	{
		if( csRealTimeManager.Instance!=null)
 						csRealTimeManager.Instance.CleanUp();
		csGame.ReturnLevelWithADs();
	}
	
	
	/// <summary>
	/// For cards (button id 0): not at round end, face up, in my hand or in the opponent's hand
	/// when that side is also local, with no other card of that side being dragged, and on top of
	/// its pile after a height re-snap.
	/// </summary>
	public override bool isDraggable( int idButton, object param)
	{
		if( idButton == 0)
		{
			if( IsEndOfRound())
				return false;
					
			csCard cs =(csCard) param;
			if( !cs.IsFaceUp())
				return false;
			
			if( !IsMyHand(cs.position, true))
			{
				// 포기상태에 있으면.
				if(GetPlayerType(false) != PLAYER_TYPE.LOCAL || !IsMyHand(cs.position, false))
					return false;
			}
			
			if( AmIDragging( IsMyHand(cs.position, true)))
				return false;
			
			if( cs != GetCardOnTop(cs.position))
			{
				Try2FixCardHeight();
			
				return cs == GetCardOnTop(cs.position);
			}
		}
		return true;
	}
	
	/// <summary>
	/// A cancelled drop sends the card back without counting a miss.
	/// </summary>
	public override void OnDropCancel( int idButton, object param)
	{
		if( idButton == 0)
		{
			ActionReturn((csCard) param);
		}
	}
	
	// card, index
	public override bool OnDrop( int idButton, object param)
	{
		// Every pile is ranked by squared distance in the table plane from the dropped card, and
		// the nearest pile within 16 (4 units) that is not the card's own and takes the card gets
		// the move. Otherwise the card goes back, and the miss counts only when the nearest pile
		// was a floor.
		if( idButton == 0)
		{
			csCard cs = (csCard) param;
			Dictionary<int,float> dicPos = new Dictionary<int, float>();
			int i;
			for( i = 0; i < 15; i++)
				dicPos.Add( i, Vector3.Scale( GetCardPosition( i) - cs.transform.localPosition, new Vector3( 1, 0, 1)).sqrMagnitude);	// on the table, height aside
			var sortedPos = from pair in dicPos
              				orderby pair.Value ascending
                     		select pair;

            foreach( KeyValuePair<int, float> p in sortedPos)
            {
            	if( p.Key != cs.position && p.Value < 16f && IsValidActionMove( cs.position, p.Key))
            	{
					ReportMove( cs, cs.position, p.Key);
					cs.ShowFocus( 0);
					// cs.position still names the source pile here, since it changes only when the
					// card lands.
					ClearNextAvailMoves( IsMyHand( cs.position, true));
            		return true;
            	}
            }
            
				ActionReturn( cs,  sortedPos.First<KeyValuePair<int, float>>().Key == 5 || sortedPos.First<KeyValuePair<int, float>>().Key == 6);

			return true;
		}
		return false;
	}
	
	private void MoveGroup( csCard front, int from, int to)
	{
		float base_delay = 0;										
		int nLinkedCard	= GetLinkedCardParam( to) * 0x100 + front.nType;
		int nMove = from << 16 | to;
		if( !IsNetworkGame())
		{
			if( to == 5 || to == 6)
				ActionWhileHandOn( from);

			if(IsThereIncommingActionMove(to, front) || !IsValidActionMove( from, to))
			{
				ActionReturn( front, true);
				return;
			}
		}

		while(front != null)
		{
			ActionMove( front, from, to, base_delay, true);
			base_delay += .1f;
			
			if( IsNetworkGame())
				csGame.net.Talk((byte)MSG_TYPE.ReqConfirmMove, nLinkedCard, nMove, 0, null);
			
			nLinkedCard		= (front.nType+1) * 0x100;
			front			= GetSiblingCard(front);
			if( front != null)
				nLinkedCard |= front.nType;
		}
	}
	
	
	/// <summary>
	/// Card taps try my side first, then the opponent's side when that side is also local. Buttons
	/// 7 and 8 stand for my side and the other side's deck and act only when that deck is empty.
	/// Button 999 opens the menu dialog, and not while jobs are queued.
	/// </summary>
	public override bool OnClick( int idButton, object param)
	{
		bool bChecked = false;
		switch(idButton)
		{
			case 0:
				if( IsEndOfRound())
					return false;
				if (GetPlayerType(true) == PLAYER_TYPE.LOCAL)
					bChecked	= OnClickCardAction( (csCard) param, true);
				if( !bChecked && GetPlayerType(false) == PLAYER_TYPE.LOCAL)
					bChecked 	|= OnClickCardAction( (csCard) param, false);
				break;
				
			case 1:
			case 2:
				((csSimpleButton) param).motion.DoMotion( csSimpleMotion.Motion.Pump, 0, 3f);
				return true;
				
			case 7:case 8:
				if(GetPlayerType(idButton == 7) == PLAYER_TYPE.LOCAL && CountCard( GetMyDeck( idButton == 7)) == 0)
				{
					HandOnDeck(GetMyDeck(idButton == 7), true);
					return true;
				}
				break;
				
			case 999:
				if( BoardJob.Count > 0)
					return false;
					
				DLG_TYPE dlg =DLG_TYPE.DLG_QUIT_RESTART;
				// Against a connected opponent, the menu offers rematch or exit after the game
				// ended and give-up during it; against the AI or an absent opponent it offers exit
				// or rematch, and otherwise quit or restart.
				if( IsConnected())
					dlg = IsEndOfNetworkGame() ? DLG_TYPE.DLG_EXIT_ROOM_REGAME : DLG_TYPE.DLG_QUIT_NET_GIVEUP ;
				else switch( GetPlayerType( false))
				{
					case PLAYER_TYPE.AI:
					case PLAYER_TYPE.NONE:
						dlg = DLG_TYPE.DLG_EXIT_ROOM_REGAME;
						break;
				}
				
				CreateDialog( dlg);
				return true;
				
			default:
				break;
		}
		
		return bChecked;
	}
	
	public override void OnClick( csButton button)
	{
		OnClick( button.buttonID, null);
	}
	
	/// <summary>
	/// In round 0 before 4 cards reached the floors, any result counts as no game. When a game id
	/// exists, it reports 101 for no game, or 1 if Cho won and -1 if Han won (an upside-down player
	/// who wins sends -1). Both cities need a normal end.
	/// </summary>
	private void ReportGameResult( bool bMyWin, QUIT_TYPE type = QUIT_TYPE.NO_DIALOG)
	{
		bool bLocalGame = false;
		bool bDisconnected = false;

		// 시작전임. 게임 진행중을 체크해야 함. 1판 진행중 4번 턴 안에는 무효 처리
		if( nRound == 0 && rule.nTurn < 4)
			type = QUIT_TYPE.NO_GAME;

		switch(type)
		{
			case QUIT_TYPE.GIVEUP:
				CreateDialog( bMyWin ? DLG_TYPE.DLG_WIN_BYSCORE : DLG_TYPE.DLG_LOSE_BYSCORE, csText.Type.INFO_GIVEUP);
				break;
			case QUIT_TYPE.NO_GAME:	// 애매한 시점에서 나가기
				CreateDialog( DLG_TYPE.DLG_NOGAME);
				bLocalGame = true;
				break;
		}
		
		csGame.bBlockReturnOnDisconnect = true;
		
		if( csGame.nGameRID != 0)
		{
			if( bLocalGame)
				csGame.theGame.UpdateGameResult( 101);
			else if( bDisconnected)
				csGame.theGame.UpdateGameResult( 0);
			else
			{
				if( bMyWin && type == QUIT_TYPE.NO_DIALOG)
				{
					if( GetRoundScore( true) == 2 && GetRoundScore( false) == 0)
						csAchievement.Open( csAchievement.Type.Seoul);	// 빈 손 승리 
					if( RoundWinner[0] != GetPlayer( true))
						csAchievement.Open( csAchievement.Type.Tokyo);	// 역전
				}
	
				csGame.theGame.UpdateGameResult( ((bMyWin ^ bUpsideDown) ? 1 : -1));
			}
		}
		
		EndBoard();
	}
	
	public void EndBoard()
	{
		// Zeroing the id makes later ReportGameResult and OnCorrupt calls skip reporting.
		csGame.nGameRID			= 0;									// 1회 처리. 끝난 게임에선 OnDestory에서 Local5Result.Exit가 처리되지 않는다.
		csGame.saveUserData();
	}
	
	public void OnCorrupt()
	{
		if( csGame.nGameRID == 0)
			return;
		
		csGame.theGame.UpdateGameResult( 101);
		if( IsNetworkGame())
			csGame.net.Talk((byte)MSG_TYPE.QUIT, csGame.my.RID, (int)QUIT_TYPE.GIVEUP, 0, null);
		EndBoard();
	}

	/// <summary>
	/// Top type + 1, so 0 means an empty pile and type 0 still differs from empty.
	/// </summary>
	private int GetLinkedCardParam( int position)
	{
		csCard cs = GetCardOnTop(position);
		return cs == null ? 0 : cs.nType + 1;
	}
	
	// moveParam 1바이트 낭비하는 구조. 20 * 52 * 52. 한판에 몇번쯤 호출하나?. 4 바이트 낭비의 순간임.. 함부로 낭비하지 말것..
	
	// 행동카드에 도달하는 카드는 무조건 돌아가야 한다.
	private bool IsThereIncommingActionMove(int position, csCard csExclude)
	{
		foreach( Motion m in arrayMotion)
		{
			if( m.dstPosition == position && m.card.nType != csExclude.nType)
			{
				return true;
			}
		}
		
		return false;
	}
	
	// 이함수가 호출되면 두 카드를 주고받을 정보가 기록된다.
	private void ReportActionDeck2Floor()
	{
		if( IsNetworkGame())
		{
			int nParam = 0;
			if( GetCardOnTop(7) != null && GetCardOnTop(8) != null)
			nParam	= GetCardOnTop(7).nType << 8 | GetCardOnTop(8).nType;
			csGame.net.Talk((byte)MSG_TYPE.Deck2Floor, GetPlayerRID(true), nParam, 0, null, true);
		}
		else
		{
			OnActionDeck2Floor( GetPlayerRID(true));
			OnActionDeck2Floor( GetPlayerRID(false));
		}
	}

	private bool bMyDeck2FloorOK = false;
	private bool bYourDeck2FloorOK = false;
	
	/// <summary>
	/// The flip waits until both sides agree. Once both flags are set, further calls do nothing
	/// until CLEAR_HAND clears them.
	/// </summary>
	private void OnActionDeck2Floor( int RID)
	{
		// 중복 처리 방지.
		if( bMyDeck2FloorOK && bYourDeck2FloorOK)
			return;
		if( RID == GetPlayerRID( true))
			bMyDeck2FloorOK = true;
		if( RID == GetPlayerRID( false))
			bYourDeck2FloorOK = true;
		
		if( bMyDeck2FloorOK && bYourDeck2FloorOK) {
			PauseAction(true);
			BoardJob.Enqueue( JOB.DECK2FLOOR);
		}
	}
	
	/// <summary>
	/// A face-up card moved within its own pile is ignored; a face-down one flips. Network games
	/// move the card at once and ask the peer to confirm, while local games check the rules first
	/// and count a bad play as a miss.
	/// </summary>
	private void ReportMove( csCard cs, int from, int to)
	{
		if( cs == null)
			return;
		int nLinkedCard	= GetLinkedCardParam( to) * 0x100 + cs.nType;
		int nMove = from << 16 | to;
		
		if( from == to && cs.IsFaceUp())
			return;
		
		// 어차피 서버 반영까지 시간이 걸리지만, 바로 옮겨버리는 것으로 문제해결
		if( IsNetworkGame()) 
		{
			ActionMove(from, to, 0, true);
			csGame.net.Talk((byte)MSG_TYPE.ReqConfirmMove, nLinkedCard, nMove, 0, null);
		}
		else
		{
			if( to == 5 || to == 6)
				ActionWhileHandOn( from);
				
			if(IsThereIncommingActionMove(to, cs) || !IsValidActionMove( from, to) )
			{
				// 핸드쪽에 들어오면 잘못으로 친다.
				ActionReturn( cs, true);
				return;
			}
			ActionMove(from, to, 0, true);
		}
	}
	
	/// <summary>
	/// The card is found by type in the piles, and its real pile replaces the sent source. For a
	/// floor, a linked top that differs from ours means the two boards disagree: our own
	/// unconfirmed move is undone, or positions are fixed, and if the top still differs a full
	/// recovery is requested and the move dropped.
	/// </summary>
	public void OnReqConfirmMove( int nCardParam, int nMoveParam)
	{
		int from	= (nMoveParam >> 16) & 0xFFFF;
        int to      = (nMoveParam) & 0xFFFF;
        int card    = nCardParam & 0xFF;
        int linked  = (nCardParam >> 8) & 0xFF;
        csCard cs	= null;
        
        // Both values are masked to 16 bits and so are never negative; this only rejects piles
        // past 14.
        if( to >= 15 || from >= 15)
        	return;
        
        cs = null;
        for( int i=0; i<15 && cs == null; i++)
        {
        	foreach(csCard c1 in cards[i])
        	{
        		if( c1.nType == card)
        		{
        			cs = c1;
        			from = i;
        			break;
        		}
        	}
        }
        
        if( to == 5 || to == 6)
        {
			ActionWhileHandOn( from);	// 핸드 쌓기 할때 다른데 건드리면 취소.
			if( linked != GetLinkedCardParam( to) && IsNetworkGame())
			{
				if( !CancelMovedTo( linked, to))
					Try2FixCardPosition();
				if( linked != GetLinkedCardParam( to))
				{
					RequestRecovery();
					return;
				}
			}
		}

		// 행동은 받아.
        if( IsNetworkGame())
        {
        	if( cs != null)
				NetMove( cs, from, to);
        }
        else
        {
	    	ActionMove(from, to, 0, true);
    	}
    }
	
	/// <summary>
	/// Does nothing when that deck's hand already shows the requested state; otherwise it sends the
	/// change or applies it here.
	/// </summary>
	private void HandOnDeck(int position, bool bOn)
	{
		if( (GetMyDeck( true) == position && myHand.activeSelf == bOn) || (GetMyDeck( false) == position && yourHand.activeSelf == bOn))
			return;
		if( IsNetworkGame())
			csGame.net.Talk((byte)MSG_TYPE.HandOnDeck, position, bOn ? 1 : 0, 0, null, true);
		else
			OnHandOnDeck(position, bOn);
	}
	

	/// <summary>
	/// A hand on one deck starts the other side's countdown, and when it expires the flip happens
	/// anyway. Both hands down cancel both countdowns and agree at once; a hand lifted stops the
	/// countdown. Ignored once the round has ended.
	/// </summary>
	public void OnHandOnDeck(int position, bool bOn)
	{
		if( IsEndOfRound())
			return;
		
		if( GetMyDeck(true) == position)
		{
			myHand.SetActive( bOn);
			myTimeout.cancel();
			if( bOn)
			{
				yourTimeout.set( NEXTCARD_TIMEOUT, delegate(int key){
					ReportActionDeck2Floor();
				});
			}else{
				yourTimeout.cancel();
			}
		}
		
		if( GetMyDeck(false) == position)
		{
			yourHand.SetActive( bOn);
			yourTimeout.cancel();
		
			if( bOn)
			{
				myTimeout.set( NEXTCARD_TIMEOUT, delegate(int key){
					ReportActionDeck2Floor();
				});
			}else{
				myTimeout.cancel();
			}
		}

		if( this.myHand.activeSelf && this.yourHand.activeSelf)
		{
			this.myTimeout.cancel();
			this.yourTimeout.cancel();
			ReportActionDeck2Floor();
		}
		else
		if( bOn)
		{
			csSimpleSpotSound.Create("WannaCard");
		}
	}

	/// <summary>
	/// The flag makes LateUpdate report once per round; the winner is sent to the peer or handled
	/// here.
	/// </summary>
	public void ReportRoundWinner( int RID)
	{
		bReportRoundWinner = true;
		if( IsNetworkGame())
			csGame.net.Talk((byte)MSG_TYPE.RoundWinner, RID,0,0,null, true);
		else
		{
			OnRoundWinner(RID);
		}
	}
	
	/// <summary>
	/// The first winner of a round stands and later reports are ignored. Pending jobs are dropped,
	/// hands and countdowns are cleared, and END_ROUND runs once the motions end.
	/// </summary>
	private void OnRoundWinner( int RID)
	{
		if( RoundWinner[nRound] != null)
			return;
				
		PauseAction(true);
		
		RoundWinner[nRound] = GetPlayer( RID);
		bMyReady = bYourReady = false;
		tAIMove = float.MaxValue;
		BoardJob.Clear();
		
		myHand.SetActive( false);		// 더이상 먹을 필요 없으니.
		yourHand.SetActive( false);
		myTimeout.cancel();
		yourTimeout.cancel();
		
		BoardJob.Enqueue( JOB.END_ROUND);
	}
	
	/// <summary>
	/// Sends my readiness for the given round or handles it here.
	/// </summary>
	public void ReportReadyForNextRound( int nNextRound)
	{
		if( IsNetworkGame())
			csGame.net.Talk((byte)MSG_TYPE.Ready4Round, GetPlayerRID( true), nNextRound, 0, null,true);
		else
			OnReadyForNextRound( GetPlayerRID( true), nNextRound);
	}
	
	/// <summary>
	/// Rounds outside 0 to MAX_ROUND - 1 and repeated reports are ignored. Local and AI games mark
	/// the opponent ready at once; when both are ready the round starts, and while only the
	/// opponent is ready, open dialogs are told to expire.
	/// </summary>
	private void OnReadyForNextRound( int RID, int nNextRound)
	{
		if( nNextRound < 0 || nNextRound >= MAX_ROUND)
			return;
		// 중복 처리하지 않는다.
		if( (GetPlayerRID( true) == RID && bMyReady) || (GetPlayerRID( false) == RID && bYourReady))
			return;
		// 로컬 게임은 상대도 안올리므로 올림.
		if( IsLocalGame() || IsAIGame())
			bYourReady = true;
			
		if( GetPlayerRID( true) == RID)
			bMyReady = true;
			
		if( GetPlayerRID( false) == RID)
			bYourReady = true;
		
		if( bMyReady && bYourReady)
			PrepareNewRound(nNextRound);
		else
		if( !bMyReady)
			ExpireDialogs();
	}
	
	/// <summary>
	/// The dealer sends its board straight away and the other peer asks for it; local games just
	/// fix card positions.
	/// </summary>
	private void RequestRecovery()
	{
		if( IsNetworkGame())
		{
			if(AmIDealer())
				OnReqRecovery();
			else
				csGame.net.Talk( (byte) MSG_TYPE.ReqRecovery, 0, 0, 0, null, false);
		}
		else 
		{
			Try2FixCardPosition();
		}
	}
	
	/// <summary>
	/// Queued, so the board is sent after the running motions have landed.
	/// </summary>
	private void OnReqRecovery()
	{
		PauseAction(true);
		BoardJob.Enqueue( JOB.SENDRECOVERY);
	}

	/// <summary>
	/// Handles a Handshake. With player types already set it only closes dialogs and shows a notice
	/// if turns were already played. Otherwise it sets both types from the RIDs, answers with its
	/// own Handshake, and starts round 0.
	/// </summary>
	public void OnStartGame( int nGameTurn)
	{
		if( csBoard.playerCho != csBoard.PLAYER_TYPE.NONE)
		{
			CancelDialogs();
			if (csGame.nGameRID != 0)
				if(rule.nTurn != 0)
				csGame.ShortMsgQue.Enqueue( new csAlarmMessage( csText.get(csText.Type.INFO_TEXT).Split('/')[3], csGame.theGame.sndWarnning));
			return;
		}
		
		ResetGame();
		csBoard.playerCho = csGame.my.RID == csBoard.pCho.RID ? csBoard.PLAYER_TYPE.LOCAL : csBoard.PLAYER_TYPE.REMOTE;
		csBoard.playerHan = csGame.my.RID == csBoard.pHan.RID ? csBoard.PLAYER_TYPE.LOCAL : csBoard.PLAYER_TYPE.REMOTE;
		csGame.net.Talk( (byte) MSG_TYPE.Handshake, csGame.my.RID, rule.nTurn, 0, null);

		CancelDialogs();
		PrepareNewRound( 0);		
	}

	public void QuitGame( QUIT_TYPE nAction)
	{
		if( IsConnected())
		{
			if( IsNetworkGame())
				csGame.net.Talk((byte)MSG_TYPE.QUIT, csGame.my.RID, (int) nAction, 0, null);
			if( nAction == QUIT_TYPE.GIVEUP)
				ReportGameResult(false, nAction);
		}
	}
	
	/// <summary>
	/// A give-up counts as my win when the quitter is the opponent, and only while a game is
	/// running. A disconnect of either player opens a dialog; disconnect and end-game both mark
	/// that player absent, so a later rematch request is answered with Exit.
	/// </summary>
	public void OnOpponentQuit( int RID, QUIT_TYPE nAction)
	{
		// 현재 끝난상태이면 체크 할 필요 없다.
		switch( nAction)
		{
			case QUIT_TYPE.GIVEUP :
				if( !IsEndOfNetworkGame() && GetPlayerType(RID) != PLAYER_TYPE.NONE)
					ReportGameResult( GetPlayerRID(false) == RID, nAction);
				break;
			case QUIT_TYPE.DISCONNECT :
				if( RID>0)
					if(pCho.RID == RID || pHan.RID == RID)
						CreateDialog( DLG_TYPE.DLG_DISCONNECT_OPPONENT);
				SetPlayerType( RID, PLAYER_TYPE.NONE);
				break;
			case QUIT_TYPE.ENDGAME :
				// 원래는 서버에 접속시 RealTimeEvent.cs 에 강제로 로그 아웃을 보내서 본 사용자는 처리가 안되곤 했었다.
				SetPlayerType( RID, PLAYER_TYPE.NONE);
				break;
		}
		
		
	}
	
	/// <summary>
	/// Sets the type of whichever player has that RID.
	/// </summary>
	private void SetPlayerType(int rid, PLAYER_TYPE type)
	{
		if (pCho.RID == rid)
			playerCho = type;
		if (pHan.RID == rid)
			playerHan = type;
	}
	
	public void RequestRegame()
	{
		if( GetPlayerType( false) == PLAYER_TYPE.NONE)
		{
			OnAckRegame(REGAME.Exit);
			return;
		}
		
		if( csGame.bPremiumVersion || csGame.nStar + csGame.my.Purchased > 0)
		{
			if( IsNetworkGame())
			{
				//smaller RID 요청하고, Bigger RID 결과를 보낸다.
				CreateDialog( DLG_TYPE.DLG_WAIT4REGAME);
				csGame.net.Talk((byte)MSG_TYPE.ReqReGame, GetPlayer(true).RID, 0, 0, null);
			}
			else if( IsAIGame())
			{
				if( GetRoundScore( true) < 2)
					OnAckRegame(REGAME.OK);
				else
					OnAckRegame(REGAME.Exit);
			}
		}
		else
		{
			csGame.theGame.OnShortageOfHeart();
		}
	}
	
	public void OnRequestRegame(int RID = 0)
	{
		if ( RID == GetPlayer(true).RID)
		{
			OnAckRegame(REGAME.Exit);
			return;
		}
		
		if( csGame.bPremiumVersion || csGame.nStar + csGame.my.Purchased > 0)
		{
			if( IsDialogTop( DLG_TYPE.DLG_WAIT4REGAME))
				csGame.net.Talk((byte)MSG_TYPE.AckReGame, (int) REGAME.OK, 0, 0, null);
			else
				CreateDialog( DLG_TYPE.DLG_REQ_REGAME);
		}
		else
		{
			csGame.net.Talk((byte)MSG_TYPE.AckReGame, (int) REGAME.Not_Enough_Star, 0, 0, null);
		}
		
	}
	
	/// <summary>
	/// Any answer other than OK is shown in a one-button dialog with a message for the reason.
	/// </summary>
	public void OnAckRegame(REGAME nParam1)
	{
		switch( nParam1)
		{
			case REGAME.OK:
				Regame();
				break;
			case REGAME.No:
				CreateDialog( DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_DECLINED);
				break;
			case REGAME.Not_Enough_Star:
				CreateDialog( DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_NOT_ENOUGH_STAR);
				break;
			case REGAME.Exit:
				CreateDialog( DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_OPPONENT_QUIT);
				break;
		}
	}
	
	/// <summary>
	/// Asks for a new match record for both players and restarts with the third integer of the
	/// reply (index 2) as the new game id, on the UI thread.
	/// </summary>
	private void Regame()
	{
		CreateDialog( DLG_TYPE.DLG_SIMPLEWAIT);
		csGame.theGame.RequestMatchRecord( pCho.RID, pHan.RID, delegate( csTextFile src ) {
            csGame.theGame.RunOnUIThread( delegate
            {
				RestartGame( src.getIntArg(2));
			});
        });
	}
	
	/// <summary>
	/// Sends the new game id to the peer or applies it here.
	/// </summary>
	private void RestartGame(int NewGameID)
	{
		if( IsNetworkGame())
			csGame.net.Talk((byte)MSG_TYPE.RestartGame, NewGameID, 0, 0, null, true);
		else 
			OnRestartGame(NewGameID);
	}
	
	/// <summary>
	/// Stores the new game id, resets scores and dialogs, and deals round 0.
	/// </summary>
	private void OnRestartGame(int NewGameID)
	{
		csGame.nGameRID	= NewGameID;
		csGame.theGame.PremiumAccountStarControl();
		ResetGame();
		CancelDialogs();
		PrepareNewRound( 0);
	}
	
	public void ShowEmotion( int RID, int nIndex)
	{
		if( IsNetworkGame())
			csGame.net.Talk( (byte) MSG_TYPE.ShowEmotion, RID, nIndex, 0, null, true);
		else
			OnShowEmotion( RID, nIndex);
		
	}
	
	/// <summary>
	/// Either info panel, or both, shows the emotion when its player's RID matches.
	/// </summary>
	private void OnShowEmotion( int RID, int nIndex)
	{
		if( myInfo.mPlayer.RID == RID)
		{
			myInfo.SetEmotion( nIndex);
		}
		
		if( opponentInfo.mPlayer.RID == RID)
		{
			opponentInfo.SetEmotion( nIndex);
		}

	}
	
	/// <summary>
	/// Turns each message's notify type back into MSG_TYPE and passes its parameters to the
	/// matching handler.
	/// </summary>
	private void OnNetMessage(csNetwork.typeNotify r)
	{
		switch((MSG_TYPE) r.nNotifyType)
        {
          	case MSG_TYPE.Handshake:
           		OnStartGame(r.nParam2);
           		break;
           	case MSG_TYPE.ReqConfirmMove:
	           	OnReqConfirmMove( r.nParam1, r.nParam2);
	           	break;
	           	
			case MSG_TYPE.ConfirmedMove:
				OnConfirmedMove( r.nParam1, r.nParam2);
				break;
				
			case MSG_TYPE.CancelMove:
				CancelMoveUpto( r.nParam1, r.nParam2);
				break;
			
			case MSG_TYPE.HandOnDeck:
				OnHandOnDeck( r.nParam1, r.nParam2 == 1);
				break;
			case MSG_TYPE.Shuffle:
				OnShuffle( r.data);
				break;
			case MSG_TYPE.Redeck:
				OnReDeckDataReceived( r.data);
				break;
			case MSG_TYPE.Deck2Floor:
				OnActionDeck2Floor( r.nParam1);
				break;
			case MSG_TYPE.ReqRecovery:
				OnReqRecovery();
				break;
			case MSG_TYPE.FullRecovery:
				OnFullRecovery( r.data);
				break;
			case MSG_TYPE.Ready4Round:
				OnReadyForNextRound(r.nParam1, r.nParam2);
				break;
			case MSG_TYPE.RoundWinner:
				OnRoundWinner( r.nParam1);
				break;
			case MSG_TYPE.QUIT:
				OnOpponentQuit( r.nParam1, (QUIT_TYPE) r.nParam2);
				break;
			case MSG_TYPE.ReqReGame:
				OnRequestRegame( r.nParam1);
				break;
			case MSG_TYPE.AckReGame:
				OnAckRegame( (REGAME) r.nParam1);
				break;
			case MSG_TYPE.RestartGame:
				OnRestartGame(  r.nParam1);
				break;
			case MSG_TYPE.ShowEmotion:
				OnShowEmotion(  r.nParam1, r.nParam2);
				break;
		}
	}
	
	/// <summary>
	/// A remote player's disconnect during a game becomes a QUIT message in netMsgs, so Update
	/// handles it in order with the other messages.
	/// </summary>
	public static void OnPlayerDisconect( int id)
	{
		if( csGame.nGameRID != 0 && GetPlayerType(id) == PLAYER_TYPE.REMOTE)
		{
			csNetwork.typeNotify n	= new csNetwork.typeNotify();
			n.nNotifyType			= (int) MSG_TYPE.QUIT;
			n.nParam1				= id;
			n.nParam2				= (int) QUIT_TYPE.DISCONNECT;
			
			csGame.netMsgs.Enqueue( n);
		}
	}
	
	/// <summary>
	/// Returns Cho or Han by RID, checking Cho first, or null for any other RID.
	/// </summary>
	public static player GetPlayer( int RID)
	{
		if( csBoard.pCho.RID == RID)
			return pCho;
		if( csBoard.pHan.RID == RID)
			return pHan;
		
		return null;
	}
}
