/*
 * Converts collections of task executors to and from JSON arrays. Writing tags each element with
 * its runtime class name under "$executorType". Reading loads the whole array, drops elements
 * without a tag, strips the tag and dispatches on it to one of four known executor classes, then
 * packs the result into a List. Executor classes outside that switch can be written but throw when
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters
{
    public class TaskExecutorsJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Accepts any enumerable of executors; any other value, including null, is rejected
            // with ArgumentException.
            var taskExecutorsEnumerable = value as IEnumerable<ITaskExecutor>;
            if (taskExecutorsEnumerable == null)
            {
                throw new ArgumentException("The type of the value to serialize must implement IEnumerable", nameof(value));
            }

            var taskExecutorsJsonArray = CreateTaskExecutorsJsonArray(taskExecutorsEnumerable);
            taskExecutorsJsonArray.WriteTo(writer);
        }

        public JArray CreateTaskExecutorsJsonArray(IEnumerable<ITaskExecutor> taskExecutors)
        {
            var taskExecutorsJsonArray = new JArray();
            foreach (var taskExecutorJsonObject in taskExecutors.Select(CreateTaskExecutorJsonObject))
            {
                taskExecutorsJsonArray.Add(taskExecutorJsonObject);
            }
            return taskExecutorsJsonArray;
        }

        public JObject CreateTaskExecutorJsonObject(ITaskExecutor taskExecutor)
        {
            var taskExecutorType = taskExecutor.GetType();
            // JObject.FromObject uses a default serializer, so the calling serializer's settings
            // and converters are not applied.
            var taskExecutorJsonObject = JObject.FromObject(taskExecutor);
            // Stores only the short class name, such as "InstanceMethodExecutor", which the read
            // side must match exactly. Add throws if the executor already serialized a property
            // with this name.
            taskExecutorJsonObject.Add("$executorType", taskExecutorType.Name);
            return taskExecutorJsonObject;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reading must start on the array token, and Load then consumes the whole array.
            if (reader.TokenType != JsonToken.StartArray)
                throw new InvalidOperationException($"JsonReader state must be '{nameof(JsonToken.StartArray)}'; found {reader.TokenType}");
            var jsonArray = JArray.Load(reader);
            var taskExecutors = CreateTaskExecutorsFromJsonArray(jsonArray);
            return PackTaskExecutorsInCorrectType(objectType, taskExecutors);
        }

        private object PackTaskExecutorsInCorrectType(Type objectType, IEnumerable<ITaskExecutor> taskExecutors)
        {
            if (objectType != null)
            {
                if (objectType == typeof(List<ITaskExecutor>) ||
                    objectType == typeof(IList<ITaskExecutor>) ||
                    objectType == typeof(ICollection<ITaskExecutor>) ||
                    objectType == typeof(IEnumerable<ITaskExecutor>))
                {
                    // Only these four declared types are supported, and each gets a new List.
                    // Arrays and other collection types fall through to the exception below.
                    return new List<ITaskExecutor>(taskExecutors);
                }
            }

            throw new NotSupportedException($"Target type {objectType} is not supported. It must be {nameof(IEnumerable)}");
        }

        public IEnumerable<ITaskExecutor> CreateTaskExecutorsFromJsonArray(JArray jsonArray)
        {
            foreach (var jsonChild in jsonArray)
            {
                // Elements without a non-empty tag are dropped silently instead of raising an
                // error.
                var taskExecutorType = jsonChild["$executorType"]?.Value<string>();
                if (!string.IsNullOrEmpty(taskExecutorType))
                {
                    yield return CreateTaskExecutorFromJsonObject(jsonChild.ToObject<JObject>());
                }
            }
        }

        public ITaskExecutor CreateTaskExecutorFromJsonObject(JObject jsonObject)
        {
            var taskExecutorType = jsonObject["$executorType"].Value<string>();
            // Removes the tag so the remaining properties map onto the concrete class; this
            // changes the object passed in.
            jsonObject.Remove("$executorType");
            var jsonObjectString = jsonObject.ToString();

            switch (taskExecutorType)
            {
                case "ChainedTaskExecutor":
                    // Deserializes through a string using the global JsonConvert defaults rather
                    // than the calling serializer.
                    return JsonConvert.DeserializeObject<ChainedTaskExecutor>(jsonObjectString);
                case "InstanceMethodExecutor":
                    return JsonConvert.DeserializeObject<InstanceMethodExecutor>(jsonObjectString);
                case "StaticOrInstanceMethodExecutor":
                    return JsonConvert.DeserializeObject<StaticOrInstanceMethodExecutor>(jsonObjectString);
                case "TestInstanceInitializer":
                    return JsonConvert.DeserializeObject<TestInstanceInitializer>(jsonObjectString);
                default:
                    throw new Exception($"{nameof(ITaskExecutor)} interface not implemented.");
            }
        }

        public override bool CanConvert(Type objectType)
        {
            // This also claims List, arrays and any other type implementing the interface,
            // although ReadJson only packs the four types listed above.
            return typeof(IEnumerable<ITaskExecutor>).IsAssignableFrom(objectType);
        }
    }
}
