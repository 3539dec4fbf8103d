namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where data should be loaded from, cache or cache + network.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// This value may return cached data. ReadNetworkOnly forces a fresh fetch.
        /// </summary>
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
