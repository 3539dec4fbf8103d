// Stand-in for Unity's IUserProfile: a player's name and id on a social platform.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}
}
