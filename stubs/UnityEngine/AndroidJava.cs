// Stand-in for the Android platform behind Unity's AndroidJavaClass and AndroidJavaObject: the
// game's Java activity (ads, billing, subscription, browser, market) is a plain object here that
// logs each call through Debug.Log and answers it. Billing answers unpaid unless a test sets
// AndroidJavaObject.bPaid; the subscription check answers not subscribed unless a paid
// subscription was bought; a reward video reports that it was watched; isInstalled answers false.
// The browser, market, share and update screens pause the game and resume it, as a device does.
// Results come back as UnitySendMessage delivers them: GameObject.Find(name).SendMessage(method, arg).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static bool bPaid = false;		// set by tests only: purchases answer paid
		private static Dictionary<int, string> purchases = new Dictionary<int, string>();	// item -> purchase data
		private static bool bVideoReady = false;

		public void Dispose()
		{
		}
		// Host.Reset: a new device, unpaid, with nothing bought and no video made up
		internal static void Reset()
		{
			bPaid = bVideoReady = false;
			purchases.Clear();
		}
		public void Call(string strMethod, params object[] args)
		{
			Invoke(strMethod, args);
		}
		public T Call<T>(string strMethod, params object[] args)
		{
			return (T)Invoke(strMethod, args);
		}
		private object Invoke(string strMethod, object[] args)
		{
			Debug.Log("Java: " + strMethod + "(" + string.Join(", ", args) + ")");
			switch (strMethod)
			{
			case "makeupVideoAds":
				bVideoReady = true;
				break;
			case "isRewardVideoAvailable":
				return bVideoReady;
			case "showRewardVideo":
				UnitySendMessage(args[0], "EarnReward", null);
				break;
			case "purchase":
				int n = (int)args[1];
				if (bPaid)
					purchases[n] = "{\"productId\":\"" + n + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
				UnitySendMessage(args[0], "GoogleInAppResult", bPaid ? purchases[n] + "\b" + n + "\b" : "\b-1\b");
				break;
			case "checkSubscription":
				string strData;
				bool bSubscribed = purchases.TryGetValue((int)args[1], out strData);
				UnitySendMessage(args[0], "GoogleSubscriptionResult", args[1] + "\b" + bSubscribed + (bSubscribed ? "\b" + strData + "\b" : ""));
				break;
			case "openBrowser":
			case "openMarket":
			case "share":
			case "updateGame":
				// the player leaves the game for that screen and comes back
				Host.Broadcast("OnApplicationPause", true);
				Host.Broadcast("OnApplicationPause", false);
				break;
			case "isInstalled":
			case "showWait":		// no wait indicator of its own
				return false;
			}
			return null;
		}
		private static void UnitySendMessage(object objName, string strMethod, string strArg)
		{
			GameObject go = GameObject.Find((string)objName);
			if (strArg == null)
				go.SendMessage(strMethod);
			else
				go.SendMessage(strMethod, strArg);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string strClass)
		{
		}
		public T GetStatic<T>(string strField) where T : AndroidJavaObject, new()
		{
			return new T();
		}
	}
}
