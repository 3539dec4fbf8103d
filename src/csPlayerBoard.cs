/*
 * Fills a player profile panel from a player object and the rank fields on csGame. UpdateMyInfo
 * sets the text labels, shows the rank change as a colored arrow, rebuilds the star icons, and
 * starts a coroutine that loads the photo. Each frame, Update refreshes a countdown label on the
 * burst star while one exists.
 */
using UnityEngine;
using System.Collections;

public class csPlayerBoard : csMobileHelper
{

	public csMsText tID;
	public csMsText tName;
	public csMsText tPurchased;
	public csMsText tRecord;
	public csMsText tGrade;

	public csMsText txtVictory;
	public csMsText txtRank;
	public csMsText txtRating;
	public csMsText txtRankDiff;
	public csMsText txtWinRatio;

	public Transform pfStar;
	public Transform pfStarBurst;
	public Transform pfPremium;
	
	public Transform[] Star = new Transform[ 3 ];
	public Transform tPhoto;
	public csMsText txtLeftTime;
	private player mPlayer;
	
	
	public void UpdateMyInfo( player p )
	{
		mPlayer = p;
		tID.UpdateText( "ID."+ p.RID );
		tName.UpdateText( p.Name );
		
		txtVictory.UpdateText( p.Victory.ToString() + csText.get( csText.Type.TIMES ) );

		tPurchased.UpdateText( p.Purchased == 0 ? string.Empty : "+" + p.Purchased );
		tGrade.UpdateText( p.Grade );
		tRecord.UpdateText( string.Format( csText.get( csText.Type.RECORD_FORMAT ), p.Win, p.Lose ) );


		txtRank.UpdateText( csGame.nRank.ToString( ) );
		int nDiff = csGame.nRank - csGame.nLastRank; // 현재 Rank - 최근 Rank
		// Shows no change when there is no previous rank or the player has played no games. A
		// positive difference means the rank number grew: 12 against 9 gives "▼3" in blue.
		if( csGame.nLastRank == 0 || p.Win + p.Draw + p.Lose == 0 ) nDiff = 0;
		if( nDiff > 0 )
		{
			txtRankDiff.SetColor( new Color( 0.2f, 0.5f, 1.0f ) );
			txtRankDiff.UpdateText( "▼"+ nDiff );
		}
		if( nDiff < 0 )
		{
			txtRankDiff.SetColor( Color.red );
			txtRankDiff.UpdateText( "▲" + -nDiff );
		}
		
		txtRating.UpdateText( p.RP.ToString() );
		if( p.Win + p.Lose > 0 )
			txtWinRatio.UpdateText( p.Win * 100 / ( p.Win + p.Lose ) + "%" );
		
		for( int ix = 0; ix < Star.Length; ix++ )
			if( Star[ ix ] ) GameObject.Destroy( Star[ ix ].gameObject );
		// Previous icons are destroyed first, so repeated calls don't stack. Premium players get
		// three premium icons; others get nStar stars spaced 0.97 apart from x = -2.8.
		for( int ix = 0; ix < ( csGame.bPremiumVersion ? 3 : csGame.nStar ); ix++ )
		{
			if( csGame.bPremiumVersion )
				Star[ ix ] = (Transform)Object.Instantiate( pfPremium, Vector3.zero, Quaternion.identity );
			else
				Star[ ix ] = (Transform)Object.Instantiate( pfStar, Vector3.zero, Quaternion.identity );
			Star[ ix ].transform.parent = this.transform;
			Star[ ix ].transform.localPosition = new Vector3( -2.8f + ix * 0.97f, 0.55f, -0.2f );
			Star[ ix ].transform.localRotation = Quaternion.identity;
		}
		// The next empty slot holds a burst star, and its csMsText becomes the countdown label.
		if( !csGame.bPremiumVersion && csGame.nStar < 3 )
		{
			int ix = csGame.nStar;
			Star[ ix ] = (Transform)Object.Instantiate( pfStarBurst, Vector3.zero, Quaternion.identity );
			Star[ ix ].transform.parent = this.transform;
			Star[ ix ].transform.localPosition = new Vector3( -2.8f + ix * 0.97f, 0.55f, -0.2f );
			Star[ ix ].transform.localRotation = Quaternion.identity;
			txtLeftTime = Star[ ix ].GetComponent< csMsText >();
		}

		
		StartCoroutine( LoadPictureEnumerator( mPlayer ) );
	}

	public override void Update()
	{
		base.Update();
		
		if( txtLeftTime )
			txtLeftTime.UpdateText( string.Format( "{0:00}:{1:00}", (int)csGame.fLeftTimeNextTurn / 60, (int)csGame.fLeftTimeNextTurn % 60 ) );
	}

	IEnumerator LoadPictureEnumerator( player p )
	{
		// Downloads only when no texture is cached. A successful download is stored on the player,
		// so later calls reuse it.
		if( mPlayer.image == null && mPlayer.imgURL != null )
		{
			WWW www = new WWW( p.imgURL );
			yield return www;
			
			if( www.error == null ) p.image = www.texture;
		}

		if( p.image != null )
			tPhoto.renderer.material.mainTexture = p.image;
	}
}
