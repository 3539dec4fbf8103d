namespace GooglePlayGames.BasicApi
{
    /// <summary>Leaderboard time span.</summary>
    /// <remarks>Corresponds to LeaderboardVariant.TIME_SPAN in the Google PlayGames native API.
    /// </remarks>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Starts at 1 to match the native TIME_SPAN constants.
        /// </summary>
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
