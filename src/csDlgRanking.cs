/*
 * Shows the seasonal ladder ranking. Start labels the tabs and the quarter. It then asks the
 * network for the top 100, or reuses the static rankASP list if it is under five minutes old.
 * OnAddRank only stores the list and raises rankUpdated. The next Update parses it: the player's
 * own rank from the first scene, then one row per later scene. Then it refreshes the player's row
 * and closes the wait indicator.
 */
using UnityEngine;
using System;
using System.Globalization;

public class csDlgRanking : csDialog {
    public static int nMyRank = -1;
    public static int nMyLSR = -1;
    public GameObject pfRanker;
    public csMsText sf3Title;
    public csMsText sfSeasonInfo;
    public Transform tSeason;
    public Transform[] tTabs;
    public csScrollView1 View;
    public csRanker my;
    public static csTextFile rankASP;
    public static bool rankUpdated;
    int nCount = 0;
    static float tNextRefresh;

    public override void Start() {
        base.Start();

        int j = 0;
        string[] strings = csText.get(csText.Type.LADDER_TAG).Split('/');
        // Tab labels come from one slash-separated text, assigned to tTabs in order.
        foreach (string str in strings)
            setText(tTabs[j++], str);

        sf3Title.UpdateText(csText.get(csText.Type.LADDER_RANKING), 0f, 0f);
        my.UpdateRank(-1, -1, csGame.my);

        int year = DateTime.Now.Year;
        int quarter = (DateTime.Now.Month - 1) / 3 + 1;//（本月-1）/3 +1
        setText(tSeason, string.Format(csText.get(csText.Type.LADDER_SEASONINFO), year, quarter));

        if (csGame.theGame != null) {
            csGame.theGame.ShowWait(true, true);

            // rankASP and tNextRefresh are static, so a reopened dialog reuses the cached list
            // until the refresh time passes.
            if (rankASP == null || tNextRefresh < Time.realtimeSinceStartup) {
                // Without a connection there is no list to wait for.
                if (csGame.net != null && csGame.net.isConnected())
                    csGame.theGame.RequestRanking(0, 100, OnAddRank);
                else
                    csGame.theGame.ShowWait(false, true);
            } else
                OnAddRank(rankASP);
        }

        // The season covers the first day of the quarter's first month to the last day of its
        // third month. Example: quarter 3 runs from July 1 to September 30.
        DateTime start = new DateTime(year, quarter * 3 - 2, 1);
        DateTime end = new DateTime(year, quarter * 3, DateTime.DaysInMonth(year, quarter * 3));
        try {
            // Month names follow the game locale. If building that culture throws, the fallback
            // formats with the current culture.
            DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(new CultureInfo(csLocale.getCulture()));
            sfSeasonInfo.UpdateText("(" + start.ToString("yyyy MMM d", dtfi) + "~" + end.ToString("yyyy MMM d", dtfi) + ")", 0f, 0f);
        }
        catch (Exception) {
            sfSeasonInfo.UpdateText("(" + start.ToString("yyyy MMM d") + "~" + end.ToString("yyyy MMM d") + ")", 0f, 0f);
        }
    }

    bool _init = true;
    public override void Update() {
        base.Update();

        // Also runs when OnAddRank was called from Start with the cached list, so cached and fresh
        // lists are shown by the same path.
        if (rankUpdated && rankASP != null) {
            rankUpdated = false;
            tNextRefresh = Time.realtimeSinceStartup + 300f;	// 5 minutes

            // Index 0 reads the header; every later index adds one row. The loop ends when no
            // further scene remains.
            while (AddRank(nCount++))
                ;
            my.UpdateRank(nMyRank, nMyLSR, csGame.my);
            csGame.theGame.ShowWait(false, true);
            View.SetDirty();
		}
	}
	
	void LateUpdate() {
		// The banner is shown once, on the first LateUpdate after Start.
		if (_init) {
			_init = false;
			csGame.theGame.ShowBanner(true);
		}
	}

    void Clear(Transform parent) {
        for (int idChild = parent.childCount; idChild > 0; ) {
            Destroy(parent.GetChild(--idChild).gameObject);
        }
    }

    public void OnAddRank(csTextFile src) {
        nCount = 0;
        rankUpdated = true;
        rankASP = src;
    }

    bool AddRank(int nIndex) {
        if (nIndex == 0) {
            // Only when scene 11 is present are its first two arguments taken as the player's own
            // rank and the value passed as the second argument to UpdateRank. Otherwise nMyRank
            // and nMyLSR keep their old values.
            if (rankASP.readScene(11)) {
                nMyRank = rankASP.getIntArg(0);
                nMyLSR = rankASP.getIntArg(1);
            }
        } else
            Add(rankASP, nIndex);

        return rankASP.readNextScene();
    }

    void Add(csTextFile src, int nIndex) {
        // Row n reuses the view's line n-1 when it exists, and otherwise instantiates pfRanker.
        GameObject go = View.GetLineObject(nIndex - 1);
        if (go == null) {
            go = (GameObject)Instantiate(pfRanker);
        } else
            go.SetActive(true);

        if (go != null) {
            csRanker r = go.GetComponent<csRanker>();
            player p = new player();
            // Argument 0 is the rank and argument 7 the second value shown. Arguments 1 to 6 fill
            // the stats, and the next two lines give the lowercased location and the name.
            p.RP = src.getIntArg(1);
            p.Victory = src.getIntArg(2);
            p.RID = src.getIntArg(3);
            p.Win = src.getIntArg(4);
            p.Draw = src.getIntArg(5);
            p.Lose = src.getIntArg(6);
            p.LOC = src.readNextLine().ToLower();
            p.Name = src.readNextLine();
            r.UpdateRank(src.getIntArg(0), src.getIntArg(7), p);
            View.AddLine(go.transform, 0.9f);
        }
    }

    public static string getRecordString(player p) {
        return string.Format(csText.get(csText.Type.RECORD_FORMAT), p.Win, p.Lose);
    }
	
	/// <summary>
	/// Only button 999 is handled; other buttons return false without reaching the base handler.
	/// </summary>
	public override bool	OnClick (int idButton, object param) {
		switch (idButton) {
		case 999:
			csGame.ReturnLevel ();
			return true;
		default:
			break;
		}
		return false;
	}
}
