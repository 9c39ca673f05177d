/*
 * Json.NET converter for test nodes; writing and reading go through the Serialize and
 * Deserialize<TestNode> extensions, and reading passes the current serializer along.
 */
using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    public class TestNodeJsonConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.Serialize(value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.Deserialize<TestNode>(serializer);
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact TestNode type; the subclasses use this converter through
            // their own [JsonConverter] attributes.
            return objectType == typeof(TestNode);
        }
    }
}
