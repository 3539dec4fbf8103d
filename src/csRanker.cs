/*
 * Draws one row of a ranking list. UpdateRank only stores the rank, LSR and player and marks the
 * row dirty; the next Update writes the labels. The static Focused field is shared by all rows, so
 * only the last row pressed uses the focus material. SetNationFlag is also used by csRecord.
 */
using UnityEngine;

public class csRanker : csSimpleButton
{
	public Transform tRank;
	public Transform tRP;
	public Transform tVictory;
	public Transform tRecord;
	public Transform tName;
	public Transform tLoc;
	public Transform tLSR;

	public csSimplePopup popup;
	
	private bool bDirty = false;
	[HideInInspector]
	public player one;

	private int nRank;
	private int nLSR;

	static private csRanker Focused = null;
	
	public Transform tBase;
	public Material matFocus;
	public Material matUnFocus;

	public int RID;
	
	//==================================
	public override void Update()
	{
		base.Update();

		if( bDirty )
		{
			bDirty = false;
			UpdateLine();
		}
	}
	
	private void UpdateLine()
	{
		if( one == null )
			return;
			
		RID = one.RID;

		// A rank or LSR of zero or less is shown as dashes.
		setText( tRank, nRank <= 0 ? "----" : nRank.ToString() );
		setText( tLSR, "(" + ( nLSR <= 0 ? "---" : nLSR.ToString() ) + ")" );
		setText( tRP, one.RP.ToString() );
		setText( tVictory, one.Victory.ToString() );
		setText( tRecord, csDlgRanking.getRecordString( one ) );
		
		// An empty name or "Guest" is replaced by the player's country when a location code
		// exists; otherwise the name label is not set.
		if( one.Name == null || one.Name.Length == 0 || one.Name.CompareTo( "Guest" ) == 0 )
		{
			if( one.LOC != null && one.LOC.Length > 0 )
				setText( tName, "From " + csLocale.Convert2ISOToLong( one.LOC ) );
		}
		else
			setText( tName, one.Name );

		// When no flag texture is found, the flag object is destroyed and tLoc cleared, so later
		// updates skip it.
		if( tLoc != null && !SetNationFlag( tLoc, one.LOC ) )
		{
			Object.Destroy( tLoc.gameObject );
			tLoc = null;
		}

		if( tBase )
		{
			tBase.renderer.material = (Focused == this ) ? matFocus : matUnFocus;
		}
	}
	
	public void OnUnFocus()
	{
		bDirty = true;
	}
		
	public void OnFocus()
	{
		csRanker old = Focused;
		// Focused changes before the old row is told, so its redraw picks the unfocused material.
		// Both rows redraw on their next Update.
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
	}
	
	protected override void OnDblClick()
	{
	}
	
	#region Message

	public override void OnClick( csButton button )
	{
		OnDblClick();
	}
	#endregion
	
	
	// strLoc -> 2char Loc
	public static bool SetNationFlag( Transform t, string strLoc )
	{
		if( strLoc != null && strLoc.Length == 2 )
		{
			Object obj = null;
			try
			{
				// For example, "KR" loads "imgNations/kr". Load exceptions are swallowed and
				// reported as false, like a missing resource.
				obj = Resources.Load( "imgNations/" + strLoc.ToLower() );
			}
			catch{}
			if( obj != null )
			{
				t.renderer.material.mainTexture = (Texture)(obj);
				return true;
			}
		}
		return false;
	}
	
	
	public void UpdateRank( int nRank, int nLSR, player one )
	{
		this.nRank = nRank;
		this.nLSR = nLSR;
		this.one = one;
		bDirty = true;
	}
}
