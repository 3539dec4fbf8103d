using UnityEngine;

// A player as the server reports it: record, rating and profile.
public class player
{
	public int		RID = 0;
	public string	UUID = string.Empty;
	public string	Name = string.Empty;
	public string	LOC = string.Empty;
	public string	imgURL = string.Empty;
	public Texture	image = null;
	public int		RP = 1000;			// rating point
	public int		LC = 0;				// league class: 0 quarter-finals, 1 semifinals, 2 finals
	public int		Victory = 0;		// league finals won
	public int		Win = 0;
	public int		Draw = 0;
	public int		Lose = 0;
	public int		Purchased = 0;		// bought stars left
	public int		UsedStar = 0;

	// grade in gup by rating: 18 gup below 850, one gup less for each 50 RP above
	public string Grade
	{
		get { return Mathf.Clamp(18 - (RP - 800) / 50, 1, 18).ToString(); }
	}
}
