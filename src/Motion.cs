using UnityEngine;

// A card's move on the board: from where it lies to a board position, after a delay, at a speed.
public class Motion
{
	public csCard		card;
	public int			srcPosition;
	public int			dstPosition;
	public Vector3		src;
	public Vector3		dst;
	public Quaternion	rSrc;
	public Quaternion	rDst;
	public float		tick = 0;
	public float		delay;
	public float		speed;

	// to a given local point, ending in the given rotation
	public Motion( csCard c, Vector3 dst, int dstPosition, Quaternion rDst, float delay, float speed )
	{
		card = c;
		srcPosition = c.position;
		src = c.transform.localPosition;
		rSrc = c.transform.localRotation;
		this.dst = dst;
		this.dstPosition = dstPosition;
		this.rDst = rDst;
		this.delay = delay;
		this.speed = speed;
	}
	// to a board position, face up or down
	public Motion( csCard c, int dstPosition, float delay, bool bShowFace, float speed = 1f )
		: this(c, csBoard.theBoard.GetCardPosition(dstPosition), dstPosition, Face(c, bShowFace), delay, speed)
	{
	}
	// stacked face down on a board position
	public Motion( csCard c, int dstPosition ) : this(c, dstPosition, 0, false)
	{
	}

	static Quaternion Face( csCard c, bool bShowFace )
	{
		Vector3 ang = c.transform.localEulerAngles;
		ang.z = bShowFace ? 180 : 0;
		return Quaternion.Euler(ang);
	}

	public float GetLeftTime()
	{
		return delay + csBoard.MOTION_TIME / speed - tick;
	}
	// goes back from where the card is now to where it came from
	public void Reverse( float delay )
	{
		int n = srcPosition;
		srcPosition = dstPosition;
		dstPosition = n;
		dst = src;
		src = card.transform.localPosition;
		rDst = rSrc;
		rSrc = card.transform.localRotation;
		tick = 0;
		this.delay = delay;
	}
}
