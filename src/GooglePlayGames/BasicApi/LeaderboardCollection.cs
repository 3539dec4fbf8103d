namespace GooglePlayGames.BasicApi
{
    /// <summary>Leaderboard player collection to show.</summary>
    /// <remarks>Corresponds to LeaderboardVariant.COLLECTION in the Google PlayGames native API.
    /// </remarks>
    public enum LeaderboardCollection
    {
        /// <summary>Visible to all players.</summary>
        Public = 1,
        /// <summary>Visible to the social graph.</summary>
        Social = 2
    }
}
