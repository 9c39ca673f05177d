/*
 * Reads any JSON value declared as ITypeReference into a RemoteTypeReference, and leaves writing
 * to default serialization.
 */
using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
    /// <summary>
    /// Json deserialisation conversions for ITypeReference to RemoteTypeReference
    /// </summary>
    public class TypeReferenceConverter : JsonConverter
    {
        /// <summary>
        /// With CanWrite false, Json.NET serializes the value normally and does not call WriteJson,
        /// which throws if it is ever reached.
        /// </summary>
        public override bool CanWrite => false;
        public override bool CanRead => true;

        public override bool CanConvert(Type objectType)
        {
            // Only the exact interface type qualifies, not the classes that implement it.
            return objectType == typeof(ITypeReference);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new InvalidOperationException("Use default serialization.");
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.Deserialize<RemoteTypeReference>();
        }
    }
}
