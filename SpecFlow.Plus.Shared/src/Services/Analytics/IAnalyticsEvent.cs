/*
 * An analytics event: a name plus string key-value properties.
 */
using System.Collections.Generic;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public interface IAnalyticsEvent
    {
        string EventName { get; }
        Dictionary<string, string> Properties { get; }
    }
}
