// Stand-in for the Play Games plugin's response status of a fetch call.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		InternalError = -2,
	}
}
