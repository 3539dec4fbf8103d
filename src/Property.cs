/// <summary>
/// Indexes of csGame.bProperty that unlock board features.
/// </summary>
public enum Property
{
	FREE_TOP_VIEW = 3,		// the view is free at the end of a round (csCamera)
};
