/*
 * A card that can be clicked or dragged. It shows one face from a 13-by-4 texture atlas and shows
 * hint markers: a flip marker, or a particle line toward a destination. Drag, click and drop are
 * forwarded to the handler. The last hint level is remembered for hasHelp.
 */
using UnityEngine;

public class csCard : csSimpleButton {
	const float	width = 1f / 13;
	const float	height = 0.25f;
	int			_nType;
	int 		nLastLevel;
	public Transform card;
	public int returnPosition = -1;
	public int position = -1;
	public GameObject focusFlip;
	public GameObject focusLine;
	Vector3		oldDst = Vector3.zero;

	public int nType{ get{ return _nType; } }
	
	public void SetType(int nCardType) {
		_nType = nCardType;
		// Column is type mod 13 and row is type divided by 13, counted down from the top row at
		// 0.75. Example: type 27 gives column 1 (x = 1/13) and row 2 (y = 0.75 - 0.5 = 0.25).
		card.renderer.materials[0].mainTextureOffset = new Vector2(width * (nCardType % 13), 0.75f - height * (nCardType / 13));
	}

	/// <summary>
	/// Indexed directly by hint level. Level 0 hides the markers, so black is never applied.
	/// </summary>
	static 	Color[]	clrLevel = {Color.black, new Color(0.125f, 0.625f, 1), Color.green, Color.white};
    public void ShowFocus(int nLevel) {
        ShowFocus(nLevel, Vector3.zero);
    }

    /// <summary>
    /// Level 0, or any level while dragging, hides both markers; FIND_FLIP shows the flip marker and
    /// other levels index clrLevel, so they must stay within 1..3.
    /// </summary>
    public void ShowFocus(int nLevel, Vector3 dst) {
		if (nLevel > 0 && !isDragging) {
            if (nLevel == (int)CARD_HELP.FIND_FLIP) {
                focusFlip.transform.position = Vector3.up * .5f + transform.position;
                focusFlip.SetActive(true);
                focusLine.SetActive(false);
            } else {
                focusFlip.SetActive(false);
                ParticleSystem  ps = focusLine.GetComponent<ParticleSystem>();

                ps.startColor = clrLevel[nLevel];

                // The line is rebuilt only when a destination is given and it moved at least 0.5
                // units since the last call. oldDst is updated on every call, including hides.
                if (dst != Vector3.zero && Vector3.Distance(dst, oldDst) >= .5f)
                    setLine(ps, dst);
            }
		}
		else {
			focusFlip.SetActive(false);
			focusLine.SetActive(false);
		}

		oldDst = dst;
		nLastLevel = nLevel;
	}

	void setLine(ParticleSystem ps, Vector3 d) {
        Vector3 	s = transform.position;

		// Both ends are raised to y = 5, so the line runs level above the table. Particle lifetime
		// equals the horizontal distance to the target.
		s.y = d.y = 5f;
		focusLine.transform.position = s;
		ps.Clear();
		ps.startLifetime = (d - focusLine.transform.position).magnitude;
		focusLine.transform.LookAt(d);
		focusLine.SetActive(true);
	}
	
	public int	hasHelp() {
		return nLastLevel;
	}
	
	public bool IsFaceUp() {
		// The card counts as face up when its up axis points downward. This matches Flip(true),
		// which turns it 180 degrees about z.
		return Vector3.Dot(transform.up, Vector3.up) < 0;
	}
	
	public void	Flip(bool bShow) {
		Vector3	ang = transform.localEulerAngles;
		
		ang.z = bShow? 180 : 0;
		transform.localEulerAngles = ang;
	}
	
	protected override void OnDragStart(Vector2 posScreen) {
		// Dragging starts only when the handler allows it. The grab pivot is raised by 3 units,
		// the current slot is saved in returnPosition, and the hint markers are hidden.
		if (handler && handler.isDraggable(id, this)) {
			base.OnDragStart(posScreen);
            pivot += Vector3.up * .05f * 60;
			returnPosition = position;
			ShowFocus (0);
		}
	}

	protected override void OnClick() {
		ShowFocus(0);
		// Clicks are forwarded only for face-down cards.
		if (!IsFaceUp () && handler)
			handler.OnClick(id, this);
	}
	
	protected override void OnDrop() {
		if (handler) {
			handler.OnDrop(id, this);
		}
	}
}
