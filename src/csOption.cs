/*
 * Runs the options screen: on load it reads the saved settings into static fields, and each button
 * press flips or cycles one of them, calls a game hook where needed, and redraws every label.
 * Awake loads the settings before Start draws them. Start sets the shared csGame.bDirty flag, so
 * the first Update redraws and hides the wait indicator. Name editing opens the touch keyboard
 * from a button press, and OnGUI then polls it each frame until it is done or canceled. Leaving by
 * MAINMENU saves the settings, sends a changed name on, and returns to the previous level.
 */
using UnityEngine;

/// <summary>
/// Settings screen. The option values are static, so they outlive this screen and are read by the
/// rest of the game; they are loaded in Awake and written to PlayerPrefs when leaving by the
/// main-menu button (and by csGame when video ads are turned on).
/// </summary>
public class csOption : csMobileHelper
{
	// Callback
	public override void Start()
	{
		base.Start();

		// A null name becomes empty here, so the name label, the keyboard's start text and the
		// later comparison with strOldName all get a real string.
		if(csGame.my.Name == null)
			csGame.my.Name = string.Empty;
		// Snapshot taken on entry; MAINMENU compares against it, so UpdateName is only called when
		// the name really changed during this visit.
		strOldName = csGame.my.Name;
		
		// the version label
		csMobileHelper.setText( txtInfo, "V " + csGameHelper.VERSION_NAME + ",Build " + csGameHelper.VERSION_CODE );

		// The rating label is shown only while the locale is Korean.
		txtRating.gameObject.SetActive(csLocale.getLocale() == (int)csLocale.LanguageCode.KOREA);
		// Indexes by login type, so matLogout needs one material for each LOGIN_TYPE value up to
		// the highest one used.
		btnLogout.material = matLogout[(int)csGame.typeLogIn];
		
		updateDisplay();
		// Lets the next Update redraw and hide the wait indicator once csGame.theGame exists.
		csGame.bDirty = true;
	}

	/// <summary>
	/// Values match csButton.buttonID as set on the scene's buttons. MAINMENU and the locale
	/// buttons sit at fixed numbers apart from the sequential ones.
	/// </summary>
	private enum ButtonID
	{
		MUSIC, EFFECT, VIEW, MOVE, VOICE, IAP_CHECK_NOTIFY, IAP_RESET_RECORD, RATING, VIDEO_ADS, SIGN_OUT,
		CHANGE_NAME, HEAT_REDUCE, REPORT, COMM_LAG_WARN,
		MAINMENU = 999,
		/// <summary>
		/// The locale entries must stay consecutive and in this order, because OnClick turns them
		/// into language codes by offset from LOC_KOREA.
		/// </summary>
		LOC_KOREA = 1000, LOC_USA = 1001, LOC_JPN = 1002, LOC_GER = 1003, LOC_CHN = 1004,
	};

	/// <summary>
	/// Used as an offset from OPT_TYPEMATCHING_MOVE when building the label, so the text entries
	/// must follow the TypeMatching order.
	/// </summary>
	public static int nTypeMatching = (int)csMobileHelper.TypeMatching.MOVE_DEST;
	public static bool 		bDoubleClick = false;
	public static bool		bHeatReduce = false;
	public static bool		bVoice = true;
	public static bool		bCheckAlarm = true;
	public static bool		bVideoAds = true;
	public static bool		bCommLagWarn = false;

	public Transform 		txtMusic;
	public Transform 		txtEffect;
	public Transform 		txtVoice;
	public Transform		txtTypeMatching;
	public Transform		txtMove;
	public Transform		txtCheck;
	public Transform		txtHeat;
	public Transform		txtInfo;
	public Transform		txtRating;
	public Transform		txtVideoAds;
	public Transform		txtCommLagWarn;
	public Transform		inputBox;
	public Renderer			btnLogout;
	public Material[]		matLogout;

	public GUISkin 			Skin;
	public csMsText			msName;
	[HideInInspector] public string			strOldName;
	[HideInInspector] public string			strMaking;
	
	private TouchScreenKeyboard keyboard = null;
	private bool bEditName = false;

	/// <summary>
	/// Runs before Start, so the statics already hold the saved values when Start first draws the
	/// labels.
	/// </summary>
	void Awake()
	{
		load();
	}

	private void updateDisplay()
	{
		setText( txtMusic, csText.get( csMobileHelper.bMusic ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		setText( txtEffect, csText.get( csMobileHelper.bEffect ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		setText( txtVoice, csText.get( bVoice ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		// For example, nTypeMatching 1 shows the text entry one past OPT_TYPEMATCHING_MOVE.
		setText( txtTypeMatching, csText.get( csText.Type.OPT_TYPEMATCHING_MOVE+nTypeMatching ) );
		setText( txtMove, csText.get( bDoubleClick ? csText.Type.OPT_MOVE_DBLCLICK : csText.Type.OPT_MOVE_DRAG ) );
		setText( txtCheck,csText.get( bCheckAlarm ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		setText( txtHeat, csText.get( bHeatReduce ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		setText( txtVideoAds, csText.get( bVideoAds ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );
		setText( txtCommLagWarn, csText.get( bCommLagWarn ? csText.Type.OPT_ON : csText.Type.OPT_OFF ) );

		msName.UpdateText( csGame.my.Name );

	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		
		if ( csGame.theGame != null )
		{
			// csGame.bDirty is shared with the rest of the game; clearing it first makes each
			// request cause exactly one redraw.
			if ( csGame.bDirty )
			{
				csGame.bDirty = false;

				updateDisplay();
				
				// Hides the wait indicator once the screen has redrawn.
				csGame.theGame.ShowWait( false );
			}
		}

	}
	
	
	void OnLocaleChanged()
	{
		updateDisplay();

		// Walks every GameObject in the scene, not just this screen's, so every csMsText reloads
		// its text in the new language.
		Object[] obj = FindObjectsOfType(typeof(GameObject));
		foreach( Object o in obj )
		{
			csMsText mstext = (o as GameObject).GetComponent<csMsText>();
			if ( mstext != null )
				mstext.OnLocaleChanged( );
		}
	}

	private string URLEscape(string url)
	{
		// EscapeURL encodes spaces as '+', which mail clients would show literally, so they are
		// rewritten as %20.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
	public override void OnClick(csButton button)
	{
		OnClick(button.buttonID, button);
	}

	public override bool OnClick( int idButton, object param )
	{
		switch( (ButtonID)idButton )
		{
		case ButtonID.MUSIC:
			csMobileHelper.bMusic = !csMobileHelper.bMusic;
			break;
		case ButtonID.EFFECT:
			csMobileHelper.bEffect = !csMobileHelper.bEffect;
			break;
		case ButtonID.VOICE:
			bVoice = !bVoice;
			break;
		case ButtonID.VIEW:
			// Cycles from 0 up to MATCH_SIM and then wraps back to 0.
			nTypeMatching = (nTypeMatching + 1) % ((int)csMobileHelper.TypeMatching.MATCH_SIM+1);
			break;
		case ButtonID.MOVE:
			bDoubleClick = !bDoubleClick;
			break;
		case ButtonID.HEAT_REDUCE:
			bHeatReduce = !bHeatReduce;
			// The frame rate is recomputed at once, so the heat setting takes effect without
			// leaving the screen.
			csGame.UpdateFrameRate();
			break;
		case ButtonID.COMM_LAG_WARN:
			bCommLagWarn = !bCommLagWarn;
			break;
		case ButtonID.IAP_CHECK_NOTIFY:
			bCheckAlarm = !bCheckAlarm;
			// Only turning the check off shows an explanatory dialog; turning it on is silent.
			if( bCheckAlarm == false )
				csGame.theGame.CreateDialog( csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get( csText.Type.OPT_CHECKOFF_HELP ) );
			break;
		case ButtonID.CHANGE_NAME:
            // The same button toggles editing. A second press while the keyboard is open closes it
            // and leaves the name unchanged.
            if( keyboard != null )
            {
				strMaking = string.Empty;
                CloseKeyboard();
            }
            else
            {
				// Anonymous players get a dialog instead, and the keyboard never opens.
				if( csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous )
            	{
                	csGame.theGame.CreateDialog( csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get( csText.Type.GUEST_DONTDOTHAT ) );
                	break;
            	}
                bEditName = true;
				strMaking = csGame.my.Name;

	            // Sets bEditName, so OnGUI starts polling this keyboard each frame.
	            keyboard = TouchScreenKeyboard.Open( csGame.my.Name, TouchScreenKeyboardType.Default, false, false, false );
            }
			break;
		case ButtonID.IAP_RESET_RECORD:
			csGame.theGame.CreateDialog( csGame.DLG_TYPE.DLG_BUY_WITH_STAR, 
			                            string.Format( csText.get( csText.Type.IAP_MESSAGE ), 
			                            	csText.get( csText.Type.IAP_RESET_RECORD ), csGame.bPremiumVersion ? 0 : 10 ) ).nParam = 2;
			break;
		case ButtonID.RATING:
			csGame.theGame.CreateDialog( csGame.DLG_TYPE.DLG_REVIEW_BONUS, null );
			break;
		case ButtonID.REPORT:
			// Opens a mail draft whose body carries the player's RID, the device model and the
			// version code, each part escaped.
			Application.OpenURL( "mailto:support@gamestudio.example?subject="+ URLEscape( "WSCC Issue Report" ) +
				            "&body=" + URLEscape( "REG ID:" + csGame.my.RID + "\r\nH/W:" + SystemInfo.deviceModel + "\r\nS/W:" + csGameHelper.VERSION_CODE + "\r\n" ) );
			break;
		case ButtonID.VIDEO_ADS:
			bVideoAds = !bVideoAds;
			break;
		case ButtonID.MAINMENU:
			// Anonymous players always leave with the name "Guest", whatever was typed.
			if( csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous )
				csGame.my.Name = "Guest";
			if( strOldName != csGame.my.Name )
				csGame.theGame.UpdateName();
			save();
			csGame.ReturnLevel();
			// Returns before updateDisplay because the screen is being left.
			return true;
			
		case ButtonID.LOC_KOREA:
		case ButtonID.LOC_USA:
		case ButtonID.LOC_JPN:
		case ButtonID.LOC_GER:
		case ButtonID.LOC_CHN:
			// For example, LOC_JPN (1002) selects the language code two past KOREA.
			csLocale.setLocale( (int)csLocale.LanguageCode.KOREA + idButton - (int)ButtonID.LOC_KOREA );
			OnLocaleChanged();
			break;
		case ButtonID.SIGN_OUT:
			 // The real-time session is cleaned up before the sign-out hook runs.
			 if(csRealTimeManager.Instance != null)
				csRealTimeManager.Instance.CleanUp();
			csGame.theGame.OnSignOut();
			break;
		}
		
		// Every case that breaks out of the switch, including unknown ids, redraws all labels.
		updateDisplay();
		return true;
	}


	/// <summary>
	/// Writes booleans as 1 or 0; the keys must stay identical to those read in load.
	/// </summary>
	static public void save()
	{
		PlayerPrefs.SetInt( "Music", csMobileHelper.bMusic ? 1 : 0 );
		PlayerPrefs.SetInt( "Effect", csMobileHelper.bEffect ? 1 : 0 );
		PlayerPrefs.SetInt( "Voice", bVoice ? 1 : 0 );
		PlayerPrefs.SetInt( "bDoubleClick", bDoubleClick ? 1 : 0 );
		PlayerPrefs.SetInt( "Matching", nTypeMatching );
		PlayerPrefs.SetInt( "bCheckAlarm2", bCheckAlarm ? 1 : 0 );
		PlayerPrefs.SetInt( "bHeatReduce", bHeatReduce ? 1 : 0 );
		PlayerPrefs.SetInt( "VideoAds", bVideoAds ? 1 : 0 );
		PlayerPrefs.SetInt( "CommLagWarn1", bCommLagWarn ? 1 : 0 );
		// Flushes to storage now instead of waiting for the application to quit.
		PlayerPrefs.Save();
		// Saving with video ads enabled also initializes rewarded ads.
		if (bVideoAds) {
			csGame.IninitializeRewardAds();
		}
	}

	/// <summary>
	/// When a key is missing the second argument applies: music, effects, voice, the check alarm,
	/// video ads and the lag warning default on, while double-click and heat reduction default off.
	/// </summary>
	static public void load()
	{
		csMobileHelper.bMusic = PlayerPrefs.GetInt( "Music", 1 ) == 1;
		csMobileHelper.bEffect = PlayerPrefs.GetInt( "Effect", 1 ) == 1;
		bVoice = (PlayerPrefs.GetInt( "Voice", 1 ) == 1);
		bDoubleClick = PlayerPrefs.GetInt( "bDoubleClick", 0 ) == 1;
		nTypeMatching = PlayerPrefs.GetInt( "Matching", (int)TypeMatching.MOVE_DEST );
		// The locale is reset to the default on every load and is not read from these prefs.
		csLocale.setLocale( csLocale.getDefaultLocale() );
		bCheckAlarm = PlayerPrefs.GetInt( "bCheckAlarm2", 1 ) == 1;
		bHeatReduce = PlayerPrefs.GetInt( "bHeatReduce", 0 ) == 1;
		bVideoAds = PlayerPrefs.GetInt( "VideoAds", 1 ) == 1;
		bCommLagWarn = PlayerPrefs.GetInt( "CommLagWarn1", 1 ) == 1;
		if (bVideoAds) {
			csGame.IninitializeRewardAds();
		}
	}

	// Keyboard-----------------------
	private void CloseKeyboard()
	{
		// Hides a keyboard that is still active, then drops it and ends editing, so OnGUI stops
		// polling. The label is then redrawn from the committed name.
		if( keyboard != null )
		{
			if( keyboard.active == true ) 
				keyboard.active = false;
		}
		keyboard = null;
		bEditName = false;
		
        msName.UpdateText( csGame.my.Name );
	}
	
	void OnGUI()
	{
		// Draws and polls nothing unless a name edit is in progress.
		if( bEditName == false ) return;
		
		
		SetGUIMatrix( );
		GUI.skin = Skin;
		Rect r = new Rect();
		{
			// Maps the input box's world bounds to screen points and then into the scaled GUI
			// space. The y value is flipped against DefaultScreenHeight because screen y grows
			// upward and GUI y grows downward.
			Vector3 pos = GUI.matrix.inverse.MultiplyPoint( Camera.main.WorldToScreenPoint( inputBox.renderer.bounds.min ) );
			Vector3 pos2 = GUI.matrix.inverse.MultiplyPoint( Camera.main.WorldToScreenPoint( inputBox.renderer.bounds.max ) );
			r.width = pos2.x - pos.x;
			r.height = pos2.y - pos.y;
			r.x = pos.x;
			r.y = csMobileHelper.DefaultScreenHeight - pos.y - r.height;
		}
		GUIStyle styleField = GUI.skin.GetStyle( "TextField" );
		styleField.alignment = TextAnchor.MiddleLeft;

		// Keyboard
		if( keyboard != null )
		{
			// Cancel is checked before done; after CloseKeyboard, keyboard is null, so done is
			// read only when it was not canceled.
			if( keyboard.wasCanceled )
				CloseKeyboard();
			else if( keyboard.done )
			{
				// The typed text is trimmed and then cut to at most 16 UTF-8 bytes before it
				// becomes the name.
				csGame.my.Name = makeShort( keyboard.text.Trim(), 16 );
				CloseKeyboard();
			}
		}
	}
	/// <summary>
	/// Drops characters from the end until the UTF-8 encoding fits. For example, six 3-byte
	/// characters (18 bytes) with nBytes 16 keep five (15 bytes). Empty input skips the loop and
	/// comes back as it was.
	/// </summary>
	private string makeShort( string raw, int nBytes )
	{
		char[] ch = raw.ToCharArray( );
		for( int ix = ch.Length; ix > 0; ix-- )
			if( System.Text.Encoding.UTF8.GetBytes( ch, 0, ix ).Length <= nBytes )
				return new string( ch, 0, ix );
		return raw;
	}
	// * Keyboard-----------------------
	
}
