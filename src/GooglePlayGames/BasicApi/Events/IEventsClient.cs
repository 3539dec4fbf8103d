using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events {
    /// <summary>
    /// Client for events defined in the app's publishing configuration. Fetch calls return their
    /// results through the callbacks together with a ResponseStatus. Increments take a uint, so
    /// they can never be negative.
    /// </summary>
    public interface IEventsClient {
        /// Returns a list of all events defined in the app's publishing configuration.
        /// @param source datasource to get result from
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// Returns a single event defined in the app's publishing configuration.
        /// @param source datasource to get result from
        /// @param eventId The ID of the event to be acquired.
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// Increments the specified event by the specified number of steps.
        /// @param eventId The ID of the event to increment.
        /// @param stepsToIncrement The number of steps to increment the event by.
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
