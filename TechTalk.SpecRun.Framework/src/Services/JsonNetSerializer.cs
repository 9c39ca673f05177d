/*
 * Adapts a Json.NET serializer to an option-based interface. A missing reader or writer, and any
 * exception thrown while serializing or deserializing, is logged and reported as None or false
 * instead of being thrown. The JSON reader created here is disposed after each call.
 */
using System;
using System.IO;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Services
{
	public class JsonNetSerializer : IJsonSerializer
	{
		private readonly JsonSerializer _jsonSerializer;
		private readonly ILogger _logger;

		public JsonNetSerializer(JsonSerializer jsonSerializer, ILogger logger)
		{
			_jsonSerializer = jsonSerializer;
			_logger = logger;
		}

		public FSharpOption<T> Deserialize<T>(FSharpOption<TextReader> source)
		{
			if (source.IsNone())
			{
				_logger.Debug("source must be Some.");
				return FSharpOption<T>.None;
			}
			
			using (var jsonTextReader = new JsonTextReader(source.Value))
			{
				try
				{
					// A JSON null yields Some holding the default value, so None signals only a
					// missing source or an exception.
					return FSharpOption<T>.Some(_jsonSerializer.Deserialize<T>(jsonTextReader));
				}
				catch (Exception ex)
				{
					_logger.Error($"{ex.GetType()} thrown during deserialization: {ex}");
					return FSharpOption<T>.None;
				}
			}	
		}

		public bool Serialize<T>(T value, FSharpOption<TextWriter> target)
		{
			if (target.IsNone())
			{
				_logger.Debug("target must be Some.");
				return false;
			}

			try
			{
				_jsonSerializer.Serialize(target.Value, value);
				return true;
			}
			catch (Exception ex)
			{
				_logger.Error($"{ex.GetType()} thrown during serialization: {ex}");
				return false;
			}
		}
	}
}
