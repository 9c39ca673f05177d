/*
 * Holds the telemetry instrumentation key, with a default value preset.
 */
namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public class AppInsightsConfiguration
    {
        public string InstrumentationKey { get; set; } = "YOUR_INSTRUMENTATION_KEY";
    }
}
