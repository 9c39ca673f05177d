/*
 * A named analytics event with string properties. A null properties argument becomes an empty
 * dictionary, so callers can always Add.
 */
using System.Collections.Generic;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public class GenericEvent : IAnalyticsEvent
    {
        public GenericEvent(string eventName, Dictionary<string, string> properties = null)
        {
            EventName = eventName;
            // A dictionary passed in is kept by reference, so later changes by the caller show up
            // in the event.
            Properties = properties ?? new Dictionary<string, string>();
        }

        public string EventName { get; }
        public Dictionary<string, string> Properties { get; }
    }
}
