using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
	/// <summary>
	/// Json converter for Assembly References in the Test Execution Framework
	/// 
	/// The converter is there to read an IAssemblyReference
	/// as an assembly reference of type RemoteAssemblyReference 
	/// </summary>
	public class AssemblyReferenceConverter : JsonConverter
	{
		/// <summary>
		/// Writing is disabled so Json.NET falls back to its default serialization of the concrete
		/// object.
		/// </summary>
		public override bool CanWrite => false;
		public override bool CanRead => true;

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(IAssemblyReference);
		}
		
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new InvalidOperationException("Use default serialization.");
		}

		/// <summary>
		/// Every IAssemblyReference in JSON is materialized as RemoteAssemblyReference, whatever
		/// concrete type produced it.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.Deserialize<RemoteAssemblyReference>();
		}
	}
}
