using UnityEngine;

/*
 * 알릴 텍스트 추가시, 텍스트 추가와 enum초기화도 확인해아함
 * 텍스트 추가시 영문도 추가 해야함.
 */

public class csTextJA{
	/// <summary>
	/// Japanese table, indexed by (int)csText.Type. It must keep the same length and order as the
	/// enum, including the "" and "??" placeholder slots.
	/// </summary>
	public static string[] txt = new string[]{
		"ゲームを終了しますか?",		//	"Do you want to quit?",
		"確認",							//	"OK",
		"キャンセル",					//	"Cancel",
		" ゲスト",						//	"Guest",
		"優勝回数",						//	"Victory",
		"回",							//	"Times",
		"戦績",							//	"Record",
		"{0:D}勝 {1:D}敗",				//	"{0:D} Win {1:D} Lose",
		"級",							//	"Class",
		"段",							//	"Dan",
		"点数",							//	"RP(Ranking Point)",   8R 70점이 라는 표기가 같이 나옴    +70
		"初心者",						//	"Novice",
		"順位",							//	"Rank",
		"スタート",						//		"Game Start",
		"設定",							//		"Options",
		"ゲーム情報",					//	"Credit",
		"今のゲームを..?",				//	"What about match...?",
		"ロビーに出る",					//	"Exit",
		"リスタート",					//	"Restart",
		"戻る",							//	"Resume",
		"無接続2人用",					//	"Offline 2 Play",
		"??",								//	"Uncertain",
		"Gamecenterにログインしてください。",		// DLG_REPOSITION_MSMS
		"Gamecenterの通知",			// DLG_REPOSITION_MSSM
		"Gamecenterマッチングか\n普通のマッチングか選択してください。",				// DLG_REPOSITION_SMSM
		"Gamecenterマッチングに失敗しました。\n普遍マッチングに切り替えます。",		// DLG_REPOSITION_SMMS
		"少々おまちください。",						// DLG_WAIT_REPOSITION
		"本当に諦めますか？",				//	"Do you really want to give up?",
		"あきらめる",						//	"Give up",
		"{0:S}対戦相手を探しています。",						//	"Finding opponent...",
		"対戦相手が見つかりませんでした。\nしばらくしてからもう一度お試しください。",						//	"Matching failed.\nTry again later, please.",
		"購入する項目を選択してください",						//		"Choose item to purchase, please.",
		"10個",											//	"10 Stars",
		"30個",											//	"30 Stars",
		"50個",											//	"50 Stars",
		"100個",									//	"100 Stars",
		"メインメニュー",				//	"Main Menu",
		"サウンド",						//	"Audio",
		"オフ",							//	"OFF",
		"オン",							//	"ON",
		"背景音",						//	"Music",
		"効果音",						//	"Effect",
		"チャット",						//	"VoiceOver",
		"ゲーム進行",					//	"GamePlay",
		"相手",							//	"Opponent",
		"コンピュータのみ",				//	"Computer Only",
		"ユーザーまたはコンピュータ",	//	"User or Computer",
		"ユーザーのみ",					//	"User Only",
		"プレイヤー",					//	"??",
		"??",							//	"??",
		"アカウント",					//	"Account",
		"製作情報および等級",			//	"Version & Rating",
		"プレミアム版の購入",			//	"Premium Version Subscription",
		"プレミアム版の購入ありがとうございます。\n全ての機能を使えるようになりました。",			//	"Thank you for subscribing",
		"プレミアム版を購入すると\n全ての機能を使えるようになります。\n購入されますか？",			//	"Info for subcripting",
		"アテネ",												//	"Athens",
		"ローマ",												//	"Roma",
		"イスタンブール",										//	"Istanbul",
		"リオデジャネイロ",										//	"Rio de Janeiro",
		"シドニー",												//	"Sydney",
		"北京",													//	"Beijing",
		"アユタヤ",										//	"Ayutthaya",
		"ニューヨーク",											//	"New York",
		"カイロ",												//	"Cairo",
		"ラスベガス",											//	"Las Vegas",
		"イースター島",												//	"Easter Island",
		"ロンドン",												//	"London",
		"バルセロナ",												//	"Barcelona",
		"プノンペン",												//	"Phnom Penh",
		"タージマハル",												//	"Taj Mahal",
		"パリ",													//	"Paris",
		"モスクワ",												//	"Moscow",
		"ロサンゼルス",											//	"Los Angeles",
		"{0:D}回優勝",											//	"{0:D}th Victory",
		"優勝おめでとうございます。\n星が全部充電",	//	"Congratulations!!!\nYou've filled up with the stars.",
		"ネットワーク接続エラー",				//	"Can not connect to server.",
		"ゲーム終了",							//	"Quit Game",
		"再接続",								//	"Reconnect",
		"対戦相手の接続を待っています。\n{0:D}秒後、試合はキャンセルになります。",//	"Please, wait for opponent.\nThe Match'll be canceled after 50 sec.",
		"ROUND 1/ROUND 2/FINAL ROUND",	//	"ROUND 1/ROUND 2/FINAL ROUND",
		"最終的な試合結果\n{0:D} : {1:D}",//	"Final Game Result\n{0:D} : {1:D}",
		"あなたの勝利です。",								//	"You win",
		"あなたの敗北です。",								//	"You lose",
		"ドロー",										//	"Draw",
		"ロビーに出ますか?",						//	"Do you want to leave?",
		"対戦を諦めました。",									//	"give up",
		"接続を終了しました。",						//	"disconnected",
		"チェクメイト",		//				"Checkmate",
		"指手が20分を越え中断されました",									//	"Timeout",エストネ
		"千日手により、引き分け",									//	"Stalemate1",
		"100手同一配置により、引き分け",									//	"Stalemate2",
		"お互い攻めるコマが無くなり引き分け",									//	"Stalemate3",
		"予選",										//	"Qualifiers",
		"準決勝",									//	"Semifinals",
		"決勝戦",									//	"Finals",
		"????",										//	"No Game",
		"相手との接続が切れました。\n{0:D}秒後、相手の負けとなります。",//	"Opponent was disconnected.\nVictory is yours.",
		"対戦エラー\n無効試合になりました。",		//	"The game is interrupted,\nit is not a valid game.",
		"口座に充電",										//	"Ban opponent",
		"無料チャージ",									//	"Get Stars from ADS",
		"約{0:D}分後、サーバーの点検を行います。",			//	"Server will be halted for {0:D} minutes.", maintenance
		"アチーブメント達成！おめでとう！\nスターが{0:D}個増えました。",					//	"Congratulations! Got an Achievement.\n{0:D} Stars bonus.",
		"広告を見ていただきありがとうございます\nスターが{0:D}個増えました。",		//	"Thank you for watching ad.\n{0:D} Stars bonus.",
		"プロモーション",							//	"Promotion",
		"クイーン",									//	"Queen",
		"ルーク",									//	"Rook",
		"ビショップ",								//	"Bishop",
		"ナイト",									//	"Knight",
		"対戦順位\nTOP 100",				//	"Ladder Ranking TOP 100",
		"順位\n(前順位)/点数/優勝/戦績/名前/国",		//			LADDER_TAG1,		//	"Rank\n(Last Rank)/RP/Victory/Win-Lose/Name/Nation",
		"{0:D}' 第{1:D}四半期",			//	LADDER_SEASONINFO,	//	"{0:D}' Season {1:D}",
		"プレイヤー",						// OPT_RATING_DATA
		"優勝回数",
		"戦績",
		"名前",
		"国",
		"戦績リセット",									//	RL_BUTTONS,	//	"Reset the records",
		"",												//	IAP_CHECK_NOTIFY,
		"戦績リセット",									//	IAP_RESET_RECORD,//	"Reset the records",
		"",												//	IAP_REPLAY_END,
		"\"{0:S}\"ますか?\n個{1:D}を消耗します。",							//	IAP_MESSAGE,	//	"Are you sure you want to \n\"{0:S}\"?\nIt costs {1:D} stars.",
		"\"星が足りません。\"\n現金購入または、業績を\n達成して星を得ましょう。",		//	NOT_ENOUGH_RESERVED_HEART,	//	"\"You don’t have enough stars.\"\nYou can get the stars by\nwatching ads or purchase.",
		"購入完了",			//	IAP_COMPLETED,	//	"Purchase Complete"
		"無接続2人用は戦績に含まれていません。/四半期ごとに ランキングがリセットされます。\n必要な時に何時でも設定から戦績をリセット出来ます。/優勝すると星が満ちます。/あなたはワイヤートラフィックを心配している場合は、\n個のオプションページの「報酬広告」をオフにしてください。/",	// 옵션에서 체크해제할수있다.
		"あなたがビデオを見たりスターを消費\nして再生することができます。\nあなたがビデオを見たいですか？", 	// 배너광고 요청전에 광고가 있을경우
		"広告を見る",															// 플레이라는 단어가 안들어감
		"見ていない",															// 플레이라는 단어가 안들어감
		"「報酬広告」は無効になっています。それをアクティブにすると、\nビデオコマーシャルを見てからゲームをすることができます。\n「報酬広告」を有効にしますか？",	// 플레이라는 단어가 들어가기를 원함
		"ゲームが満足していますか？\nその後、多くの人がプレイできるように\nレーティングを残してください。",		// 별추가될때 확인 윈도우 (확인, 나중에)
		"ショップ",																			// "SHOP",
		"評価",																			// "RATING",
		"報酬広告",
		"Googleにログイン",				// Sign in from google play service
		"ログアウト",					// Sign Out from google play service
		"招待がキャンセルされました。",									// Cancelled invitation
		"相手の招待を受け入れることを待ちます。",						// Waiting for acceptation
		"招待の受信",													// Incomming an invitation
		"相手が招待を受け入れるました。",								// Accepted the invitation
		"相手が招待を辞退しました。",									// Declined the invitation
		"チェック通知がオフになりました。\n今、一般的なルールとは異なり、王がキャッチすることができます。\nだから、非常に注意する必要があります。",	// OPT_CHECKOFF_HELP
		"試合を開始しています",	// GP_MATCH_STARTING
		"星が足りなくて招待をすることができません",	// GP_MATCH_NOTENOUGHSTAR
		"サーバーに接続します。/接続が終了しました。/情報を読んでいます。/接続が切断されたゲームを再起動します。/招待を受け入れました。/非公式試合を進行中/対戦相手が速かった。あなたのカードが戻ってきた。/ネットワーク状態が悪いため接続が終了します。/Google Play接続中",	// INFO TEXT
		"ビデオリプレイ",				// OPT_KAMCORD
		"試合再生の共有",						// KAMCORD_INFO
		"発熱調節",															// OPT_HEATREDUCE
		"статистика:\nвключает в себя все ошибки",		// from android util version 1.3.5
		"ставки за продчуцка. все? ставки уменьшено",
		"ゲストにログイン",			// 손님으로 접속 \n손님으로 접속시는 할 수 없는 기능입니다
		"ゲストにログイン時にはできない機能です。",				// 손님으로 접속시는 할 수 없는 기능입니다
		"バグを報告",				// 버그신고
		"競合警告",					// 경합알림경고
		"チャンピオン",				// 챔피언
		"グランド マスター",				// 그랜드 마스터
		"マスター",					// 마스터
		"広告を削除します。",			// 광고제거
		"広告削除を購入していただきありがとうございます。\n広告がすべて削除されました。",			// 광고제거 구매감사
		"広告削除\n回復",			// 광고제거 복원
		"WIN",						// 승리
		"LOSE",						// 패배

		"相手が再試合を要請してきました。\n{0:D}",
		"相手が再試合を拒否しました。",
		"相手の星が足りなくて、再試合をすることはできません。",
		"相手の応答を待っています。",
		"相手の接続が終了しました。",
		"ドラッグ",		// OPT_MOVE_DRAG
		"ダブルタップ",		// OPT_MOVE_DBLCLICK
	};
}
