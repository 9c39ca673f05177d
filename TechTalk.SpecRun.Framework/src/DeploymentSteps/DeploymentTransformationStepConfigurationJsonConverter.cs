/*
 * Converts step configurations to and from JSON through the Serialize and Deserialize extension
 * methods of the common helper, reading every value as the abstract step base type.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Common.Helper;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    public class DeploymentTransformationStepConfigurationJsonConverter : JsonConverter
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
            return reader.Deserialize<DeploymentTransformationStepConfiguration>(null);
        }

        public override bool CanConvert(Type objectType)
        {
            // Tests the base type, not the type itself: a direct subclass such as
            // CopyFileStepConfiguration matches, while the abstract base, whose BaseType is
            // object, does not.
            return typeof (DeploymentTransformationStepConfiguration).IsAssignableFrom(objectType.BaseType);
        }
    }
}
