using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Http;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    /// <summary>
    /// Posts an analytics event as TelemetryData JSON. A failed post comes back as a failure and
    /// is never thrown.
    /// </summary>
    public class HttpClientAnalyticsTransmitterSink : IAnalyticsTransmitterSink
    {
        public const string TelemetryEndpoint = "https://telemetry.analytics.example/v2/track";

        private readonly IHttpClientProvider _httpClientProvider;
        private readonly AppInsightsConfiguration _appInsightsConfiguration;

        public HttpClientAnalyticsTransmitterSink(IHttpClientProvider httpClientProvider, AppInsightsConfiguration appInsightsConfiguration)
        {
            _httpClientProvider = httpClientProvider;
            _appInsightsConfiguration = appInsightsConfiguration;
        }

        public async Task<IResult> TransmitEvent(IAnalyticsEvent analyticsEvent, string userId)
        {
            try
            {
                // This changes the caller's event before anything is sent, so the property stays
                // set even when the post fails.
                analyticsEvent.Properties["UserId"] = userId;
                var telemetryData = new TelemetryData
                {
                    ItemTypeName = "EventData",
                    TelemetryDataItem = new TelemetryDataItem { EventName = analyticsEvent.EventName, Properties = analyticsEvent.Properties }
                };
                // Besides the event, the body carries the instrumentation key and the current UTC
                // time. The event name appears both at the top level and inside the data item.
                var content = JsonConvert.SerializeObject(new { iKey = _appInsightsConfiguration.InstrumentationKey, name = analyticsEvent.EventName, time = DateTime.UtcNow, data = telemetryData });
                var result = await _httpClientProvider.PostStringAsync(new Uri(TelemetryEndpoint), content);
                if (result == null || !result.Success)
                {
                    // A missing response is reported as "no response"; otherwise the HTTP status
                    // code is named.
                    return Result.Failure($"Analytics event '{analyticsEvent.EventName}' could not be sent ({result?.StatusCode.ToString() ?? "no response"}).");
                }

                return Result.Success();
            }
            catch (Exception exception)
            {
                // Every exception, including one from a null event, becomes a failure, so callers
                // need no try block.
                return Result.Failure(exception);
            }
        }
    }
}
