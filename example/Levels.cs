/*
 * Builds blank scenes and prefabs for the game's scripts. Register first keeps each prefab that
 * Host.AddPrefab gives back from a factory in the static pf fields. It then registers Resources
 * paths and the level builders with Host. Each level builder makes a main camera and named
 * GameObjects, adds the scene scripts and sets their public fields to those pf prefabs, blank
 * clips and child objects, so Register must have run before any builder reads a pf field. The
 * helpers at the end place things: Obj makes a child at its parent's origin, Place, Box and Flat
 * move it and give it a collider, and Button and SimpleButton tie an id to a handler.
 */
using UnityEngine;

/// <summary>
/// Unity's part of the scenes: the build list and the prefabs, each a blank placeholder holding
/// only the components and children that the scripts look up or are wired to, with the public
/// fields set as the scenes would set them. No art: a BoxCollider where a thing is touched, a
/// TextMesh where a text is shown, animation clips by name and length.
/// </summary>
public static class Levels
{
	// prefabs wired in the inspector
	static GameObject pfWait, pfTips, pfStar, pfStarBurst, pfPremium, pfPoint;
	/// <summary>
	/// These fields stay null until Register runs. The level builders and SideInfo copy them into
	/// the scripts' fields.
	/// </summary>
	static GameObject pfNextMove, pfCaptureEffect, pfCard, pfDebug, pfRanker;

	/// <summary>
	/// Each AddPrefab gets a factory, not an object, and the field keeps whatever Host returns. The
	/// first eleven pass a null path and are reached here only through the pf fields. The later
	/// ones pass a Resources-style path and are not stored here.
	/// </summary>
	public static void Register()
	{
		pfWait = Host.AddPrefab(null, () => new GameObject("pfWait"));
		pfTips = Host.AddPrefab(null, Tips);
		pfStar = Host.AddPrefab(null, () => new GameObject("pfStar"));
		// pfStarBurst and pfDebug are bare TextMesh objects with a csMsText, built with no parent
		// at local (0,0,0).
		pfStarBurst = Host.AddPrefab(null, () => MsText("pfStarBurst", null, 0, 0).gameObject);
		pfPremium = Host.AddPrefab(null, () => new GameObject("pfPremium"));
		pfPoint = Host.AddPrefab(null, () => new GameObject("pfPoint"));
		pfNextMove = Host.AddPrefab(null, () => new GameObject("pfNextMove"));
		pfCaptureEffect = Host.AddPrefab(null, () => new GameObject("pfCaptureEffect"));
		pfCard = Host.AddPrefab(null, Card);
		pfDebug = Host.AddPrefab(null, () => MsText("pfDebug", null, 0, 0).gameObject);
		// Ranker returns the csRanker, so .gameObject gives the prefab root. The same builder also
		// makes the player's own row in the Ranking level.
		pfRanker = Host.AddPrefab(null, () => Ranker().gameObject);

		// Resources paths
		Host.AddPrefab("Sound/pfSpotSound", () => Obj("pfSpotSound", null, typeof(AudioSource), typeof(csSimpleSpotSound)));
		// These six sounds are blank one-second clips, 44100 samples at 44100 Hz, unlike the
		// tenth-second default that the scene clips get from Clip.
		foreach (string s in new string[]{ "Button", "ButtonFail", "Panpare", "WannaCard", "CancelHand", "incomming" })
			Host.AddResource("Sound/" + s, Clip(s, 44100));
		Host.AddPrefab("UI/VoiceMessage", () => Obj("VoiceMessage", null, typeof(AudioSource)));
		Host.AddPrefab("UI/pfSimpleText", SimpleText);
		// This prefab is a chat log at the origin with no parent; Board also calls MsgLog itself,
		// placing its log at x -12.
		Host.AddPrefab("UI/pfMCDialog_MsgLog", () => MsgLog(null, 0, 0, 0).gameObject);
		Host.AddPrefab("Achieve/Star 1", () => new GameObject("Star 1"));
		Host.AddPrefab("Achieve/Star", () => new GameObject("Star"));
		// Both city paths use one builder, so city and city_empty give the same object, named
		// city.
		Host.AddPrefab("Achieve/city", City);
		Host.AddPrefab("Achieve/city_empty", City);

		// the build list (csGame.STEP), then the terms screen that csIntro loads by name
		Host.AddLevel("Intro", Intro);
		Host.AddLevel("MainMenu", MainMenu);
		Host.AddLevel("Game", Board);
		Host.AddLevel("Option", Option);
		Host.AddLevel("Ranking", Ranking);
		Host.AddLevel("Ceremony", Ceremony);
		Host.AddLevel("TOU2015", Terms);
	}

	// ---- levels

	static void Intro()
	{
		// Every level but Board uses this camera, at z -10 with no rotation, looking along +z at
		// the XY plane where Place and Box put things.
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// The Game object gets an AudioSource next to csGame, and the six clips below are blank
		// tenth-second clips from Clip's default length.
		GameObject go = Obj("Game", null, typeof(AudioSource));
		csGame game = go.AddComponent<csGame>();
		game.pfWait = pfWait;
		game.pfTips = pfTips;
		game.sndComplete = Clip("sndComplete");
		game.sndWarnning = Clip("sndWarnning");
		game.sndIncoming = Clip("sndIncoming");
		game.sndAccepted = Clip("sndAccepted");
		game.sndDeclined = Clip("sndDeclined");
		game.sndNotice = Clip("sndNotice");
		Obj("Intro").AddComponent<csIntro>();
	}

	static void MainMenu()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// _Scene gets the EarthConnect and EarthZoom clips and parents the globe, sun and star
		// camera. _UI below gets Main_Clear and InApps and parents every menu control.
		GameObject scene = Obj("_Scene");
		Anim(scene, "EarthConnect", "EarthZoom");
		// _Scene stays at the origin, so the globe sits 20 units along z, 30 in front of the main
		// camera at z -10, scaled to 0.75.
		GameObject earth = Obj("Earth", scene.transform, typeof(MeshRenderer), typeof(Rigidbody));
		earth.transform.localPosition = new Vector3(0, 0, 20);
		earth.transform.localScale = Vector3.one * 0.75f;
		csEarth globe = earth.AddComponent<csEarth>();
		globe.Sun = Obj("Sun", scene.transform, typeof(Light)).transform;
		globe.SpaceView = Obj("SpaceView", scene.transform, typeof(Camera)).camera;
		globe.SpaceView.transform.position = new Vector3(0, -500, 0);	// the stars behind, away from the menu

		GameObject ui = Obj("_UI");
		Anim(ui, "Main_Clear", "InApps");
		Transform t = ui.transform;
		// csMainMenu sits on its own root object, MainMenu, not under _UI, yet every control it is
		// wired to below hangs under _UI's transform t.
		csMainMenu menu = Obj("MainMenu").AddComponent<csMainMenu>();
		menu.csInfo = MsText("Info", t, 0, -5.3f);
		menu.mtRound = MsText("Round", t, 0, 2);
		menu.SeasonInfo = MsText("SeasonInfo", t, 0, 5);
		menu.SeasonDay = MsText("SeasonDay", t, 0, 4.4f);
		menu.pingIndicator = Obj("Ping", t, typeof(MeshRenderer)).GetComponent<Renderer>();
		menu.posNativeAds = Obj("NativeAds", t).transform;
		menu.goRatingMark = Obj("RatingMark", t);
		Place(menu.goRatingMark, 0, 1);

		// the player's panel
		csPlayerBoard my = Obj("MyInfo", t).AddComponent<csPlayerBoard>();
		// The panel sits at (-6,4) in _UI. Its texts lie in rows y 1 to -1 and columns x 0, 1 and
		// 2 relative to the panel.
		Place(my.gameObject, -6, 4);
		Transform p = my.transform;
		my.tID = MsText("ID", p, 0, 1);
		my.tName = MsText("Name", p, 0, 0.5f);
		my.tPurchased = MsText("Purchased", p, 2, 0.5f);
		my.tRecord = MsText("Record", p, 0, 0);
		my.tGrade = MsText("Grade", p, 2, 0);
		my.txtVictory = MsText("Victory", p, 0, -0.5f);
		my.txtRank = MsText("Rank", p, 0, -1);
		my.txtRankDiff = MsText("RankDiff", p, 1, -1);
		my.txtRating = MsText("Rating", p, 2, -1);
		my.txtWinRatio = MsText("WinRatio", p, 2, -0.5f);
		my.tPhoto = Obj("Photo", p, typeof(MeshRenderer)).transform;
		// The star and premium prefabs are handed over as transforms, so csPlayerBoard gets each
		// prefab root's transform rather than the GameObject.
		my.pfStar = pfStar.transform;
		my.pfStarBurst = pfStarBurst.transform;
		my.pfPremium = pfPremium.transform;
		menu.myInfo = my;

		// the menu's buttons (csMainMenu.ButtonIDs)
		Button("Start", t, 0, -1, (int)csMainMenu.ButtonIDs.Start, menu);
		// Each csButton gets its csMainMenu.ButtonIDs value as buttonID and menu as handler. The
		// main buttons run down x 0 from y -1, and the bottom row at y -4.5 steps x by 2 from -3
		// to 5.
		Button("OfflineMultiplay", t, 0, -2, (int)csMainMenu.ButtonIDs.OfflineMultiplay, menu);
		csButton invite = Button("GooglePlusMultiplay", t, 0, -3, (int)csMainMenu.ButtonIDs.GooglePlusMultiplay, menu);
		// The invitation text is a child of the GooglePlusMultiplay button at offset (1,0.3), and
		// its csSimpleMotion is on that same text object.
		menu.mtInvitation = MsText("Invitation", invite.transform, 1, 0.3f);
		menu.smInvitation = menu.mtInvitation.gameObject.AddComponent<csSimpleMotion>();
		Button("Achieve", t, -3, -4.5f, (int)csMainMenu.ButtonIDs.Achieve, menu);
		Button("Option", t, -1, -4.5f, (int)csMainMenu.ButtonIDs.Option, menu);
		Button("Ranking", t, 1, -4.5f, (int)csMainMenu.ButtonIDs.Ranking, menu);
		Button("Share", t, 3, -4.5f, (int)csMainMenu.ButtonIDs.Share, menu);
		Button("Forum", t, 5, -4.5f, (int)csMainMenu.ButtonIDs.Forum, menu);
		menu.goSignIn = Button("GooglePlusSignIn", t, -3, 0, (int)csMainMenu.ButtonIDs.GooglePlusSignIn, menu).gameObject;
		menu.goGuestLogIn = Button("GuestSignIn", t, 3, 0, (int)csMainMenu.ButtonIDs.GuestSignIn, menu).gameObject;
		// The ChangeServer button is made inside this call and only its text child is kept. The
		// text sits at the button's origin, as HouseApp does on OpenMarket below.
		menu.ServerName = MsText("ServerName", Button("ChangeServer", t, 7, 4.5f, (int)csMainMenu.ButtonIDs.ChangeServer, menu).transform, 0, 0);
		menu.BannerHouseAds = Button("OpenMarket", t, 8, -2, (int)csMainMenu.ButtonIDs.OpenMarket, menu).gameObject;
		menu.titleHouseApp = MsText("HouseApp", menu.BannerHouseAds.transform, 0, 0);
		Button("TapJoy", t, 8, -3, (int)csMainMenu.ButtonIDs.TapJoy, menu);
		Button("MeTapsCoin", t, 8, -4, (int)csMainMenu.ButtonIDs.MeTapsCoin, menu);
		Button("Buy", t, 8, 2, (int)csMainMenu.ButtonIDs.Buy, menu);
		menu.Champions = new csSideInfo[3];
		// The champion buttons stack at x -8 on y 1, 0 and -1. Their ids Champ1 + i need Champ2
		// and Champ3 to follow Champ1 in ButtonIDs. Each button also carries a csSideInfo with no
		// emotion buttons.
		for (int i = 0; i < 3; i++)
		{
			csButton b = Button("Champ" + (i + 1), t, -8, 1 - i, (int)csMainMenu.ButtonIDs.Champ1 + i, menu);
			menu.Champions[i] = SideInfo(b.gameObject, 0);
		}

		// the shop that the InApps clip brings in: items 8800 + n (4 removes the ads, 5 is premium)
		Transform shop = Obj("InApps", t).transform;
		// Items 0 to 3 go down x 5 at y 3, 2.1, 1.2 and 0.3 with ids 8800 to 8803. The rest of the
		// shop continues below at -0.6, -1.5 and -2.4.
		for (int i = 0; i < 4; i++)
			Button("Item" + i, shop, 5, 3 - i * 0.9f, 8800 + i, menu);
		// The Android and iOS ads items are both built at (5,-0.6) with the same id, so they
		// overlap there.
		menu.AdsRemoveItemAndroid = Button("AdsRemoveItemAndroid", shop, 5, -0.6f, 8800 + (int)START_PROPERTIES.RemoveAds, menu).gameObject;
		menu.AdsRemoveItemIOS = Button("AdsRemoveItemIOS", shop, 5, -0.6f, 8800 + (int)START_PROPERTIES.RemoveAds, menu).gameObject;
		menu.AdsRemovedInfo = Obj("AdsRemovedInfo", shop);
		// AdsRemovedInfo is built hidden, while PremiumAccountInfo below stays active.
		menu.AdsRemovedInfo.SetActive(false);
		menu.PremiumAccountItem = Button("PremiumAccountItem", shop, 5, -1.5f, 8805, menu).gameObject;
		menu.PremiumAccountInfo = Obj("PremiumAccountInfo", shop);
		Button("Buy_Cancel", shop, 5, -2.4f, (int)csMainMenu.ButtonIDs.Buy_Cancel, menu);
	}

	static void Board()
	{
		// the table seen from above (screen up is +z); dialogs of the board go before the UI camera
		Camera cam = MainCamera(new Vector3(0, 16, 0), new Vector3(90, 0, 0));
		// This main camera also carries the two camera clips, SmoothFollowAlign and csCamera.
		// csCamera is later the handler of the View button.
		Anim(cam.gameObject, "CameraDownBackward", "CameraDownForward");
		cam.gameObject.AddComponent<SmoothFollowAlign>();
		csCamera view = cam.gameObject.AddComponent<csCamera>();
		GameObject goUI = Obj("UICamera", null, typeof(Camera));
		// The UI camera sits at x 200, far from the table built round the origin.
		goUI.transform.position = new Vector3(200, 0, -10);

		GameObject go = Obj("Board");
		// The table collider is 10 by 8 across and 0.1 thick, centred at y -0.05. It spans y -0.1
		// to 0, so its top face is the y 0 plane that Flat parts rest on.
		BoxCollider table = go.AddComponent<BoxCollider>();
		table.center = new Vector3(0, -0.05f, 0);
		table.size = new Vector3(10, 0.1f, 8);
		csBoard board = go.AddComponent<csBoard>();
		Transform t = go.transform;
		board.viewCamera = cam.gameObject;
		board.uiCamera = goUI.camera;
		board.pfNextMove = pfNextMove;
		board.pfCaptureEffect = pfCaptureEffect;
		board.pfCard = pfCard;
		board.pfDebug = pfDebug;
		board.sndMoved = Clip("sndMoved");
		board.sndMiss = Clip("sndMiss");
		board.sndCapture = Clip("sndCapture");
		board.sndFlip = Clip("sndFlip");
		// Both side panels are root objects on the table plane at x -11: mine at z -6, the lower
		// side of the screen since screen up is +z, and the opponent's at z 6. Each has three
		// emotion buttons.
		board.myInfo = SideInfo(Obj("MyInfo"), 3);
		board.myInfo.transform.position = new Vector3(-11, 0, -6);
		board.opponentInfo = SideInfo(Obj("OpponentInfo"), 3);
		board.opponentInfo.transform.position = new Vector3(-11, 0, 6);
		// The round text lies at local (0,1,0), one unit above the table centre.
		board.mtRound = MsText("Round", t, 0, 1, 0);
		// The hands hover over x -6.25 (mine) and 6.25 (the other side), the same x as the deck
		// bases below. The deck bases are 1.6 by 2.2 flat boxes with SimpleButton ids 7 and 8.
		board.myHand = Hand("MyHand", t, -6.25f);
		board.yourHand = Hand("YourHand", t, 6.25f);
		board.myDeckBase = SimpleButton(Flat("MyDeckBase", t, -6.25f, 0, 1.6f, 2.2f), 7, board);
		board.yourDeckBase = SimpleButton(Flat("YourDeckBase", t, 6.25f, 0, 1.6f, 2.2f), 8, board);
		// The countdowns sit half a unit up at the deck x, 2.5 toward each player's own edge: z
		// -2.5 for mine, 2.5 for the other.
		board.myTimeout = Countdown("MyTimeout", t, -6.25f, -2.5f);
		board.yourTimeout = Countdown("YourTimeout", t, 6.25f, 2.5f);
		// The miss and time trackers are root flat boxes at x 12, z -2 and 2, with ids 1 and 2.
		// Each has a csSimpleMotion set as its button's motion, and a text child at local
		// (0,0.1,0), just over the box's 0.04 top.
		board.missTracker = SimpleButton(Flat("MissTracker", null, 12, -2, 2, 1), 1, board);
		board.missTracker.motion = board.missTracker.gameObject.AddComponent<csSimpleMotion>();
		board.mtMiss = MsText("Miss", board.missTracker.transform, 0, 0.1f, 0);
		csSimpleButton time = SimpleButton(Flat("TimeTracker", null, 12, 2, 2, 1), 2, board);
		time.motion = time.gameObject.AddComponent<csSimpleMotion>();
		board.mtTime = MsText("Time", time.transform, 0, 0.1f, 0);
		// Quit (id 999) reports to board and View (id 0) to csCamera; both are root flat boxes at
		// x 12.
		Button(Flat("Quit", null, 12, 7, 2, 1), 999, board);
		Button(Flat("View", null, 12, 5, 2, 1), 0, view);

		// The chat log is built at (-12,0,0) with no parent and is kept in no field here.
		MsgLog(null, -12, 0, 0);
		// Flat places in local coordinates and VoiceRecord is at the origin, so the Mic button
		// lands at (12,0.02,-5). A child cube gives it a renderer.
		csVoiceRecord voice = Obj("VoiceRecord", null, typeof(AudioSource)).AddComponent<csVoiceRecord>();
		voice.mDisplay = Button(Flat("Mic", voice.transform, 12, -5, 1, 1), 0, voice).gameObject;
		Obj("cube", voice.mDisplay.transform, typeof(MeshRenderer));
	}

	static void Option()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		csOption opt = Obj("Option").AddComponent<csOption>();
		Transform t = opt.transform;
		// ButtonID: MUSIC, EFFECT, VIEW, MOVE, VOICE, IAP_CHECK_NOTIFY, IAP_RESET_RECORD, RATING,
		// VIDEO_ADS, SIGN_OUT, CHANGE_NAME, HEAT_REDUCE, REPORT, COMM_LAG_WARN
		string[] names = { "Music", "Effect", "View", "Move", "Voice", "CheckNotify", "ResetRecord", "Rating", "VideoAds", "SignOut", "ChangeName", "HeatReduce", "Report", "CommLagWarn" };
		Transform[] buttons = new Transform[names.Length];
		// Each button's id is its index, in the ButtonID order above. The first seven go down x -4
		// and the rest down x 4, with y = 4 - (i % 7) * 1.2: Music is at (-4,4), ResetRecord (i 6)
		// at (-4,-3.2) and Rating (i 7) at (4,4).
		for (int i = 0; i < names.Length; i++)
			buttons[i] = Button(names[i], t, i < 7 ? -4 : 4, 4 - (i % 7) * 1.2f, i, opt).transform;
		// Only some buttons get a child named Text. Rating's field takes the button transform
		// itself, SignOut gets a MeshRenderer instead, and buttons 6, 10 and 12 get neither.
		opt.txtMusic = Text("Text", buttons[0]);
		opt.txtEffect = Text("Text", buttons[1]);
		opt.txtTypeMatching = Text("Text", buttons[2]);
		opt.txtMove = Text("Text", buttons[3]);
		opt.txtVoice = Text("Text", buttons[4]);
		opt.txtCheck = Text("Text", buttons[5]);
		opt.txtRating = buttons[7];
		opt.txtVideoAds = Text("Text", buttons[8]);
		opt.btnLogout = buttons[9].gameObject.AddComponent<MeshRenderer>();
		opt.matLogout = new Material[] { new Material(), new Material(), new Material() };	// by csGame.LOGIN_TYPE
		opt.txtHeat = Text("Text", buttons[11]);
		opt.txtCommLagWarn = Text("Text", buttons[13]);
		opt.msName = MsText("Name", t, 0, 4.5f);
		opt.inputBox = Obj("InputBox", t, typeof(MeshRenderer)).transform;
		opt.Skin = new GUISkin();
		opt.txtInfo = Text("Info", t);
		Place(opt.txtInfo.gameObject, 0, -5);
		Button("MainMenu", t, 0, -4, 999, opt);
		// MainMenu returns with id 999. The five locale buttons take ids 1000 to 1004 along y 5.2,
		// at x -6, -3, 0, 3 and 6.
		string[] locales = { "Korea", "USA", "Japan", "Germany", "China" };
		for (int i = 0; i < locales.Length; i++)
			Button(locales[i], t, -6 + i * 3, 5.2f, 1000 + i, opt);
	}

	static void Ranking()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		csDlgRanking dlg = Obj("Ranking").AddComponent<csDlgRanking>();
		Transform t = dlg.transform;
		dlg.pfRanker = pfRanker;
		dlg.sf3Title = MsText("Title", t, 0, 5);
		dlg.sfSeasonInfo = MsText("SeasonInfo", t, 0, 3.8f);
		dlg.tSeason = Text("Season", t);
		Place(dlg.tSeason.gameObject, 0, 4.4f);
		// The tab count is the number of '/'-separated parts of the LADDER_TAG text, so csText
		// must already answer when this level is built. Three parts give tabs at x -6, -3 and 0 on
		// y 3; a text with no '/' gives one tab.
		int nTabs = csText.get(csText.Type.LADDER_TAG).Split('/').Length;
		dlg.tTabs = new Transform[nTabs];
		for (int i = 0; i < nTabs; i++)
		{
			dlg.tTabs[i] = Text("Tab" + i, t);
			Place(dlg.tTabs[i].gameObject, -6 + i * 3, 3);
		}
		// The scroll view is a bare csScrollView1 at (0,2) with no children.
		dlg.View = Obj("View", t).AddComponent<csScrollView1>();
		Place(dlg.View.gameObject, 0, 2);
		// The player's own row is a fresh Ranker build, separate from the pfRanker prefab. It is
		// renamed My, moved under the dialog and placed at (0,-4.2).
		dlg.my = Ranker();
		dlg.my.name = "My";
		dlg.my.transform.parent = t;
		Place(dlg.my.gameObject, 0, -4.2f);
		// Return is a touch box at (8,5) with SimpleButton id 999, handled by the dialog.
		SimpleButton(Box(Obj("Return", t), 8, 5), 999, dlg);
	}

	static void Ceremony()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		csCeremony cer = Obj("Ceremony").AddComponent<csCeremony>();
		Transform t = cer.transform;
		// Each effect is a ParticleSystem with its own AudioSource on the same object, all at the
		// ceremony's origin.
		cer.Tail = Obj("Tail", t, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
		cer.Bomb = Obj("Bomb", t, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
		cer.Cracker = Obj("Cracker", t, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
		cer.title = Text("Title", t);
		Place(cer.title.gameObject, 0, 3);
		// The info text stays at the origin, unlike the title at (0,3).
		cer.info = Text("Info", t);
		SimpleButton(Box(Obj("Return", t), 0, -4), 999, cer);
	}

	static void Terms()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// The terms view gets no text child; only the two buttons, at (-2,-4) and (2,-4), hang
		// under it.
		csSimpleTextView2 tv = Obj("TOU").AddComponent<csSimpleTextView2>();
		// csGame.OnEventResult: 998 agrees (a new account), -999 quits
		Button("Agree", tv.transform, -2, -4, 998, tv);
		Button("Disagree", tv.transform, 2, -4, -999, tv);
	}

	// ---- prefabs and parts

	static GameObject Tips()
	{
		// pfTips is a csMsText at the origin, with a csSimpleRollingText beside it that is given
		// TIPS_OF_DAY and that same csMsText.
		csMsText ms = MsText("pfTips", null, 0, 0);
		csSimpleRollingText roll = ms.gameObject.AddComponent<csSimpleRollingText>();
		roll.idRoll = csText.Type.TIPS_OF_DAY;
		roll.msText = ms;
		return ms.gameObject;
	}

	static GameObject Card()
	{
		GameObject go = new GameObject("Card");
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The collider is 1.4 wide and 2 deep, and its height is csBoard.CARD_THICKNESS, so it
		// follows that constant.
		box.size = new Vector3(1.4f, csBoard.CARD_THICKNESS, 2f);
		csCard cs = go.AddComponent<csCard>();
		cs.card = Obj("card", go.transform, typeof(MeshRenderer)).transform;
		cs.focusFlip = Obj("focusFlip", go.transform);
		// Both focus children are built inactive; focusLine also carries a ParticleSystem.
		cs.focusFlip.SetActive(false);
		cs.focusLine = Obj("focusLine", go.transform, typeof(ParticleSystem));
		cs.focusLine.SetActive(false);
		return go;
	}

	static csRanker Ranker()
	{
		GameObject go = new GameObject("pfRanker");
		// The row's collider is 12 wide, 0.8 high and only 0.2 deep along z, like Box but wider.
		go.AddComponent<BoxCollider>().size = new Vector3(12, 0.8f, 0.2f);
		csRanker r = go.AddComponent<csRanker>();
		Transform t = go.transform;
		r.tRank = Text("Rank", t);
		r.tLSR = Text("LSR", t);
		r.tRP = Text("RP", t);
		r.tVictory = Text("Victory", t);
		r.tRecord = Text("Record", t);
		r.tName = Text("Name", t);
		r.tLoc = Obj("Loc", t, typeof(MeshRenderer)).transform;
		r.tBase = Obj("Base", t, typeof(MeshRenderer)).transform;
		r.matFocus = new Material();
		r.matUnFocus = new Material();
		return r;
	}
	static GameObject SimpleText()
	{
		GameObject go = new GameObject("pfSimpleText");
		// csSimpleText's txt is a TextMesh child at the root's origin.
		go.AddComponent<csSimpleText>().txt = MsText("Text", go.transform, 0, 0);
		return go;
	}

	static GameObject City()
	{
		GameObject go = new GameObject("city");
		csCity city = go.AddComponent<csCity>();
		city.txtTitle = Text("Title", go.transform);
		city.txtInfo = Text("Info", go.transform);
		city.imgCity = Obj("imgCity", go.transform, typeof(MeshRenderer)).transform;
		Obj("Star", go.transform);
		return go;
	}

	// a player's panel: name, nation, grade, picture, the rounds won and the emotions
	static csSideInfo SideInfo(GameObject go, int nEmotions)
	{
		csSideInfo side = go.AddComponent<csSideInfo>();
		Transform t = go.transform;
		side.tLoc = Obj("Loc", t, typeof(MeshRenderer)).transform;
		side.tProfile = Obj("Profile", t, typeof(MeshRenderer)).transform;
		side.strInfo = MsText("Name", t, 0, 0.3f);
		side.strNation = MsText("Nation", t, 0, 0);
		side.strGrade = MsText("Grade", t, 0, -0.3f);
		side.pfPoint = pfPoint;
		// ScorePosition gets one empty marker per round, up to csBoard.MAX_ROUND, all at the
		// panel's origin because Obj puts children there.
		side.ScorePosition = new GameObject[csBoard.MAX_ROUND];
		for (int i = 0; i < side.ScorePosition.Length; i++)
			side.ScorePosition[i] = Obj("Score" + i, t);
		side.emotions = new csSimpleMotion[nEmotions];
		// Emotion buttons run along x from 2.5 in steps of 1.2, so three of them sit at 2.5, 3.7
		// and 4.9. With nEmotions 0, as for the menu's champions, the array is empty and no button
		// is made. Each button's id is its index, its handler is the panel, and its motion is the
		// csSimpleMotion stored in emotions.
		for (int i = 0; i < nEmotions; i++)
		{
			GameObject e = Flat("Emotion" + i, t, 2.5f + i * 1.2f, 0, 1, 1);
			side.emotions[i] = e.AddComponent<csSimpleMotion>();
			SimpleButton(e, i, side).motion = side.emotions[i];
		}
		return side;
	}

	// the hand over a deck while it may take a card, with its shadow on the table
	static GameObject Hand(string strName, Transform board, float x)
	{
		GameObject go = Obj(strName, board);
		// The hand hangs 2 units above the board at the given x. Its Shadow is a separate child of
		// the board, not of the hand, so the hand's transform does not carry it along.
		go.transform.localPosition = new Vector3(x, 2, 0);
		csShadow shadow = go.AddComponent<csShadow>();
		shadow.plane = board;
		shadow.drLight = new Vector3(0.3f, 0, -0.3f);
		shadow.Shadow = Obj(strName + "Shadow", board).transform;
		return go;
	}

	static csSimpleCountdown Countdown(string strName, Transform parent, float x, float z)
	{
		// Obj adds the TextMesh before csSimpleCountdown. The component is fetched back because
		// Obj returns only the GameObject.
		GameObject go = Obj(strName, parent, typeof(TextMesh), typeof(csSimpleCountdown));
		go.transform.localPosition = new Vector3(x, 0.5f, z);
		return go.GetComponent<csSimpleCountdown>();
	}

	// the chat log of a match: title, message, sender, its input box and buttons 0 size, 1 previous, 2 next, 3 type/send
	static csMsgLogDialog MsgLog(Transform parent, float x, float y, float z)
	{
		GameObject go = Obj("MsgLog", parent);
		go.transform.localPosition = new Vector3(x, y, z);
		csMsgLogDialog log = go.AddComponent<csMsgLogDialog>();
		Transform t = go.transform;
		log.skin = new GUISkin();
		// Title, From and Message share x and y 0 and differ only in depth: local z 2, 1 and 0.5.
		log.msTitle = MsText("Title", t, 0, 0, 2);
		log.msFrom = MsText("From", t, 0, 0, 1);
		log.msMsg = MsText("Message", t, 0, 0, 0.5f);
		log.tIcon = Obj("Icon", t, typeof(MeshRenderer)).transform;
		log.inputBox = Obj("InputBox", t, typeof(MeshRenderer)).transform;
		string[] names = { "Size", "Prev", "Next", "Send" };
		// The buttons go along x -1.5, -0.5, 0.5 and 1.5 at z -1.5, each 0.9 square, leaving 0.1
		// between them. The index is the id, so the order of names sets the ids.
		for (int i = 0; i < names.Length; i++)
			Button(Flat(names[i], t, -1.5f + i, -1.5f, 0.9f, 0.9f), i, log);
		// Find looks up a direct child by name, so Size must stay in names. The renderer, colour
		// lerp and motion all go on that one button.
		GameObject size = t.Find("Size").gameObject;
		size.AddComponent<MeshRenderer>();
		log.incomming = new csSimpleColorLerp[] { size.AddComponent<csSimpleColorLerp>() };
		log.buttonMotion = size.AddComponent<csSimpleMotion>();
		return log;
	}

	// ---- placeholders

	static GameObject Obj(string strName, Transform parent = null, params System.Type[] types)
	{
		GameObject go = new GameObject(strName);
		// Setting the parent keeps the world position, which is the origin for a new object. The
		// local position is therefore reset so the child sits at its parent's origin. Components
		// are added in the order given.
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		foreach (System.Type type in types)
			go.AddComponent(type);
		return go;
	}
	static void Place(GameObject go, float x, float y)
	{
		// Place works in the parent's frame and always sets z to 0.
		go.transform.localPosition = new Vector3(x, y, 0);
	}
	static Transform Text(string strName, Transform parent)
	{
		return Obj(strName, parent, typeof(TextMesh)).transform;
	}
	static csMsText MsText(string strName, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = Obj(strName, parent, typeof(TextMesh));
		go.transform.localPosition = new Vector3(x, y, z);
		return go.AddComponent<csMsText>();
	}
	// a touchable box at x, y facing the camera
	static GameObject Box(GameObject go, float x, float y)
	{
		Place(go, x, y);
		// The collider is 1.8 wide, 0.8 high and only 0.2 deep, thin along z, the axis the main
		// camera looks along outside the board.
		go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.8f, 0.2f);
		return go;
	}
	// a touchable flat box on the table at x, z
	static GameObject Flat(string strName, Transform parent, float x, float z, float w, float d)
	{
		GameObject go = Obj(strName, parent);
		// y 0.02 is half the 0.04 thickness, so the box rests on y 0 of its parent with its top at
		// 0.04. w runs along x and d along z.
		go.transform.localPosition = new Vector3(x, 0.02f, z);
		go.AddComponent<BoxCollider>().size = new Vector3(w, 0.04f, d);
		return go;
	}
	static csButton Button(string strName, Transform parent, float x, float y, int id, csMobileHelper handler)
	{
		// This overload makes the object, places it as a Box at x, y, then attaches csButton
		// through the overload below.
		return Button(Box(Obj(strName, parent), x, y), id, handler);
	}
	static csButton Button(GameObject go, int id, csMobileHelper handler)
	{
		csButton b = go.AddComponent<csButton>();
		b.buttonID = id;
		b.handler = handler;
		return b;
	}
	/// <summary>
	/// This is the same wiring as Button, but on csSimpleButton, whose fields are id and handler.
	/// </summary>
	static csSimpleButton SimpleButton(GameObject go, int id, csMobileHelper handler)
	{
		csSimpleButton b = go.AddComponent<csSimpleButton>();
		b.id = id;
		b.handler = handler;
		return b;
	}
	static Camera MainCamera(Vector3 pos, Vector3 euler)
	{
		GameObject go = Obj("Main Camera", null, typeof(Camera));
		// Camera.main finds cameras by this tag, so scripts that reach the camera that way get
		// this one.
		go.tag = "MainCamera";
		go.transform.position = pos;
		go.transform.eulerAngles = euler;
		return go.camera;
	}
	// clips of one second
	static void Anim(GameObject go, params string[] clips)
	{
		// Each name is both the clip's name and its key in the Animation. No curves are added, so
		// playing a clip animates nothing.
		Animation anim = go.AddComponent<Animation>();
		foreach (string s in clips)
			anim.AddClip(new AnimationClip { name = s, length = 1 }, s);
	}
	// a blank clip, of a tenth of a second unless nSamples (44100 a second) says otherwise
	static AudioClip Clip(string strName, int nSamples = 4410)
	{
		return AudioClip.Create(strName, nSamples, 1, 44100, false, false);
	}
}
