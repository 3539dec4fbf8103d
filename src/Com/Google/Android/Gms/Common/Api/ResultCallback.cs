namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Callback interface of the getter of a pending result. Called when the requested result is ready.
    /// </summary>
    /// <typeparam name="R">the type of result returned to the callback</typeparam>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called when the <see cref="Result"/> is ready.
        /// </summary>
        /// <param name="result">The result of the async api call.</param>
        void onResult(R result);
    }
}
