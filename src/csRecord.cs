/*
 * Draws one row of a game-record list. UpdateRecord writes the text labels at once and marks the
 * row dirty, and the next Update sets the flag and the focus material. The static Focused field
 * marks one selected record across all rows. Pressing a row focuses it, while clicks and
 * double-clicks go to delegates that the owning list can attach.
 */
using UnityEngine;

public class csRecord : csSimpleButton
{
	public Transform tBase;
	public Material matFocus;
	public Material matUnFocus;
	
	public Transform tDate;
	public Transform tSide;
	public Transform tResult;
	public Transform tVSResult;
	public Transform tName;
	public Transform tLoc;
	private string strLocation;
	
	// Content
	public int RID;
	public int idRecord;
	[HideInInspector]
	public string strName;

	private bool bDirty;

	public delegate void NotifyHandler( csRecord item );
	public NotifyHandler OnClickNotify;
	public NotifyHandler OnDblClickNotify;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		
		if( bDirty )
		{
			if( tLoc != null && !csRanker.SetNationFlag( tLoc, strLocation ) )
			{
				Object.Destroy( tLoc.gameObject );
				tLoc = null;
			}
			// The row is drawn with the focus material only while it is the one stored in the
			// static Focused field.
			tBase.renderer.material = ( Focused == this ) ? matFocus : matUnFocus;

			bDirty = false;
		}
	}
	
	public void UpdateRecord( int idRecord, long UTCSecond, int nSide, int RID, int nResult, int nMove, string strVSRecord, string strName, string strLocation )
	{
		this.bDirty = true;
		this.RID = RID;
		this.idRecord = idRecord;
		this.strLocation = strLocation;

		System.DateTime epoch = new System.DateTime( 1970, 1, 1 );
		// UTCSecond counts seconds from the epoch built above; ToLocalTime treats that
		// unspecified-kind value as UTC.
		System.DateTime local = epoch.AddSeconds( UTCSecond ).ToLocalTime( );
		setText( tDate, string.Format( "{0:D}-{1:D}-{2:D} {3:00}:{4:00}", local.Year, local.Month, local.Day, local.Hour, local.Minute ) );
		// The side text is one '/'-separated string, and nSide picks its entry, starting from 0.
		setText( tSide, csText.get( csText.Type.RL_SIDE ).Split( '/' )[ nSide ] );
		string[] s = csText.get( csText.Type.RL_RESULT ).Split( '/' );
		// In the result text, entry nResult + 1 is the outcome and entry 3 follows the move count;
		// nResult 0 uses entry 1.
		setText(
			tResult,
			string.Format( "{0:S}({1:D} {2:S})", s[ nResult + 1], nMove, s[ 3 ] )
		);
		
		setText( tVSResult, strVSRecord );
		// Unlike csRanker, any non-null location replaces an empty or "Guest" name, even an empty
		// one.
		if( strName == null || strName.Length == 0 || strName.CompareTo( "Guest" ) == 0 )
		{
			if( strLocation != null )
				strName = "From " + csLocale.Convert2ISOToLong( strLocation );
		}
		setText( tName, strName );
		this.strName = strName;
	}
		
	static public csRecord Focused = null;
	
	public void OnUnFocus()
	{
		bDirty = true;
	}
		
	public void OnFocus()
	{
		csRecord old = Focused;
		Focused = this;
		if( old )
			old.OnUnFocus();
		
		bDirty = true;
	}
	
	protected override void OnDown()
	{
		base.OnDown();
		
		OnFocus();
	}

	protected override void OnClick()
	{
		if( OnClickNotify != null )
			OnClickNotify( this );
	}
	
	protected override void OnDblClick()
	{
		if( OnDblClickNotify != null )
			OnDblClickNotify( this );
	}
}
