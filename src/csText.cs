using UnityEngine;

/*
넘겨주는 Index에 따라 의한 중요도
전역(글로벌 변수)으로 만들어 둔것이 아니라 Enum을 사용해
 언어번역의 순서 변경에 따른 오류를 방지 할 수 있다
번역파일이 길어도 오타가 나면 Enum값 인식이 실패하여 Analyzer
 로드중 오류 발생을 방지 할수 있다.
*/
public class csText{
	/// <summary>
	/// Each member's numeric value is the position of its text in every language table, starting
	/// from QUIT at 0. For example, RECORD_FORMAT is 7, so get reads txt[7].
	/// </summary>
	public enum Type{
		/// <summary>
		/// NONE is -1, so it is not a valid index. Passing it to get throws
		/// IndexOutOfRangeException, so it can only serve as a "no text" marker kept away from get.
		/// </summary>
		NONE = -1,
		QUIT,							// Do you want to quit?
		OK,								// OK
		CANCEL,							// Cancel
		GUEST,							// Guest
		VICTORY,						// Victory
		TIMES,							// Times
		RECORD,							// Record
		RECORD_FORMAT,					// {0:D} Win {1:D} Lose
		GUP,							// Gup
		DAN,							// Dan	
		RATING,							// Rating
		NOVICE,							// Novice
		RANK,							// Rank
		GAME_START,						// Game Start
		GAME_CONFIG,					// Game Config
		GAME_CREDIT,					// Game Credit
		DLG_CONFIRM,					// What about match?
		DLG_EXIT,						// Exit
		DLG_RESTART,					// Restart
		DLG_RESUME,						// Resume
		UNPLUGGED_2PLAY,				// OFFLINE 2PLAY
		UNCERTAIN,						// Uncertain
		DLG_REPOSITION_MSMS,			// 'M'any to 'S'ingle via 'M'any reposition
		DLG_REPOSITION_MSSM,			// 'M'any to 'S'ingle via 'S'ingle reposition
		DLG_REPOSITION_SMSM,			// 'S'ingle to 'M'any via 'S'ingle reposition
		DLG_REPOSITION_SMMS,			// Si'ngle' to 'M'any via 'M'any reposition
		DLG_WAIT_REPOSITION,			// Wait reposition
		DLG_GIVE_UP_CONFIRM,			// Capitulation confirm
		DLG_GIVE_UP,					// Capitulation
		DLG_MATCH,						// Matching
		DLG_MATCHFAIL,					// MatchFail
		DLG_INAPPS,						// ready purchase
		DLG_INAPPS_10,					// Purchase10
		DLG_INAPPS_30,					// Purchase30
		DLG_INAPPS_50,					// Purchase50
		DLG_INAPPS_100,					// Purchase100
		OPT_MAINMENU,					// Main Menu
		OPT_AUDIO,						// Audio
		OPT_OFF,						// Audio Off
		OPT_ON,							// Audio On
		OPT_MUSIC,						// Music
		OPT_EFFECT,						// Effect
		OPT_VOICE,						// Voice
		OPT_GAMEPLAY,					// Game Play
		OPT_DEFAULT_OPPONENT,			// Opponent
		OPT_AIONLY,						// AI Only
		OPT_HUMAN_AI,					// Human or AI
		OPT_HUMAN_ONLY,					// Human Only
		OPT_ONE,						// Rule1
		OPT_DOUBLE,						// Rule2
		OPT_USERNAME,					// Same as Chatting/Message/Bot/etc
		OPT_CREDIT_RATING,				// Credit & Rating
		PREMIUM_ACCOUNT,				// Premium Account
		PREMIUM_ACCOUNT_THX,			// Thanks
		PREMIUM_ACCOUNT_INFO,			// Info
		CITY_ATHENS,					// Athens
		CITY_ROMA,						// Roma
		CITY_ISTANBUL,					// Istanbul
		CITY_RIO,						// Rio de Janeiro
		CITY_SYDNEY,					// Sydney
		CITY_BEIJING,					// Beijing
		CITY_Ayutthaya,					// Ayutthaya
		CITY_NEWYORK,					// New York
		CITY_CAIRO,						// Cairo
		CITY_VEGAS,						// Las Vegas
		CITY_EASTER,					// Easter Island
		CITY_LONDON,					// London
		CITY_BARCELONA,					// Barcelona
		CITY_Phnom_Penh,				// Phnom Penh
		CITY_Taj_Mahal,					// Taj Mahal
		CITY_PARIS,						// Paris
		CITY_MOSCOW,					// Moscow
		CITY_LA,						// Los Angeles
		VICTORY_CEREMONY,				// Check Victory Ceremony
		VICTORY_INFO,					// Players info
		DLG_NETWORKFAIL,				// NetworkFail
		QUIT_GAME,						// Quit Game
		RECONNECT,						// Reconnect
		DLG_WAIT_ENTER,					// Wait opponent enter
		DLG_ROUND_RESULT,				// Round Result
		DLG_GAME_RESULT,				// Game Result
		DLG_WIN,						// You win
		DLG_LOSE,						// You lose
		DLG_DRAW,						// Draw
		DLG_EXIT_GAME,					// Exit Game?
		INFO_GIVEUP,					// Give up
		INFO_DISCONNECT,				// Disconnected
		INFO_CHECKMATE,					// Checkmate/Rondeshsh
		INFO_TIMEOUT,					// Timeout
		INFO_STALEMATE_REPEAT,			// Stalemate
		INFO_STALEMATE_IDLE,			// Stalemate
		INFO_STALEMATE_NOMOVE,			// Stalemate
		DLG_LC,							// Qualifiers
		DLG_LC1,						// Semifinals
		DLG_LC2,						// Finals
		DLG_RECOVERY_FAIL,				// Recovry Failed
		DLG_OPPONENT_DISCONNECT,		// Opponent Disconnect
		DLG_NOGAME,						// No game
		DLG_BAN_OPPONENT,				// Ban Opponent
		GET_FREE_STARS,					// You've got free stars
		SERVER_DOWN,					// Server down
		CONGRATULATION_ACHIEVEMENT,		// Achievement
		THANKYOU_WATCH_AD,				// Thank you reward AD
		DLG_CHESS_PROMOTION,			// 체스 승진
		DLG_CHESS_QUEEN,									// 퀸
		DLG_CHESS_ROOK,										// 룩
		DLG_CHESS_BISHOP,									// 비숍
		DLG_CHESS_KNIGHT,									// 나이트
		LADDER_RANKING,
		LADDER_TAG,
		LADDER_SEASONINFO,
		OPT_RATING_DATA,
		RL_TITLE,
		RL_TABS,
		RL_SIDE,
		RL_RESULT,
		RL_BUTTONS,
		IAP_CHECK_NOTIFY,
		IAP_RESET_RECORD,
		IAP_REPLAY_END,
		IAP_MESSAGE,
		NOT_ENOUGH_RESERVED_HEART,
		IAP_COMPLETED,
		TIPS_OF_DAY,
		PLAY_CHOICE_INFO,
		PLAY_WATCH,
		PLAY_NOTWATCH,
		REWARD_ADS_DISABLED,
		LEAVE_MSG_BONUS,
		BUY_STAR,
		OPT_RATING,
		OPT_VIDEOADS,	// Video Advertisement
		GP_SIGNIN,
		GP_SIGNOUT,
		GP_MATCH_CANCELED,
		GP_MATCH_WAIT,
		GP_MATCH_INCOMING,
		GP_MATCH_ACCEPTED,
		GP_MATCH_DECLINED,
		OPT_CHECKOFF_HELP,
		GP_MATCH_STARTING,		// "Preparing Match"
		GP_MATCH_NOTENOUGHSTAR,	// "Not enough star"
		INFO_TEXT,
		OPT_KAMCORD,			// "Video Replay"
		KAMCORD_INFO,			// "Watch or Share\nthe replay of\nlast match"
		OPT_HEATREDUCE,			// HEAT REDUCE
		INFO_STALEMATE_IMPOSSIBLE,	// STALEMATE 너무 말을 많이 잡음
		INFO_INCOMMING_MSG,
		GUEST_LOGIN,			// 손님으로 접속
		GUEST_DONTDOTHAT,		// 손님으로 접속시는 할 수 없는 기능입니다.
		OPT_REPORT,				// 버그리포트
		OPT_COMM_LAG,			// 경합알림경고
		CHAMP_1,				// 챔피언
		CHAMP_2,				// 그랜드 마스터
		CHAMP_3,				// 마스터
		REMOVE_ADS,				// 광고제거
		REMOVE_ADS_THX,			// 광고제거 구매감사
		REMOVE_ADS_RECOVERY,	// 광고제거 복원
		/// <summary>
		/// WIN and LOSE are separate entries from DLG_WIN and DLG_LOSE. Each has its own slot in
		/// every table.
		/// </summary>
		WIN,
		LOSE,
		
		/// <summary>
		/// OPT_MOVE_DBLCLICK is the last text at index 166, so every table must hold at least
		/// 167 strings.
		/// </summary>
		REGAME_REQUESTED,			// 재경기 요청 도착
		REGAME_DECLINED,			// 재경기 거절
		REGAME_NOT_ENOUGH_STAR,		// 재경기 불능(상대 별부족)
		REGAME_WAIT4RESPONSE,		// 재경기 응답 기다림
		REGAME_OPPONENT_QUIT,		// 재경기 상대 종료
		OPT_MOVE_DRAG,				// Drag
		OPT_MOVE_DBLCLICK,			// Double tap
		ENDING_ROUND1 = DLG_LC,		// the league texts DLG_LC..DLG_LC2
		OPT_TYPEMATCHING_MOVE = OPT_AIONLY,	// texts of csMobileHelper.TypeMatching
	}

	/// <summary>
	/// Returns the text for one id in the language reported by csLocale. Any language not listed
	/// below falls back to the English table.
	/// </summary>
	public static string get(csText.Type type){
		// The locale is read on every call, so a change of language takes effect on the next
		// lookup without any caching here.
		switch(csLocale.getLocale()){
		case csLocale.Language.KO:	return csTextKO.txt[(int)type];	// 한국어
		case csLocale.Language.JA:	return csTextJA.txt[(int)type];	// 일본어
		case csLocale.Language.CN:	return csTextCN.txt[(int)type];	// 중국어
		case csLocale.Language.TW:	return csTextTW.txt[(int)type];	// 대만어
		case csLocale.Language.RU:	return csTextRU.txt[(int)type];	// 러시아어
		default:					return csTextEN.txt[(int)type];	// 외 영어
		}
	}
}
