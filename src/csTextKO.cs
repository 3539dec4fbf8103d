using UnityEngine;


/*
 * 알릴 텍스트 추가시, 텍스트 추가와 enum초기화도 확인해아함
 * 텍스트 추가시 영문도 추가 해야함.
 */

public class csTextKO {
	/// <summary>
	/// Korean table, indexed by (int)csText.Type. Every position is an id, so the order must stay
	/// aligned with the enum and the other tables, whatever the trailing comments say.
	/// </summary>
	public static string[] txt = new string[]{
		"게임을 종료하시겠습니까?",		//	QUIT,
		"확인",		//	OK,
		"취소",		//	CANCEL,
		"손님",		//	GUEST,
		"우승횟수",	//	VICTORY,
		"회",	//	TIMES,
		"전적",	//	RECORD,
		"{0:D}승 {1:D}패",	//	RECORD_FORMAT,
		"급",	//	GUP,
		"단",	//	DAN,
		"점수",	//	RATING,
		"초심자",	//	NOVICE,
		"순위",	//	RANK,
		"시작",		//		"Game Start",
		"환경설정",		//		"Options",
		"게임정보",		//	"Credit",
		"진행 중인 경기를...?",		//	"What about match...?",
		"나가기",		//	"Exit",
		"재시작",		//	"Restart",
		"계속",		//	"Resume",
		"무접속 2인용",	//	"Offline 2 Play",
		"??",								//	MENU_OPTIONS,	// UNCERTAIN
		"Gamecenter에 로그인 해주세요.",	// DLG_REPOSITION_MSMS
		"Gamecenter에서 통보 드립니다.",		// DLG_REPOSITION_MSSM
		"Gamecenter매칭 혹은 일반매칭을 선택하여 주십시오.",	// DLG_REPOSITION_SMSM
		"Gamecenter매칭에 실패했습니다. 일반매칭으로 전환합니다.",		// DLG_REPOSITION_SMMS
		"잠시후 조치됩니다.",		// DLG_WAIT_REPOSITION
		"경기를 정말 포기하시겠습니까?",		//	"Do you really want to give up?",
		"경기 포기",		//	"Give up",
		"{0:S} 상대를 찾고 있습니다.",		// 	"Finding opponent...",
		"상대를 찾을 수 없습니다.\n잠시후 다시 시도해주십시오.",		//	"Matching failed.\nTry again later, please.",
		"구매하실 상품을 선택하십시오.",		//		"Choose item to purchase, please.",
		"10개",	//	"10 Stars",
		"30개",	//	"30 Stars",
		"50개",	//	"50 Stars",
		"100개",		//	"100 Stars",
		"메인메뉴",		//	"Main Menu",
		"소리",		//	"Audio",
		"꺼짐",		//	"OFF",
		"켜짐",		//	"ON",
		"배경음",		//	"Music",
		"효과음",		//	"Effect",
		"음성",		//	"VoiceOver",
		"게임진행",		//	"GamePlay",
		"대전상대",		//	"Opponent",
		"컴퓨터",		//	"Computer Only",
		"유저 또는 컴퓨터",		//	"User or Computer",
		"유저",		//	"User Only",
		"플레이어",							//	OPT_ONE
		"점수",								//	OPT_DOUBLE
		"계정",		//	"Account",
		"제작정보 및 등급",		//	"Version & Rating",
		"프리미엄 버전 구독",		//	"Premium Version Subscription",
		"프리미엄 버전구독 감사합니다.\n모든기능을 제한없이 사용할 수 있습니다.",		//	"Thank you for subscribing",
		"프리미엄 버전을 구독하시면\n모든 기능을 무제한사용할 수 있습니다.\n구독하시겠습니까?",		//	"Info for subcripting",
		"아테네",							//	"Athens",
		"로마",								//	"Roma",
		"이스탄불",							//	"Istanbul",
		"리오데 자네이루",					//	"Rio de Janeiro",
		"시드니",							//	"Sydney",
		"베이징",							//	"Beijing",
		"아유타야",									//	"Ayutthaya",
		"뉴욕",								//	"New York",
		"카르(이)로",						//	"Cairo",
		"라스베가스",						//	"Las Vegas",
		"이스터 섬",						//	"Easter Island",
		"런던",								//	"London",
		"바르셀로나",						//	"Barcelona",
		"프롬 펜",							//	"Phnom Penh",
		"타지마할",							//	"Taj Mahal",
		"파리",								//	"Paris",
		"모스크바",							//	"Moscow",
		"로스앤젤레스",						//	"Los Angeles",
		"{0:D} 회 우승",		//	"{0:D}th Victory",
		"우승을 축하드립니다.\n별이 가득 채워졌습니다.",		//	"Congratulations!!!\nYou've filled up with the stars.",
		"네트웍에 연결할 수 없습니다.",		//	"Can not connect to server.",
		"게임종료",		//	"Quit Game",
		"재연결",		//	"Reconnect",
		"상대의 연결을 기다리고 있습니다.\n{0:D}초후 경기는 취소됩니다.",//	"Please, wait for opponent.\nThe Match'll be canceled after 50 sec.",
		"제 1 라운드/제 2 라운드/마지막 라운드",//	"ROUND 1/ROUND 2/FINAL ROUND",
		"최종 경기결과\n{0:D} : {1:D}",		//	"Final Game Result\n{0:D} : {1:D}",
		"당신의 승리입니다.",				//	"You win",
		"당신의 패배입니다.",				//	"You lose",
		"무승부",					//	"Draw",
		"나가시겠습니까?",					//	"Do you want to leave?",
		"경기를 포기했습니다.",				//	"give up",
		"접속을 종료했습니다.",				//	"disconnected",
		"체크메이트!",						//	"Checkmate",
		"20분 이상 지나 종료됨",							//	"Timeout",
		"같은 국면이{0:d}회반복",			//	"Stalemate",
		"50수 이상 변화 없음",			//	"Stalemate",
		"진행불가능",					//	"Stalemate",
		"예선전",								//	"Qualifiers",
		"준결승전",								//	"Semifinals",
		"결승전",							//	"Finals",
		"EL_DLG_RECOVERY_FAIL",				//	"No Game",
		"상대의 접속이 끊어졌습니다.\n상대의 기권패로 처리됩니다.",	//	"Opponent was disconnected.\nVictory is yours.",
		"경기가 제대로 진행되지 않았습니다.\n무효경기처리되었습니다.",	//	"The game is interrupted,\nit is not a valid game.",
		"계정에 충전",			// "Charge your account.",
		"광고를 이용해\n무료충전",			// "Get Stars from ADS",
		"약{0:D}분후 서버점검이 시작됩니다.",			//	"Server will be halted for {0:D} minutes.", maintenance
		"업적 달성을 축하합니다.\n별이 {0:D}개 늘었습니다.",			//	"Congratulations! Got an Achievement.\n{0:D} Stars bonus.",
		"광고를 시청해주셔서 감사합니다.\n별이 {0:D}개 늘었습니다.",			//	"Thank you for watching ad.\n{0:D}Stars bonus.",
		"승진",							//	"Promotion",
		"퀸",							//	"Queen",
		"성채",							//	"Rook",
		"사교",							//	"Bishop",
		"기사",							//	"Knight",
		"대전 순위\nTOP 100",					//	"Ladder Ranking TOP 100",
		"순위\n(이전 순위)/점수/우승/전적/이름/국가",			//	LADDER_TAG1,		//	"Rank\n(Last Rank)/RP/Victory/Win-Lose/Name/Nation",
		"{0:D}년 제{1:D}분기",			//	LADDER_SEASONINFO,	//	"{0:D}' Season {1:D}",
		"제명:솔리테어퀵핸드,등급:전체이용가\n상호:(주)예시소프트,제작:2013년 8월28일\n분류:제 CC-OM-130828-002호\n번호:제 2002-0000006호",	// Content Notice
		"순위",								// RL_TITLE
		"우승횟수",
		"전적",
		"이름",
		"국가",
		"전적 초기화",					//	IAP_CHECK_NOTIFY,	//	"Reset the records",
		"전적 초기화",					//	IAP_RESET_RECORD,//	"Reset the records",
		"",								//	IAP_REPLAY_END,
		"\"{0:S}\" 하시겠습니까?\n별 {1:D} 개가 소모됩니다.",			//	IAP_MESSAGE,	//	"Are you sure you want to \n\"{0:S}\"?\nIt costs {1:D} stars.",
		"\"별이 부족합니다.\"\n현금구매 또는 광고시청으로\n별을 얻으십시오.",	//	NOT_ENOUGH_RESERVED_HEART,	//	"\"You don’t have enough stars.\"\nYou can get the stars by\nwatching ads or purchase.",
		"구매완료",			//	IAP_COMPLETED,	//	"Purchase Complete"
		"2 인용 경기는 전적에 포함되지 않습니다./분기별로 모든 선수의 전적이 초기화되며,\n원하신다면 언제든 환경설정에서 전적을 초기화할 수 있습니다./우승하면 별이 가득 찹니다./데이터 통신량이 걱정되신다면,\n옵션에서 '보상 광고'를 끄시기 바랍니다.",	// 옵션에서 체크해제할수있다.
		"광고동영상을 시청하시면 별 소모없이\n경기를 하실 수 있습니다.\n광고를 보시겠습니까?", // 배너광고 요청전에 광고가 있을경우
		"광고보기",																	// 플레이라는 단어가 안들어감
		"안본다",																	// 플레이라는 단어가 안들어감
		"보상광고가 꺼져 있습니다.활성화시키면\n동영상광고를 보고 게임을 하실 수 있습니다.\n보상광고를 활성화시키시겠습니까?",															// 플레이라는 단어가 들어가기를 원함
		"게임이 만족스러우시면\n많은 사람들이 플레이할 수 있도록\n평점을 남겨주십시오.",	// 별추가될때 확인 윈도우 (확인, 나중에)
		"상점",																			// "SHOP",
		"평점매기기",																	// "RATING",
		"보상 광고",
		"구글계정으로 로그인",				// Sign in from google play service
		"로그 아웃",						// Sign Out from google play service
		"초대가 취소되었습니다.",			// Cancelled invitation
		"상대의 초대수락을 기다립니다.",	// Waiting for acceptation
		"초대장이 도착했습니다.",						// Incomming an invitation
		"상대가 초대를 수락하였습니다.",	// Accepted the invitation
		"상대가 초대를 거절하였습니다.",	// Declined the invitation
		"체크 알람이 꺼졌습니다.\n이제,일반룰과 달리 왕이 잡힐 수 있습니다.\n그러니,매우 주의하셔야 합니다.",						// OPT_CHECKOFF_HELP
		"경기를 시작하는 중입니다.",			// GP_MATCH_STARTING
		"별이 모자라서 초대를 할 수 없습니다.\n초대경기에서 초대하는 사람은 별이 1개 소모됩니다.\n초대받는 사람은 별이 소모되지 않습니다.",							// GP_MATCH_NOTENOUGHSTAR
		"서버에 접속합니다/접속이 종료되었습니다/정보를 읽고있습니다/연결이 끊긴 경기를 재시작합니다/초대를 수락하였습니다/비공식경기를 진행중/상대가 더 빨랐습니다.\n당신의 카드는 되돌아 옵니다./네트웍 상태가 불량하여 접속종료됩니다./Google Play 접속중",	// INFO TEXT
		"비디오 재생",				// OPT_KAMCORD
		"비디오 동영상,이미지 공유,후기,인터뷰", 					// KAMCORD_INFO
		"발열 조절",															// OPT_HEATREDUCE
		"статистика:\nвключает в себя все ошибки",						// from android util version 1.3.5
		"ставки за продчуцка. все? ставки уменьшено",						// from android util version 1.3.5
		"손님으로 접속",			// 손님으로 접속 \n손님으로 접속시는 할 수 없는 기능입니다
		"손님으로 접속시는 할 수 없는 기능입니다.",			// 손님으로 접속시는 할 수 없는 기능입니다
		"버그신고",					// 버그신고
		"카드경합경고",					// 경합알림경고
		"챔피언",				// 챔피언
		"그랜드 마스터",				// 그랜드 마스터
		"마스터",					// 마스터
		"광고 제거",			// 광고제거
		"광고제거를 구매주셔서 감사합니다.\n광고가 모두 제거 되었습니다.",			// 광고제거 구매감사
		"광고제거\n복원",			// 광고제거 복원
		"승리",						// 승리
		"패배",						// 패배

		"상대가 재경기를 요청해왔습니다.\n{0:D}",
		"상대가 재경기를 거절했습니다.",
		"상대의 별이 모자라 재경기를 할 수 없습니다.",
		"상대의 응답을 기다리고 있습니다.",
		"상대의 접속이 종료되었습니다.",
		"드래그",		// OPT_MOVE_DRAG
		"더블 탭",		// OPT_MOVE_DBLCLICK
	};
}
