using UnityEngine;

/*
 * 알릴 텍스트 추가시, 텍스트 추가와 enum초기화도 확인해아함
 * 텍스트 추가시 영문도 추가 해야함.
 */

public class csTextEN{
	/// <summary>
	/// English table and fallback for every locale not handled in csText.get. It is indexed by
	/// (int)csText.Type, so its length and order define what the other tables must match.
	/// </summary>
	public static string[] txt = new string[]{
		"Do you want to quit?",			//	QUIT,
		"OK",							//	OPT_OK
		"Cancel",						//	OPT_CANCEL
		"Guest",						//	DLG_GUEST
		"Victory",						//	DLG_VICTORY,
		"",								//	DLG_TIMES,
		"Record",						//	DLG_RECORD,
		"{0:d} Win {1:d} Lose",			//	DLG_RECORD_INFO,
		"Class",						//	DLG_GUP,
		"Dan",							//	DLG_DAN,
		"RP(Ranking Point)",			//	DLG_POINT,
		"Novice",						//	DLG_NOVICE,
		"Rank",							//	DLG_RANK,
		"Start",						//	MENU_GAME_START,
		"Options",						//	MENU_OPTIONS,
		"Credit",						//	DLG_CREDIT
		"What about match...?",			//(통일)	DLG_CONFIRM,
		"Exit",							//(통일)	DLG_EXIT,
		"Restart",						//(통일)	DLG_RESTART,
		"Resume",						//(통일)	DLG_RESUME,
		"Offline 2 Players",			//	UNPLUGGED_2PLAY
		"??",								//	UNCERTAIN,
		"You did not sign in Gamecenter",	// DLG_REPOSITION_MSMS
		"Gamecenter notice",				// DLG_REPOSITION_MSSM
		"Choice to user Gamecenter, \nor normal matching",	// DLG_REPOSITION_SMSM
		"Gamecenter matching failed,\nnormal matching",		// DLG_REPOSITION_SMMS
		"Please wait",		// DLG_WAIT_REPOSITION
		"Do you really want to give up?",	//	DLG_GIVE_UP_CONFIRM
		"Give up",							//	DLG_GIVE_UP
		"Finding opponent for {0:S}",			// DLG_MATCH
		"Matching failed.\nTry again later, please.",		//	DLG_MATCHFAIL,
		"Choose item to purchase, please.",	//	DLG_INAPPS,
		"10 Stars",							//	DLG_INAPPS_10
		"30 Stars",							//	DLG_INAPPS_30
		"50 Stars",							//	DLG_INAPPS_50
		"100 Stars",						//	DLG_INAPPS_100
		"Main Menu",						//	OPT_MAINMENU,
		"Audio",							//	OPT_AUDIO,
		"OFF",								//	OPT_OFF,
		"ON",								//	OPT_ON,
		"Music",							//	OPT_MUSIC,
		"Effect",							//	OPT_EFFECT,
		"VoiceOver",						//	OPT_VOICE,
		"Game Play",						//	OPT_GAMEPLAY,
		"Opponent",							//	OPT_DEFAULT_OPPONENT,
		"Computer Only",					//	OPT_AIONLY,
		"User or Computer",					//	OPT_HUMAN_AI,
		"User Only",						//	OPT_HUMAN_ONLY,
		"??",								//	OPT_ONE,
		"??",								//	OPT_DOUBLE,
		"Account",							//	OPT_USERNAME,
		"Version & Rating",					//	OPT_CREDIT_RATING
		"Premium Version Subscription",		//	PREMIUM_ACCOUNT,
		"Thank you for subscribing on the premium version,\nyou can use all the features unlimited.",	//	PREMIUM_ACCOUNT_THX,
		"If you subscribe to a premium version,\nyou can use all the features unlimited.\nWould you like to subscribe?",	//	PREMIUM_ACCOUNT_INFO,
		"Athens",						//	CITY_ATHENS,
		"Roma",							//	CITY_ROMA,
		"Istanbul",						//	CITY_ISTANBUL,
		"Rio de Janeiro",				//	CITY_RIO,
		"Sydney",						//	CITY_SYDNEY,
		"Beijing",						//	CITY_BEIJING,
		"Ayutthaya",					//	CITY_Ayutthaya,
		"New York",						//	CITY_NEWYORK,
		"Cairo",						//	CITY_CAIRO,
		"Las Vegas",					//	CITY_VEGAS,
		"Easter Island",				//	CITY_EASTER,
		"London",						//	CITY_LONDON,
		"Barcelona",					//	CITY_BARCELONA,
		"Phnom Penh",					//	CITY_Phnom_Penh,
		"Taj Mahal",					//	CITY_Taj_Mahal,
		"Paris",						//	CITY_PARIS,
		"Moscow",						//	CITY_MOSCOW,
		"Los Angeles",					//	CITY_LA,
		"{0:D}th Victory",				//	VICTORY_CEREMONY,
		"Congratulations!!!\nYou've filled up with the stars.",	//	VICTORY_INFO,
		"Can not connect to server.",	//	DLG_NETWORKFAIL,
		"Quit Game",					//	QUIT_GAME,
		"Reconnect",					//	RECONNECT,
		"Please, wait for opponent.\nThe Match'll be canceled after {0:D} sec.",	//	DLG_WAIT_ENTER,
		"ROUND 1/ROUND 2/FINAL ROUND",	//	DLG_ROUND_RESULT,
		"Final Game Result\n{0:D} : {1:D}",	//	DLG_GAME_RESULT,
		"You win",						//	DLG_WIN,
		"You lose",						//	DLG_LOSE,
		"Draw",							//	DLG_DRAW,
		"Do you want to leave?",		//	DLG_EXIT_GAME,
		"give up",						//	INFO_GIVEUP,
		"disconnected",					//	INFO_DISCONNECT,
		"Checkmate",					//	INFO_CHECKMATE,
		"Timeout",						//	INFO_TIMEOUT,
		"Stalemate",					//	INFO_STALEMATE_REPEAT,
		"Stalemate",					//	INFO_STALEMATE_IDLE,
		"Stalemate",					//	INFO_STALEMATE_NOMOVE,
		"Quarter-Finals",				//	DLG_LC,
		"Semi-Finals",					//	DLG_LC1,
		"Finals",						//	DLG_LC2,
		"No Game",						//	DLG_RECOVERY_FAIL,
		"The other player is disconnected.\nVictory is yours.",	//	DLG_OPPONENT_DISCONNECT,
		"The game is interrupted,\nit is not a valid game.",	//	DLG_NOGAME,
		"Ban opponent",					//	DLG_BAN_OPPONENT,
		"Get Free Stars",				//	GET_FREE_STARS,
		"Server will restart in {0:D} minute(s).",					//	SERVER_DOWN,	// maintenance notification
		"Congratulations! Got an Achievement.\n And, you've got {0:D} Stars bonus.",	//	ACHIEVEMENT,
		"Thank you for watching ad.\nAnd, you've got {0:D} Stars bonus.",	//	THANKYOU_WATCH_AD,
		"Promotion",					//	DLG_CHESS_PROMOTION,
		"Queen",						//	DLG_CHESS_QUEEN,
		"Rook",							//	DLG_CHESS_ROOK,
		"Bishop",						//	DLG_CHESS_BISHOP,
		"Knight",						//	DLG_CHESS_KNIGHT,
		"Ladder Ranking\nTOP 100",		//	LADDER_RANKING,
		"Rank\n(Last Rank)/RP/Victory/Win-Lose/Name/Nation",		//			LADDER_TAG1,
		"{0:D}' Season {1:D}",			//	LADDER_SEASONINFO,
		"",								//	OPT_RATING_DATA,
		"",								//	RL_TITLE,
		"",								//	RL_TABS,
		"",								//	RL_SIDE,
		"",								//	RL_RESULT,
		"Reset the records",			//	RL_BUTTONS,
		"",								//	IAP_CHECK_NOTIFY,
		"Reset the records",			//	IAP_RESET_RECORD,
		"",								//	IAP_REPLAY_END,
		"Are you sure you want to \n\"{0:S}\"?\nIt costs {1:D} stars.",				//	IAP_MESSAGE,
		"\"You don’t have enough stars.\"\nYou can get the stars by\nwatching ads or purchase.",			//	NOT_ENOUGH_RESERVED_HEART,
		"Purchase Complete",			//	IAP_COMPLETED
		"The result of offline game will not be recorded./The records will be reset on every 3 months.\nAnd you can reset anytime in the settings menu./When you win the finals,\nyou've filled up with the stars./If you are worried about the wire traffic,\nplease turn off the 'Reward ads' in the options page./",	// 옵션에서 체크해제할수있다.
		"Advertising Video is prepared. You can\nplay by watching video or consuming Star.\nDo you want to watch video?", // 배너광고 요청전에 광고가 있을경우
		"Watch Ads",																	// 플레이라는 단어가 안들어감
		"Don't watch",																	// 플레이라는 단어가 안들어감
		"'Reward ads' are disabled.If you activate it,\nyou can play game after watching video commercials.\nDo you want to enable 'Reward Ads'?",															// 플레이라는 단어가 들어가기를 원함
		"Is this game worth-playing?\nWould you like to review something for us?\nIt can make a big difference.",	// 별추가될때 확인 윈도우 (확인, 나중에)
		"Shop",																			// "SHOP",
		"Review",																		// "RATING",
		"Reward Ads",
		"Sign in with Google",			// Sign in from google play service
		"Sign out",						// Sign Out from google play service
		"Invitation was canceled.",		// Cancelled invitation
		"Waiting for acceptance.",		// Waiting for acceptation
		"Incomming an invitation.",		// Incomming an invitation
		"Accepted an invitation.",		// Accepted the invitation
		"Declined an Invitation.",		// Declined the invitation
		"The check-alarm has been turned off.\nYou can make a mistake and may not even know\ncheck. You have to pay more attention.",	// OPT_CHECKOFF_HELP
		"Preparing Match",	// GP_MATCH_STARTING
		"Not enough stars.",	// GP_MATCH_NOTENOUGHSTAR
		"Connecting/Disconnected/Loading/Resuming/Accepted an invitation/Processing Unofficial Match/The opponent was faster.Your card comes back./Connection ends due to poor network condition./Google play connecting",	// INFO TEXT
		"Video Replay",																	// OPT_KAMCORD
		"Watch or Share\nthe replay of\nlast match",												// KAMCORD_INFO
		"Heat Reduce",																	// OPT_HEATREDUCE
		"статистика:\nвключает в себя все ошибки",										// from android util version 1.3.5
		"ставки за продчуцка. все? ставки уменьшено",
		"Login as guest",			// 손님으로 접속 
		"Non-anonymous login required",								// 손님으로 접속시는 할 수 없는 기능입니다
		"Bug Report",				// 버그신고
		"Conflict Warn",			// 경합알림경고
		"Champion",					// 챔피언
		"Grand Master",				// 그랜드 마스터
		"Master",					// 마스터
		"Remove ADs",				// 광고제거
		"Thank you for purchasing the ads-free.\nAll ads have been removed.",			// 광고제거 구매감사
		"Recovery",				// 광고제거 복원
		"WIN",						// 승리
		"LOSE",						// 패배

		"The opponent wants to play again.\n{0:D}",
		"The opponent declined re-game.",
		"The opponent doesn't have a star.",
		"Waiting for response.",
		"The opponent quits.",
		"Drag",		// OPT_MOVE_DRAG
		"Double Tap",		// OPT_MOVE_DBLCLICK
	};
}
