using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of csGame: the app parameters, the bridge to the Java side (ads, billing, subscription,
/// browser, market, share) whose results come back as messages to this object, and the actions
/// that other threads leave for the UI thread.
/// </summary>
public class csGameHelper : csMobileHelper
{
	public enum STEP { INTRO, MAINMENU, GAME, OPTION, RANKING, CEREMONY };	// levels of the build list
	public enum InfoTextCode { MOVE_CANCELLED = 6 };			// index in INFO_TEXT split by '/'
	public enum INFO_UPDATE { NAME = 1, TURN, CONSUME, IAP, ACH, HEART };	// Type of INFO_Update.asp
	public enum PurchaseType { ACCOUNT_RESET = 2 };				// C of ITEM_Update.asp (paid with stars)
	public enum RetailMode { NONE, LormeTec };

	public static int			MARKET = 4;			// 4 Google Play, 8 App Store
	public static string		VERSION_NAME = "1.0";
	public static int			VERSION_CODE = 1;
	public static string		ISOCOUNTRY = string.Empty;
	public static RetailMode	RETAIL_MODE = RetailMode.NONE;
	public static bool			bLocal = false;
	public static string		LOCAL_SERVER = null;	// address of the local server

	private Queue<System.Action>	uiJobs = new Queue<System.Action>();		// this game object's, run in its Update

	// GAME_LOCAL_SERVER names the local server and makes this a local build
	public static void GetAppParameter()
	{
		LOCAL_SERVER = System.Environment.GetEnvironmentVariable("GAME_LOCAL_SERVER");
		bLocal = !string.IsNullOrEmpty(LOCAL_SERVER);
		ISOCOUNTRY = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	// the game's Java activity
	public static void MakeJavaCall(string strMethod, params object[] args)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			jc.GetStatic<AndroidJavaObject>("currentActivity").Call(strMethod, args);
		}
	}
	public static T MakeJavaCall<T>(string strMethod, params object[] args)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			return jc.GetStatic<AndroidJavaObject>("currentActivity").Call<T>(strMethod, args);
		}
	}
	public static bool IsInstalled(string strPackage)
	{
		return MakeJavaCall<bool>("isInstalled", strPackage);
	}
	public static void OpenBrowser(string strURL, Rect r)
	{
		MakeJavaCall("openBrowser", strURL, (int)r.x, (int)r.y, (int)r.width, (int)r.height);
	}
	public static void OpenMarket(string strPackage)
	{
		MakeJavaCall("openMarket", strPackage);
	}
	// true when the Java side shows its own wait indicator
	public bool ShowWait(bool bShow)
	{
		return MakeJavaCall<bool>("showWait", bShow);
	}
	public virtual void ShowFullScreen()
	{
		MakeJavaCall("showFullScreen");
	}
	public virtual void ShowBanner(bool bShow)
	{
		MakeJavaCall("showBanner", bShow);
	}
	public virtual void ShowNativeAds(bool bShow, int left, int top)
	{
		MakeJavaCall("showNativeAds", bShow, left, top);
	}
	public void PrepareNextInterstitial()
	{
		MakeJavaCall("prepareInterstitial");
	}
	public bool IsRewardVideoAvailable()
	{
		return MakeJavaCall<bool>("isRewardVideoAvailable");
	}
	// answered by EarnReward once watched
	public virtual void ShowRewardVideo(bool bReset)
	{
		MakeJavaCall("showRewardVideo", gameObject.name, bReset);
	}
	// answered by GoogleInAppResult
	public virtual void MakeMoney(int nItemType)
	{
		MakeJavaCall("purchase", gameObject.name, nItemType);
	}
	// answered by GoogleSubscriptionResult
	public void CheckSubscription(int nItemType)
	{
		MakeJavaCall("checkSubscription", gameObject.name, nItemType);
	}
	public void TapJoyLink(bool bDirect)
	{
		MakeJavaCall("tapJoyLink", gameObject.name, bDirect);
	}
	public void MeTapsCoinLink()
	{
		MakeJavaCall("meTapsCoinLink", gameObject.name);
	}
	public void Share()
	{
		MakeJavaCall("share");
	}
	public void ShowPlusButton(bool bShow, int x, int y)
	{
		MakeJavaCall("showPlusButton", bShow, x, y);
	}
	// this game's page in the market
	public void UpdateGame()
	{
		MakeJavaCall("updateGame");
	}

	public void PlayOneShot(AudioClip clip)
	{
		if (bEffect && clip != null)
			audio.PlayOneShot(clip);
	}
	public void RunOnUIThread(System.Action job)
	{
		lock (uiJobs)
			uiJobs.Enqueue(job);
	}
	public override void Update()
	{
		base.Update();
		System.Action[] jobs;
		lock (uiJobs)
		{
			jobs = uiJobs.ToArray();
			uiJobs.Clear();
		}
		foreach (System.Action job in jobs)
			job();
	}
}
