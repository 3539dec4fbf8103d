/// <summary>
/// Help levels of csCard.ShowFocus, as csBoard.CanAction rates a card.
/// </summary>
public enum CARD_HELP
{
	FIND_FLIP = 2,		// a hidden card to turn over
};
