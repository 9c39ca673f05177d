/*
 * Json.NET converter for task executors; it delegates writing and reading to the Serialize and
 * Deserialize<ITaskExecutor> extensions.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters
{
    public class TaskExecutorJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.Serialize(value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.Deserialize<ITaskExecutor>();
        }

        public override bool CanConvert(Type objectType)
        {
            // Accepts types that implement ITaskExecutor; GetInterfaces never lists a type itself,
            // so this returns false for ITaskExecutor.
            return objectType.GetInterfaces().Contains(typeof(ITaskExecutor));
        }
    }
}
