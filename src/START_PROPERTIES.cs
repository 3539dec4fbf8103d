/// <summary>
/// Indexes of csGame.bProperty bought in the shop (the shop item of the same number).
/// </summary>
public enum START_PROPERTIES
{
	RemoveAds = 4,
};
