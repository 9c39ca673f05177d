/*
 * Shapes a telemetry item for JSON. It has baseType and baseData, and baseData holds ver, name and
 * properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SpecFlow.Plus.Shared.Services.Analytics
{
    public class TelemetryData
    {
        [JsonProperty("baseType")]
        public string ItemTypeName { set; get; }

        [JsonProperty("baseData")]
        public TelemetryDataItem TelemetryDataItem { set; get; }
    }

    public class TelemetryDataItem
    {
        [JsonProperty("ver")]
        public string EndPointSchemaVersion => "2";

        [JsonProperty("name")]
        public string EventName { get; set; }

        [JsonProperty("properties")]
        public Dictionary<string, string> Properties { get; set; }
    }
}
