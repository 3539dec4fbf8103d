using UnityEngine;

/*
 * 알릴 텍스트 추가시, 텍스트 추가와 enum초기화도 확인해아함
 * 텍스트 추가시 영문도 추가 해야함.
 */

public class csTextCN{
	/// <summary>
	/// Chinese table, indexed by (int)csText.Type. The entry order must match the enum exactly,
	/// because each position is the id and the trailing comments are only notes.
	/// </summary>
	public static string[] txt = new string[]{
		"您要退出游戏吗？",							//	"Do you want to quit?",
		"确认",										//	"OK",
		"取消",										//	"Cancel",
		"来宾",										//	"Guest",
		"优胜次数",									//	"Victory",
		"回",										//	"Times",
		"战绩",										//	"Record",
		"{0:D}胜-{1:D}负",							//	"{0:D} Win {1:D} Lose",
		"级",										//	"Class",
		"段",										//	"Dan",
		"评分",										//	"RP(Ranking Point)",
		"初学者",									//	"Novice",
		"排名",										//	"Rank",
		"开始",										//		"Game Start",
		"设定",										//		"Options",
		"游戏信息",									//	"Credit",
		"您要正在进行的比赛吗…？",					//	"What about match...?",
		"退出",										//	"Exit",
		"重新开始",									//	"Restart",
		"继续",										//	"Resume",
		"离线2人模式",								//	"Offline 2 Play",
		"??",											//	"Uncertain",
		"你还没有登录Gamecenter",					//	"Uncertain",	// DLG_REPOSITION_MSMS
		"Gamecenter通知",							//	"Uncertain",	// DLG_REPOSITION_MSSM
		"请选择，使用Gamecenter或普通匹配",			//	"Uncertain",	// DLG_REPOSITION_SMSM
		"Gamecenter匹配失败，将进行常规匹配",		//	"Uncertain",	// DLG_REPOSITION_SMMS
		"请等待",									//	"Uncertain",	// DLG_WAIT_REPOSITION
		"你要放弃比赛吗？",							//	"Do you really want to give up?",
		"放弃",										//	"Give up",
		"正在寻找对手{0:S}。",						//	"Finding opponent...",
		"无法找到对手。\n请稍后再试。",					//	"Matching failed.\nTry again later, please.",
		"请选择要购买的商品。",						//		"Choose item to purchase, please.",
		"10个",											//	"10 Stars",
		"30个",											//	"30 Stars",
		"50个",											//	"50 Stars",
		"100个",									//	"100 Stars",
		"主菜单",									//	"Main Menu",
		"音频",										//	"Audio",
		"关",										//	"OFF",
		"开",										//	"ON",
		"音乐",										//	"Music",
		"音效",										//	"Effect",
		"语音",										//	"VoiceOver",
		"进行游戏",									//	"GamePlay",
		"对手",										//	"Opponent",
		"仅计算机",									//	"Computer Only",
		"用户或计算机",							//	"User or Computer",
		"仅用户",									//	"User Only",
		"玩家",										//	"??",
		"??",										//	"??",
		"账户",										//	"Account",
		"版本和评级",								//	"Version & Rating",
		"特优版本订阅",							//	"Premium Version Subscription",
		"感谢您订购的保费版本, \n您可以使用所有的功能无限。",//	"Thank you for subscribing",
		"如果您订阅了溢价版本, \n您可以使用所有的功能无限制。\n您要订阅吗？",//	"Info for subcripting",
		"圣雅典",												//	"Athens",
		"洋罗马",												//	"Roma",
		"伊斯坦布尔",											//	"Istanbul",
		"里约热内卢",											//	"Rio de Janeiro",
		"悉尼",													//	"Sydney",
		"北京",													//	"Beijing",
		"阿瑜陀耶",												//	"Ayutthaya",
		"纽约",													//	"New York",
		"开罗",													//	"Cairo",
		"拉斯维加斯",											//	"Las Vegas",
		"复活节岛",												//	"Easter Island",
		"伦敦",													//	"London",
		"巴塞罗那",												//	"Barcelona",
		"金边",													//	"Phnom Penh",
		"泰姬陵",												//	"Taj Mahal",
		"巴黎",													//	"Paris",
		"莫斯科",												//	"Moscow",
		"洛杉矶",												//	"Los Angeles",
		"{0:D}次优胜",											//	"{0:D}th Victory",
		"恭喜！\n您的星星已被充满。",							//	"Congratulations!!!\nYou've filled up with the stars.",
		"无法连接到服务器。",							//	"Can not connect to server.",
		"退出游戏",										//	"Quit Game",
		"重新连接",										//	"Reconnect",
		"等待对手连接。\n这场比赛将在\n{0:D}秒后取消。",//	"Please, wait for opponent.\nThe Match'll be canceled after 50 sec.",
		"第1回合/第2回合/最后一回合",	//	"ROUND 1/ROUND 2/FINAL ROUND",
		"最终结果\n{0:D} : {1:D}",//	"Final Game Result\n{0:D} : {1:D}",
		"您取得了胜利。",											//	"You win",
		"您失败了。",										//	"You lose",
		"比赛僵持不下。",										//	"Draw",
		"您想离开吗？",										//	"Do you want to leave?",
		"放弃比赛",												//	"give up",
		"断开连接",										//	"disconnected",
		"标记状态",			//				"Checkmate",
		"经过20分钟，游戏仍然未成哦。",										//	"Timeout",
		"会重复10次相同局面。",										//	"Stalemate1",
		"连续50步没有进展。",										//	"Stalemate2",
		"无法再动弹。",										//	"Stalemate3",
		"预选赛",										//	"Qualifiers",
		"半决赛",										//	"Semifinals",
		"决赛",										//	"Finals",
		"没有比赛对局。",										//	"No Game",
		"对方已断开连接。\n胜利就是你的了。",	//	"Opponent was disconnected.\nVictory is yours.",
		"比赛没有正常进行\n已被处理为无效。",			//	"The game is interrupted,\nit is not a valid game.",
		"为棋局充电",										//	"Ban opponent",
		"利用广告\n获取免费星星",									//	"Get Stars from ADS",
		"服务器将在{0:D}分内重新启动。",							//	"Server will be halted for {0:D} minutes.", maintenance
		"恭喜！获得成就。\n您获得{0:D}个星星。",					//	"Congratulations! Got an Achievement.\n{0:D} Stars bonus.",
		"感谢观看广告。\n你获得{0:D}个星星。",		//	"Thank you for watching ad.\n{0:D} Stars bonus.",
		"升变",										//	"Promotion",
		"王后",										//	"Queen",
		"城堡",										//	"Rook",
		"主教",										//	"Bishop",
		"骑士",										//	"Knight",
		"对战排名\nTOP 100",									//	"Ladder Ranking TOP 100",
		"排名\n(上次排名)/评分/优胜次数/战绩/姓名/国家",		//			LADDER_TAG1,		//	"Rank\n(Last Rank)/RP/Victory/Win-Lose/Name/Nation",
		"{0:D}年第{1:D}赛季",			//	LADDER_SEASONINFO,	//	"{0:D}' Season {1:D}",
		"玩家",										// OPT_RATING_DATA
		"优胜次数",
		"战绩",
		"姓名",
		"国家",
		"重置记录",									//	RL_BUTTONS,	//	"Reset the records",
		"",											//	IAP_CHECK_NOTIFY,
		"重置记录",									//	IAP_RESET_RECORD,//	"Reset the records",
		"",											//	IAP_REPLAY_END,
		"你确定你要使用\"{0:S}\"？\n会消耗{1:D}星级。",							//	IAP_MESSAGE,	//	"Are you sure you want to \n\"{0:S}\"?\nIt costs {1:D} stars.",
		"\"你没有足够的星星。\"\n您可以通过观看广告或\n购买的方式获得星星。",		//	NOT_ENOUGH_RESERVED_HEART,	//	"\"You don’t have enough stars.\"\nYou can get the stars by\nwatching ads or purchase.",
		"购买完成\t",											//	IAP_COMPLETED,	//	"Purchase Complete"
		"离线2人模式的结果将不会被记录。/每个赛季将会重置所有选手的比赛记录。\n您随时可以再设定中重置战绩。/当您赢得了比赛\n所有星星将会被充满。/如果你担心流量\n请在设定中关闭'悬赏广告'的选项。",	// 옵션에서 체크해제할수있다.
		"如果观看视频广告\n进行比赛将不会消耗星星\n你想观看的视频广告吗？", // 배너광고 요청전에 광고가 있을경우
		"观看广告",																	// 플레이라는 단어가 안들어감
		"不看",																	// 플레이라는 단어가 안들어감
		"“悬赏广告”已停用。\n如果你激活它，你可以玩视频广告后的游戏。\n您要启用“悬赏广告”吗？",															// 플레이라는 단어가 들어가기를 원함
		"如果您对游戏满意？\n为了让更多的玩家进行游戏？\n请您给予评分。",	// 별추가될때 확인 윈도우 (확인, 나중에)
		"商店",																			// "SHOP",
		"评分",																			// "RATING",
		"悬赏广告",
		"以谷歌账户连接",				// Sign in from google play service
		"登出",											// Sign Out from google play service
		"邀请已取消。",									// Cancelled invitation
		"等待对方接受邀请。",							// Waiting for acceptation
		"有一个新的邀请。",								// Incomming an invitation
		"对方接受了邀请。",								// Accepted the invitation
		"对方拒绝了邀请。",								// Declined the invitation
		"通知提醒已关闭\n您的王可能会被吃掉\n您要多加注意。",	// OPT_CHECKOFF_HELP
		"正在准备比赛\t",	// GP_MATCH_STARTING
		"您没有足够的星星",	// GP_MATCH_NOTENOUGHSTAR
		"连接/已断开连接。/正在读取信息。/正在尝试重新连接比赛。\t/已接受邀请。/正在进行非正式比赛/对手更快。你的卡回来了/由于网络状况不佳，连接终止/正在连接Google Play",	// INFO TEXT
		"?",	// Video Replay
		"?",	// Watch or Share\nthe replay of\nlast match
		"手机过热",															// OPT_HEATREDUCE
		"?",	// "статистика:\nвключает в себя все ошибки"				// from android util version 1.3.5
		"?",	// "ставки за продчуцка. все? ставки уменьшено"
		"以游客身份连接",	// 손님으로 접속 
		"以游客身份连接时无法使用此功能",			// 손님으로 접속시는 할 수 없는 기능입니다
		"系统错误",									// 버그신고
		"竞合警告",	// 경합알림경고
		"王者",										// 챔피언
		"宗师",										// 그랜드 마스터
		"大师",										// 마스터
		"删除广告",							// 광고제거
		"谢谢您购买删除广告功能\n广告已被全部删除。",							// 광고제거 구매감사
		"删除广告\n恢复",							// 광고제거 복원
		"胜利",										// 승리
		"失败",										// 패배
		"对方请求了再比赛。\n{0:D}",
		"对方拒绝了再比赛。",
		"对方的星不够，不能做再比赛。",
		"等着对方的回答。",
		"对方的连接结束了。",
		"拖动",		// OPT_MOVE_DRAG
		"双击",		// OPT_MOVE_DBLCLICK
	};
}
