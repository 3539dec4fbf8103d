/*
 * Base class for game rules. It holds the board as a flat int array, and subclasses override the
 * virtual hooks, which here return neutral defaults. A non-null thinking thread means an AI search
 * is running. The default doAI calls the callback at once with Vector3.zero.
 */
using UnityEngine;
using System.Collections;
using System.Threading;

public class csRuleBase : Object
{
	public delegate void OnAIResult( Vector3 result );
	
	protected int[]	board;
	protected csBoard go;

	public int MAXROW;
	public int MAXCOL;
	
	protected int AI_DEPTH = 3;
	public float AI_TIMEFACTOR = 1f;
	
	public Thread thinking = null;

	public int nTurn = 0;	// Info
	public bool bVersion2Rule;
	public int nRuleVersion;

	public bool isThinking()
	{
		return thinking != null;
	}


	public virtual void setAIparam( float k1, float k2, float k3, int nLevel )
	{
	}
	
	public virtual string getPieceName( int nType )
	{
		return string.Empty;
	}
	
	public virtual string getPositionName( int position )
	{
		return string.Empty;
	}

	public virtual void reset()
	{
		nTurn = 0;
		for( int ix = 0; ix < board.Length; ix++ )
			board[ix] = 0;
	}

	public virtual void clone( csRuleBase dest )
	{
		dest.nTurn = nTurn;
		// Copies into dest's existing array, so dest.board must already hold at least as many
		// cells.
		System.Array.Copy( board, dest.board, board.Length );
	}
	
	public virtual float getNormalScore( bool bWhiteCho )
	{
		return 1;
	}
	
	public virtual void update()
	{
	}
	
	public int get( int position )
	{
		return board[ position ];
	}
	public virtual void set( int row, int col, int id )
	{
		// Column-major layout with stride MAXROW: with MAXROW 10, row 3 col 2 is index 23.
		board[ row + ( col * MAXROW ) ] = id;
	}
	public int get( int row, int col )
	{
		return board[ row + ( col * MAXROW ) ];
	}

	public virtual bool isValidMove( int from, int to ) { return false; }
	public virtual ArrayList findMove( int col ) { return null; }
	
	public virtual void doAI( int col, OnAIResult cb )
	{
		cb( Vector3.zero );
	}
}
