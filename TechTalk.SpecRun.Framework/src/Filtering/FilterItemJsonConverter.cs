/*
 * Sends JSON reading and writing of filter objects through the shared reader and writer
 * extensions, and reads every value back as a FilterItem.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.Filtering
{
	public class FilterItemJsonConverter : JsonConverter
	{
		public override bool CanWrite => true;
		public override bool CanRead => true;

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			// Serialize is the JsonWriter extension in JsonConverterExtensions.
			writer.Serialize(value);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.Deserialize<FilterItem>();
		}

		public override bool CanConvert(Type objectType)
		{
			// Tests the base type rather than the type itself, so AndFilter qualifies because its
			// base is FilterItem.
			return typeof(FilterItem).IsAssignableFrom(objectType.BaseType);
		}
	}
}
