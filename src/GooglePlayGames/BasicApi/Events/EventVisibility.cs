/*
 * Two event visibility states, with explicit values one and two.
 */
namespace GooglePlayGames.BasicApi.Events {
    public enum EventVisibility {
        Hidden=1,
        Revealed=2,
    }
}
