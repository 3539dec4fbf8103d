/*
 * Splash scene that loads user data and moves on after three seconds, a key press or an accepted
 * invitation; it goes straight to the main menu when a game or invitation is already pending.
 */
using UnityEngine;

public class csIntro : csMobileHelper 
{

	float tmWait = 3;
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		csGame.getUserData();
        csGameHelper.MakeJavaCall("initializeBlockableAds");
		if(csGame.nGameRID!=0 || csGame.mAcceptedInvitation!=null)
		{
			Application.LoadLevel("MainMenu");
		}

	}


	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();

		tmWait -= Time.deltaTime;
		if(tmWait<0 || csGame.mAcceptedInvitation!=null || csGame.IsKeyDowned())
		{
			LoadNext();
		}
	}

	void LoadNext()
	{
		// Players without a stored UUID go to the terms scene first, with a callback registered
		// for its result.
		if(csGame.my.UUID!=string.Empty)
		{
			Application.LoadLevel("MainMenu");
		}
		else
		{
            csSimpleTextView2.setCallBack(csGame.OnEventResult);
			Application.LoadLevel("TOU2015");
		}
	}
}
