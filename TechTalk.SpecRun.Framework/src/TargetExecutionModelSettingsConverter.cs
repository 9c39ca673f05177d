using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Writes TargetExecutionModelSettings as an object holding both its named entries and its
    /// current settings and targets, which a plain dictionary conversion would drop.
    /// </summary>
    public class TargetExecutionModelSettingsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // This also applies to subclasses.
            return typeof(TargetExecutionModelSettings).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var settings = (TargetExecutionModelSettings)value;
            // Entries are copied into a plain Dictionary; serialising the settings object itself
            // would pick this converter again and recurse.
            var jObject = new JObject
            {
                [nameof(settings.Current)] = settings.Current == null ? null : JToken.FromObject(settings.Current, serializer),
                [nameof(settings.Target_OutProc)] = settings.Target_OutProc == null ? null : JToken.FromObject(settings.Target_OutProc, serializer),
                [nameof(settings.Target_Remote)] = settings.Target_Remote == null ? null : JToken.FromObject(settings.Target_Remote, serializer),
                ["Entries"] = JToken.FromObject(new Dictionary<string, ExecutionModelSettings>(settings), serializer)
            };
            jObject.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null reads back as null, not as empty settings.
                return null;
            }

            var jObject = JObject.Load(reader);
            // Missing properties stay null; a missing "Entries" leaves no entries.
            var settings = new TargetExecutionModelSettings
            {
                Current = jObject[nameof(TargetExecutionModelSettings.Current)]?.ToObject<ExecutionModelSettings>(serializer),
                Target_OutProc = jObject[nameof(TargetExecutionModelSettings.Target_OutProc)]?.ToObject<TargetConfiguration>(serializer),
                Target_Remote = jObject[nameof(TargetExecutionModelSettings.Target_Remote)]?.ToObject<TargetConfiguration>(serializer)
            };
            var entries = jObject["Entries"]?.ToObject<Dictionary<string, ExecutionModelSettings>>(serializer);
            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    settings.Add(entry.Key, entry.Value);
                }
            }

            return settings;
        }
    }
}
