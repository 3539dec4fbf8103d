// Stand-in for the Play Games plugin's event (one event of the app's publishing configuration);
// the game reads none of its members.
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}
