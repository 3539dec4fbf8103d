namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Represents the result of a call to a Google API.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the status of the API call.
        /// </summary>
        Status getStatus();
    }
}
