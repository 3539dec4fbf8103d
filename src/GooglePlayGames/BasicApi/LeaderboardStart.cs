namespace GooglePlayGames.BasicApi
{
    /// <summary>Leaderboard start type.</summary>
    /// <remarks>Corresponds to LeaderboardVariant.START in the Google Play Games iOS/native API.
    /// </remarks>
    public enum LeaderboardStart
    {
       /// <summary>
       /// Values start at 1 to match the native API constants, so do not renumber them.
       /// </summary>
       TopScores = 1,
       PlayerCentered = 2
    }
}
