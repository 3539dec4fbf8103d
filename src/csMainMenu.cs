/*
 * Drives the main menu scene: it shows the player's info, the champions, the server, the season
 * and the ad or premium items, tints a ping indicator, and turns button ids into game actions.
 * Awake publishes the instance in theMain so the static setInfoText can reach it. Start finds the
 * Earth object and stores it in the static goEarth, which IsEarthEnlarged, LockEarth and StandBy
 * use. Start also hides the sign-in buttons, runs the game's start step, picks the ad-removal item
 * by MARKET and then calls UpdateMyInfo, which can be called again when player data changes.
 */
using UnityEngine;
using System;

public class csMainMenu : csMobileHelper
{
    public static csMainMenu theMain;
    /// <summary>
    /// Values 0 to 14 follow declaration order and the rest are explicit; ids 8800 to 8899 are not
    /// listed and are handled in OnClick's default branch.
    /// </summary>
    public enum ButtonIDs
    { Start=0, Achieve, Option, Ranking, RecordList, Share, GooglePlusSignIn, GooglePlusMultiplay, Forum, GuestSignIn,OpenMarket
    , Champ1, Champ2, Champ3, OfflineMultiplay
    , Buy = 888, Buy_Cancel = 889, ChangeServer=999
    , TapJoy = 8900, MeTapsCoin=8910, GetFreeStar=8920
    }

    public static GameObject goEarth=null;

    public GameObject goRatingMark;

    public GameObject goSignIn;  
    public GameObject goGuestLogIn; 
    public GameObject AdsRemoveItemAndroid; 
    public GameObject AdsRemoveItemIOS; 
    public GameObject AdsRemovedInfo; 
    public GameObject BannerHouseAds;   //룸에이드가 없을때의 장치
    public GameObject PremiumAccountItem;
    public GameObject PremiumAccountInfo;

	public csPlayerBoard myInfo;

    public csMsText csInfo;
    public csMsText titleHouseApp;
    public csMsText ServerName;
    public csMsText SeasonInfo;
    public csMsText SeasonDay;
    public csSideInfo[] Champions;

    public Renderer pingIndicator;

    public csMsText mtInvitation;
    public csMsText mtRound;
    public csSimpleMotion smInvitation;

    public Transform posNativeAds;

    void Awake()
    {
        theMain = this;
    }

    public static void setInfoText(string strText)
    {
        if (theMain)
        {
            theMain.csInfo.UpdateText(strText == null ? "Copyright(c) 2016-2017 ElroRo,Inc." : strText);
        }
    }

    public void setInvitation(int n)
    {
        // A positive count shows the number and runs the motion; zero or less clears the text and
        // stops the motion.
        mtInvitation.UpdateText((n > 0) ? n.ToString() : string.Empty);
        smInvitation.bOn = n > 0;
    }

    public override void Start() 
    {
        base.Start();
        goEarth = GameObject.Find("_Scene/Earth");
        showSignIn(false);

        // If theGame is absent, the start step and the banner hiding are skipped.
        if (csGame.theGame != null)
        {
            csGame.theGame.OnStart();
            csGame.theGame.ShowBanner(false);
        }

        // MARKET 8 shows the iOS ad-removal item and hides the house banner, and any other value
        // shows the Android item; the house banner stays on only for MARKET 4.
        if (csGameHelper.MARKET == 8)
        {
            BannerHouseAds.SetActive(false);
            AdsRemoveItemIOS.SetActive(true);
            AdsRemoveItemAndroid.SetActive(false);
        }
        else
        {
            AdsRemoveItemIOS.SetActive(false);
            AdsRemoveItemAndroid.SetActive(true);
        }

        if (csGameHelper.MARKET != 4)
        {
            BannerHouseAds.SetActive(false);
        }

		UpdateMyInfo ();
	}

    public override void Update()
    {
        // This faint black is used when the delay isn't positive; alpha stays 0.3 in every case.
        Color col = new Color(0f, 0f, 0f, 0.3f);
        if (csGame.net != null)
        {
            float fDelay = csGame.net.tmPingDelay;
            if (fDelay > 0.0f)
            {
                // The blend factor is (delay - 0.35) * 2 + 0.5, clamped to 0..1: 0.1 s gives 0
                // (green), 0.35 s gives 0.5, and 0.6 s or more gives 1 (red).
                col = Color.Lerp(new Color(0f, 1f, 0f, 0.3f), new Color(1f, 0f, 0f, 0.3f), Mathf.Clamp((fDelay - 0.35f) * 2.0f + 0.5f, 0f, 1f));
            }
            // Without a network object the indicator keeps its last colour.
            pingIndicator.material.color = col;
        }
    }

    public void showSignIn(bool bShow)
    {
        // The rating mark only shows with the sign-in buttons and only in Korean.
        goRatingMark.SetActive(csLocale.getLocale() == csLocale.Language.KO && bShow);
        goSignIn.SetActive(bShow);
        goGuestLogIn.SetActive(bShow);
    }


	public void UpdateMyInfo()
	{
        if (myInfo != null)
        {
            myInfo.UpdateMyInfo(csGame.my);
        }

        //round information
        mtRound.UpdateText(csText.get(csText.Type.ENDING_ROUND1 + csGame.my.LC));

        // Exactly three slots are shown or hidden, so Champions and csGame.champions both need at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            if (csGame.champions[i] != null)
            {
                Champions[i].gameObject.SetActive(true);
                Champions[i].Set(csGame.champions[i]);
            }
            else
            {
                Champions[i].gameObject.SetActive(false);
            }
        }

        if (csGame.nServerID >= 0 && csGame.servers.Count>0)
        {
            // The id wraps over the list: id 5 with 3 servers shows server 2. ChangeServer relies
            // on this because it only increments the id.
            ServerName.UpdateText(csGame.servers[csGame.nServerID % (csGame.servers.Count)].name);
        }

        if (csGameHelper.MARKET == 4)
        {
            BannerHouseAds.SetActive(!csGameHelper.IsInstalled(csGame.strHouseURL));
            titleHouseApp.UpdateText(csGame.strHouseApp);
        }

        // Owning the ad removal hides both purchase items and shows the info object instead.
        if (csGame.bProperty[(int)START_PROPERTIES.RemoveAds])
        {
            AdsRemoveItemIOS.SetActive(false);
            AdsRemoveItemAndroid.SetActive(false);
            AdsRemovedInfo.SetActive(true);
        }

        PremiumAccountItem.SetActive(!csGame.bPremiumVersion);
        PremiumAccountInfo.SetActive(csGame.bPremiumVersion);

        int iYear = DateTime.Now.Year;
        // Seasons are calendar quarters: August gives (8 - 1) / 3 + 1 = 3, so the range below runs
        // from 1 July to 30 September of the current year.
        int iSeason = (DateTime.Now.Month - 1) / 3 + 1;
        SeasonInfo.UpdateText(string.Format(csText.get(csText.Type.LADDER_SEASONINFO), iYear, iSeason));

        string day = string.Empty;
        DateTime dtFrom = new DateTime(iYear, iSeason * 3 - 2, 1);
        DateTime dtTill = new DateTime(iYear, iSeason * 3, DateTime.DaysInMonth(iYear, iSeason * 3));
        // If the locale's culture can't be created, the dates fall back to the current culture's
        // formatting.
        try 
        {
            System.Globalization.DateTimeFormatInfo dtFormat = System.Globalization.DateTimeFormatInfo.GetInstance(new System.Globalization.CultureInfo(csLocale.getCulture()));
            day = "(" + dtFrom.ToString("yyyy MMM d", dtFormat) + "~" + dtTill.ToString("yyyy MMM d", dtFormat) + ")";
        }
        catch
        {
            day = "(" + dtFrom.ToString("yyyy MMM d") + "~" + dtTill.ToString("yyyy MMM d") + ")";
        }
        SeasonDay.UpdateText(day);


        // WorldToScreenPoint measures y from the bottom, so it is subtracted from pixelHeight to
        // pass a position measured from the top.
        Vector2 point = Camera.main.WorldToScreenPoint(posNativeAds.position);
        csGame.theGame.ShowNativeAds(true, (int)point.x, (int)(Camera.main.pixelHeight - point.y));
    }

    public override bool OnClick(int idButton, object param)
	{
        // Every button is ignored while a popup is open.
        if (csGame.popup)
            return false;

        // Guests are stopped from multiplayer, achievements and the forum here, with a
        // limited-function dialog.
        if(csGame.typeLogIn==csGame.LOGIN_TYPE.Anonymous)
        {
            if(idButton==(int)ButtonIDs.GooglePlusMultiplay || idButton==(int)ButtonIDs.Achieve || idButton==(int)ButtonIDs.Forum)
            {
                csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_LIMITED_FUNCTION);
                return false;
            }
        }

		switch ((ButtonIDs)idButton) 
		{
			case ButtonIDs.Start:
                // Premium players search at once. Others with fewer than three stars get a choice
                // dialog when a reward video is available. Otherwise a turn is spent on
                // FIND_MATCH, but only if no main job is queued, and the click returns true even
                // when nothing happens.
                if(csGame.bPremiumVersion)
                {
                    csGame.theGame.StartFindMatch();
                }
                else if(csGame.nStar<3 && csGame.theGame.IsRewardVideoAvailable())
                {
                    csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_CHOOSE_PLAY);
                }
                else if(csGame.MainJob.Count==0)
                {
                    csGame.theGame.UseTurn(csGame.JOB.FIND_MATCH, 1);
                }
				break;
			case ButtonIDs.OfflineMultiplay:
				csGame.theGame.LocalMatch ();
				break;

            case ButtonIDs.GooglePlusMultiplay:
                if (csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous)
                {
                    csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.GUEST_DONTDOTHAT));
                }
                else
                {
                    // Non-premium players need stars plus purchases of at least one; the dialog
                    // offers a choice when a reward video is available.
                    if (!csGame.bPremiumVersion && csGame.nStar + csGame.my.Purchased < 1)
                    {
						csGame.theGame.CreateDialog(csGame.theGame.IsRewardVideoAvailable() ? csGame.DLG_TYPE.DLG_CHOOSE_PLAY : csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.GP_MATCH_NOTENOUGHSTAR));
                    }
                    else
                    {
                        csGame.theGame.OnStartInvite();
                    }
                    break;
                }
                break;
			
			case ButtonIDs.Buy:
				ShowAnimation("_UI", "InApps", true);
				break;

			case ButtonIDs.Buy_Cancel:
				ShowAnimation("_UI", "InApps", false);
				break;

			case ButtonIDs.Achieve:	
            	Social.ShowAchievementsUI();
                break;

			case ButtonIDs.Option:
				csGame.CallLevel((int)csGame.STEP.OPTION);
				break;

            case ButtonIDs.Ranking:
                csGame.CallLevel((int)csGame.STEP.RANKING);
                break;

			case ButtonIDs.Share:
                csGame.theGame.Share();
				break;

            case ButtonIDs.TapJoy:
                csGame.theGame.TapJoyLink(false);
                break;
            case ButtonIDs.MeTapsCoin:
                csGame.theGame.MeTapsCoinLink();
                break;
            
            case ButtonIDs.GooglePlusSignIn:
                csGame.theGame.OnSelectLogin(csGame.LOGIN_TYPE.GooglePlay);
                break;

            case ButtonIDs.GuestSignIn:
                csGame.theGame.OnSelectLogin(csGame.LOGIN_TYPE.Anonymous);
                break;


			case ButtonIDs.Forum:
        	{
                const string URL_FORUM = "http://elroro.com/MobileBBS/Login.asp?param=";
                // Fields are joined with the character of code 8, the whole string is Base64
                // URL-safe encoded and appended to the forum address, and the browser opens at 90%
                // of the screen size.
                const char sep = (char)8;

                string strParam = "8" + sep + "0" + sep + csGame.my.RID.ToString() + sep
								+ csGame.myOrgName + sep + csLocale.getLanguage();

        		csGameHelper.OpenBrowser(URL_FORUM + csTextFile.StringToBase64URLSafe(strParam), new Rect(0, 0, Screen.width * 0.9f, Screen.height * 0.9f));  
			}
				break;

            case ButtonIDs.OpenMarket:      //CrossHouseAds(CrossPromotion)
                csGameHelper.OpenMarket(csGame.strHouseURL);
                break;

            case ButtonIDs.Champ1:
            case ButtonIDs.Champ2:
            case ButtonIDs.Champ3:
                csGame.CallLevel((int)csGame.STEP.RANKING);
                break;

            case ButtonIDs.ChangeServer:
                {
                    // Switching is allowed only with no queued main job and a live connection;
                    // otherwise the click reports failure.
                    if (csGame.MainJob.Count == 0 && csGame.net!=null && csGame.net.isConnected())
                    {
                        csGame.nServerID++;
                        ServerName.UpdateText(csGame.servers[csGame.nServerID % (csGame.servers.Count)].name);
                        csGame.theGame.Reconnect();
                    }
                    else
                        return false;
                }
                break;

			default:
				// Ids 8800 to 8899 are handled by their offset: offset 5 opens the premium dialog,
				// and any other offset goes to MakeMoney, so 8803 passes 3. Ids outside every case
				// do nothing and return true.
				if(idButton>=8800 && idButton<8900)
				{
					int i=idButton-8800;
					if(i==5)
					{
						csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_PREMIUM_INFO);
					}
					else
					{
						csGame.theGame.MakeMoney(i);
					}				
				}
				break;
			
        }

		return true;
	}

	public override void OnClick(csButton button)
	{
        // The button itself is passed as param, and the handler's result is discarded.
        OnClick(button.buttonID, button);
	}

    public static bool IsEarthEnlarged()
    {
        // Any x scale other than 0.75 counts as enlarged; a missing Earth counts as not enlarged.
        return goEarth != null && goEarth.transform.localScale.x != 0.75f;
    }

    /// <summary>
    /// A city index of 0 or more freezes the body and turns the globe to that city's angle,
    /// labelling the city only when bDisplayCity is set. A negative index frees rotation about y
    /// and sets the globe idle.
    /// </summary>
    public static void LockEarth(int nCity, bool bDisplayCity=false)
    {
        if (goEarth == null)
        {
            return;
        }

        if (nCity >= 0)
        {
            goEarth.transform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            goEarth.GetComponent<csEarth>().SetDestination(csCity.getCityAngle(nCity), bDisplayCity ? nCity : -1);
        }
        else
        {
            goEarth.transform.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            goEarth.GetComponent<csEarth>().SetIdle();
        }
    }

    /// <summary>
    /// Freezes the globe, aims it at city 0 without a label and then sets it idle.
    /// </summary>
    public static void StandBy()
    {
        if (goEarth == null)
            return;

        goEarth.transform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        goEarth.GetComponent<csEarth>().SetDestination(csCity.getCityAngle(0), -1, true);
        goEarth.GetComponent<csEarth>().SetIdle();
    }
}
