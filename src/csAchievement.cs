using UnityEngine;

// achievements are the cities on the earth: bit n of csCity.status is city n.
public class csAchievement
{
	public enum Type : int
	{
		CITY = 0,		// first city; csCity's type n is CITY + n
		Seoul = CITY,
		Tokyo,
		Athens,
		Roma,
		Istanbul,
		Rio,
		Sydney,
		Beijing,
		Ayutthaya,
		Newyork,
		Cairo,
		LasVegas,
		Easter,
		London,
		Barcelona,
		PhnomPenh,
		TajMahal,
		Paris,
		Moscow,
		La,
	};
	// google play ids in the order of Type
	static string[] strIDs = {
		achivement.achievement_seoul, achivement.achievement_tokyo, achivement.achievement_athens, achivement.achievement_roma,
		achivement.achievement_istanbul, achivement.achievement_rio, achivement.achievement_sydney, achivement.achievement_beijing,
		achivement.achievement_ayutthaya, achivement.achievement_newyork, achivement.achievement_cairo, achivement.achievement_las_vegas,
		achivement.achievement_easter, achivement.achievement_london, achivement.achievement_barcelona, achivement.achievement_phnom_penh,
		achivement.achievement_taj_mahal, achivement.achievement_paris, achivement.achievement_moscow, achivement.achievement_la,
	};

	// reports a newly opened city to google play and to the server, which answers with the new bits
	public static void Open(Type type)
	{
		if (IsOpened(type))
			return;
		int nCity = type - Type.CITY;
		Social.ReportProgress(strIDs[nCity], 100.0, (bool bDone) => {});
		if (csGame.net != null && csGame.net.isConnected())
			csGame.net.ReqURL("INFO_Update.asp?Type=" + (int)csGame.INFO_UPDATE.ACH + "&Param=" + nCity, csGame.theGame.OnNetwork_AckURL, true);
	}

	public static bool IsOpened(Type type)
	{
		return csCity.isOpened(type - Type.CITY);
	}
}
