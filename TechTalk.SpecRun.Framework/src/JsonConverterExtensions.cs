/*
 * Converts framework objects to and from Json.NET tokens: task executors, test nodes, deployment
 * transformation step configurations and filter items. Each object carries a "$...Type" property
 * holding its runtime class name, and the reading side uses that name to rebuild the concrete
 * type. Serialize chooses a path by the value's shape: array, generic list or single object.
 * CreateJObjectFromValue then chooses by interface or base class. Deserialize reverses this: it
 * reads an array or an object, checks which marker is present, and switches over a fixed set of
 * class names, throwing on any other name. Test nodes are written without Parent, then populated
 * through the caller's serializer, after which the child Parent links are restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SpecFlow.Plus.Shared.Extensions;
using TechTalk.SpecRun.Framework.DeploymentSteps;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public static class JsonConverterExtensions
    {
        /// <summary>
        /// The value must not be null, because GetType is called on it. Any generic type is sent to
        /// the list path, which reads the value only as a
        /// List&lt;DeploymentTransformationStepConfiguration&gt;.
        /// </summary>
        public static void Serialize(this JsonWriter writer, object value)
        {
            JToken jToken;
            var type = value.GetType();

            if (type.IsArray)
                jToken = CreateJArrayFromValue(value);
            else if (type.IsGenericType)
                jToken = CreateJArrayFromList(value);
            else
                jToken = CreateJObjectFromValue(type, value);

            // A null token, produced for unrecognised values, writes nothing at all to the writer.
            jToken?.WriteTo(writer);
        }

        static JArray CreateJArrayFromValue(object value)
        {
            // The cast requires an array of a reference element type.
            var values = (object[])value;
            var jArray = new JArray();

            // The first element decides the whole array. An array whose first element is not an
            // ITaskExecutor yields null; an empty one is written as an empty array.
            if (values.Length == 0 || values.First().GetType().GetInterfaces().Contains(typeof(ITaskExecutor)))
            {
                foreach (var val in values)
                    jArray.Add(CreateJObjectFromValue(val.GetType(), val));

                return jArray;
            }

            return null;
        }

        public static JArray CreateJArrayFromList(object value)
        {
            var list = value as List<DeploymentTransformationStepConfiguration>;
            var jArray = new JArray();

            // An empty list gives null, so Serialize writes nothing for it, while an empty array
            // becomes [].
            if (list.IsNullOrEmpty())
                return null;

            foreach (var it in list)
                jArray.Add(CreateJObjectFromValue(it.GetType(), it));

            return jArray;
        }

        /// <summary>
        /// The executor check comes first, so a type matching several categories gets the executor
        /// format. The marker is appended after the default Json.NET properties; readers look it up
        /// by name, so its position does not matter here.
        /// </summary>
        public static JObject CreateJObjectFromValue(Type type, object value)
        {
            if (type.GetInterfaces().Contains(typeof(ITaskExecutor)))
            {
                var actualType = value.GetType();
                var jObj = JObject.FromObject(value);

                jObj.Add("$executorType", actualType.Name);
                return jObj;
            }

            // These checks match by assignability to the base class. A value outside all four
            // categories gives null.
            if (type.IsTestNodeType())
                return CreateJObjectFromTestNode(type, value);

            if (type.IsDeploymentTransformationStepConfigurationType())
                return CreateJObjectFromDeploymentTransformationStepConfiguration(type, value);

            if (type.IsFilterItemType())
                return CreateJObjectFromFilterItem(type, value);

            return null;
        }


        /// <summary>
        /// Parent is skipped so the walk does not go back up the tree. DeserializeToTestNode
        /// restores that link after reading.
        /// </summary>
        public static JObject CreateJObjectFromTestNode(Type type, object value)
        {
            var jObject = new JObject
            {
                {"$testNodeType", type.Name}
            };

            foreach (var prop in value.GetType().GetProperties().Where(p => p.Name != "Parent"))
            {
                var jValue = prop.GetJsonValue(value);
                jObject.Add(prop.Name, jValue);
            }

            return jObject;
        }

        /// <summary>
        /// Every public property is written through JToken.FromObject. Nested values get no type
        /// marker from this method.
        /// </summary>
        public static JObject CreateJObjectFromDeploymentTransformationStepConfiguration(Type type, object value)
        {
            var jObject = new JObject
            {
                {"$deploymentTransformationStepConfigurationType", type.Name }
            };

            foreach (var prop in value.GetType().GetProperties())
            {
                var jVal = prop.GetValue(value);
                jObject.Add(prop.Name, jVal == null ? null : JToken.FromObject(jVal));
            }

            return jObject;
        }

        /// <summary>
        /// Built the same way as deployment steps: all public properties are written, with the
        /// marker naming the filter class.
        /// </summary>
        public static JObject CreateJObjectFromFilterItem(Type type, object value)
        {
            var jObject = new JObject
            {
                { "$filterItemType", type.Name }
            };

            foreach (var prop in value.GetType().GetProperties())
            {
                var jVal = prop.GetValue(value);
                jObject.Add(prop.Name, jVal == null ? null : JToken.FromObject(jVal));
            }

            return jObject;
        }

        /// <summary>
        /// Strings are excluded from the collection branch because they are IEnumerable. Other
        /// collections, apart from the two executor lists, are written by plain JArray.FromObject.
        /// </summary>
        public static JToken GetJsonValue(this PropertyInfo prop, object instance)
        {
            var value = prop.GetValue(instance);

            if (value == null) return null;

            if (value is IEnumerable enumerable && !(value is string))
            {
                // Each executor in these lists gets its class name inserted before its first
                // property, so the marker leads the object.
                if (prop.Name == "AssemblyInitializeExecutors" || prop.Name == "AssemblyCleanupExecutors")
                {
                    var jArray = new JArray();
                    foreach (var val in enumerable)
                    {
                        var jVal = JToken.FromObject(val);
                        var jProperty = new JProperty("$executorType", val.GetType().Name);

                        jVal.First.AddBeforeSelf(jProperty);
                        jArray.Add(jVal);
                    }

                    return jArray;
                }

                return JArray.FromObject(value);
            }

            var jsonValue = JToken.FromObject(value);

            // For these three property names, the marker is added only when the serialized value
            // lacks a non-empty one. For example, an Executor holding a ChainedTaskExecutor gains
            // "$executorType":"ChainedTaskExecutor" as its first property.
            if ((prop.Name == "Initializer" && EnumerableExtensions.IsNullOrEmpty(jsonValue["$executorType"]))
                || (prop.Name == "Cleanup" && EnumerableExtensions.IsNullOrEmpty(jsonValue["$executorType"]))
                || (prop.Name == "Executor" && EnumerableExtensions.IsNullOrEmpty(jsonValue["$executorType"])))
            {
                var jProperty = new JProperty("$executorType", value.GetType().Name);
                jsonValue.First.AddBeforeSelf(jProperty);
            }

            return jsonValue;
        }

        public static bool IsDeploymentTransformationStepConfigurationType(this Type type)
        {
            return typeof(DeploymentTransformationStepConfiguration).IsAssignableFrom(type);
        }

        public static bool IsFilterItemType(this Type type)
        {
            return typeof(FilterItem).IsAssignableFrom(type);
        }

        public static bool IsTestNodeType(this Type type)
        {
            return typeof(TestNode).IsAssignableFrom(type);
        }

        /// <summary>
        /// The return type is object rather than T because the result can be an executor array, a
        /// step list, or a single polymorphic object. The serializer is used only for test nodes.
        /// </summary>
        public static object Deserialize<T>(this JsonReader reader, JsonSerializer serializer = null) where T : class
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.StartArray)
            {
                var executors = new List<ITaskExecutor>();
                var deploymentSteps = new List<DeploymentTransformationStepConfiguration>();

                var jArray = JArray.Load(reader);

                // Elements must be JSON objects for this cast. An element carrying both markers is
                // added to both lists.
                foreach (JObject jObject in jArray.Children())
                {
                    var executorType = jObject["$executorType"]?.Value<string>();
                    if (!string.IsNullOrEmpty(executorType))
                    {
                        var executor = DeserializeToExecutor(jObject.ToObject<JObject>());
                        executors.Add(executor);
                    }

                    var deploymentTransformationStepConfigurationType = jObject["$deploymentTransformationStepConfigurationType"]?.Value<string>();

                    if (!string.IsNullOrEmpty(deploymentTransformationStepConfigurationType))
                    {
                        var deploymentTransformationStepConfiguration = DeserializeToDeploymentConfiguration(jObject.ToObject<JObject>());
                        deploymentSteps.Add(deploymentTransformationStepConfiguration);
                    }
                }

                // An empty array passes this first test, so it returns an empty ITaskExecutor[]
                // and never an empty step list.
                if (jArray.Children().All(c => !string.IsNullOrEmpty(c["$executorType"]?.Value<string>())))
                    return executors.ToArray();

                if (jArray.Children().All(c => !string.IsNullOrEmpty(c["$deploymentTransformationStepConfigurationType"]?.Value<string>())))
                    return deploymentSteps;
            }

            // Markers are checked in this order. An object with no marker is deserialized as T
            // through JsonConvert's default settings rather than the passed serializer.
            var jsonObject = JObject.Load(reader);

            if (jsonObject.IsExecutorObject())
                return DeserializeToExecutor(jsonObject);

            if (jsonObject.IsTestNodeObject())
                return DeserializeToTestNode(reader, serializer, jsonObject);

            if (jsonObject.IsDeploymentTransformationStepConfigurationObject())
                return DeserializeToDeploymentConfiguration(jsonObject);

            if (jsonObject.IsFilterItemObject())
                return DeserializeToFilterItem(jsonObject);

            return JsonConvert.DeserializeObject<T>(jsonObject.ToString());
        }

        /// <summary>
        /// A missing property yields a null token, which counts as empty, so the object is not
        /// treated as a filter item.
        /// </summary>
        public static bool IsFilterItemObject(this JObject jsonObject)
        {
            return !jsonObject["$filterItemType"].IsNullOrEmpty();
        }

        public static bool IsDeploymentTransformationStepConfigurationObject(this JObject jsonObject)
        {
            return !jsonObject["$deploymentTransformationStepConfigurationType"].IsNullOrEmpty();
        }

        public static bool IsTestNodeObject(this JObject jsonObject)
        {
            return !jsonObject["$testNodeType"].IsNullOrEmpty();
        }

        public static bool IsExecutorObject(this JObject jsonObject)
        {
            return !jsonObject["$executorType"].IsNullOrEmpty();
        }

        /// <summary>
        /// The serializer is required here, although Deserialize defaults it to null. Id, Type and
        /// Title must be present in the object.
        /// </summary>
        static TestNode DeserializeToTestNode(JsonReader reader, JsonSerializer serializer, JObject jsonObject)
        {
            var testNodeType = jsonObject["$testNodeType"].Value<string>();

            // The marker is removed before Populate, so the serializer sees only the node's own
            // properties.
            jsonObject.Remove("$testNodeType");

            var id = jsonObject["Id"].Value<int>();
            var testNodeTypeEnum = (TestNodeType)jsonObject["Type"].Value<int>();
            var title = jsonObject["Title"].Value<string>();

            TestNode testNode;

            switch (testNodeType)
            {
                case nameof(TestAssemblyCollection):
                    {
                        testNode = new TestAssemblyCollection(id, null);
                        break;
                    }
                case nameof(TestSuite):
                    {
                        // Only TestSuite receives the title through its constructor. The other
                        // node kinds are built with null as the second argument.
                        testNode = new TestSuite(id, title);
                        break;
                    }
                case nameof(TestCollection):
                    {
                        testNode = new TestCollection(id, null, testNodeTypeEnum);
                        break;
                    }
                case nameof(TestItem):
                    {
                        testNode = new TestItem(id, null, testNodeTypeEnum);
                        break;
                    }
                default:
                    throw new Exception("Not a test node.");
            }

            // The copied reader walks the already loaded object with the original reader's
            // culture, date, float and depth settings, so Populate parses values the same way. The
            // using block disposes it.
            using (var copyReader = CopyReader(reader, jsonObject))
            {
                serializer.Populate(copyReader, testNode);
            }

            // Only direct sub nodes are re-linked here, because Parent was never written.
            if (testNode is TestCollection testCollection)
                foreach (var subTestNode in testCollection.SubNodes)
                    subTestNode.Parent = testNode;

            return testNode;
        }

        /// <summary>
        /// The marker is removed from the object passed in, so the caller's JObject is changed. An
        /// unlisted class name throws.
        /// </summary>
        public static ITaskExecutor DeserializeToExecutor(JObject jsonObject)
        {
            var implementationType = jsonObject["$executorType"].Value<string>();

            jsonObject.Remove("$executorType");
            var executorJson = jsonObject.ToString();

            switch (implementationType)
            {
                case nameof(ChainedTaskExecutor):
                    return JsonConvert.DeserializeObject<ChainedTaskExecutor>(executorJson);
                case nameof(InstanceMethodExecutor):
                    return JsonConvert.DeserializeObject<InstanceMethodExecutor>(executorJson);
                case nameof(StaticOrInstanceMethodExecutor):
                    return JsonConvert.DeserializeObject<StaticOrInstanceMethodExecutor>(executorJson);
                case nameof(TestInstanceInitializer):
                    return JsonConvert.DeserializeObject<TestInstanceInitializer>(executorJson);
                default:
                    throw new Exception("ITaskExecutor interface not implemented.");
            }
        }

        /// <summary>
        /// Follows the same pattern as DeserializeToExecutor: the marker is stripped from the
        /// caller's object and the remaining JSON is deserialized into the named class. Names
        /// outside this list throw.
        /// </summary>
        public static DeploymentTransformationStepConfiguration DeserializeToDeploymentConfiguration(JObject jsonObject)
        {
            var stepType = jsonObject["$deploymentTransformationStepConfigurationType"].Value<string>();

            jsonObject.Remove("$deploymentTransformationStepConfigurationType");
            var stepJson = jsonObject.ToString();

            switch (stepType)
            {
                case nameof(ConfigFileTransformationStepConfiguration):
                    return JsonConvert.DeserializeObject<ConfigFileTransformationStepConfiguration>(stepJson);
                case nameof(CopyFileStepConfiguration):
                    return JsonConvert.DeserializeObject<CopyFileStepConfiguration>(stepJson);
                case nameof(CopyFilesStepConfiguration):
                    return JsonConvert.DeserializeObject<CopyFilesStepConfiguration>(stepJson);
                case nameof(CopyFolderStepConfiguration):
                    return JsonConvert.DeserializeObject<CopyFolderStepConfiguration>(stepJson);
                case nameof(CustomDeploymentStepConfiguration):
                    return JsonConvert.DeserializeObject<CustomDeploymentStepConfiguration>(stepJson);
                case nameof(DeleteFolderStepConfiguration):
                    return JsonConvert.DeserializeObject<DeleteFolderStepConfiguration>(stepJson);
                case nameof(IISExpressStepConfiguration):
                    return JsonConvert.DeserializeObject<IISExpressStepConfiguration>(stepJson);
                case nameof(RelocateConfigurationFileStepConfiguration):
                    return JsonConvert.DeserializeObject<RelocateConfigurationFileStepConfiguration>(stepJson);
                case nameof(RelocateStepConfiguration):
                    return JsonConvert.DeserializeObject<RelocateStepConfiguration>(stepJson);
                case nameof(EnvironmentVariableStepConfiguration):
                    return JsonConvert.DeserializeObject<EnvironmentVariableStepConfiguration>(stepJson);
                default:
                    throw new Exception("Not a DeploymentTransformationStepConfiguration.");
            }
        }

        /// <summary>
        /// Accepts only the nine filter classes listed below; any other marker value throws.
        /// </summary>
        public static FilterItem DeserializeToFilterItem(JObject jsonObject)
        {
            var filterType = jsonObject["$filterItemType"].Value<string>();

            jsonObject.Remove("$filterItemType");
            var filterJson = jsonObject.ToString();

            switch (filterType)
            {
                case nameof(AndFilter):
                    return JsonConvert.DeserializeObject<AndFilter>(filterJson);
                case nameof(NotFilter):
                    return JsonConvert.DeserializeObject<NotFilter>(filterJson);
                case nameof(OrFilter):
                    return JsonConvert.DeserializeObject<OrFilter>(filterJson);
                case nameof(RemoteFilterItem):
                    return JsonConvert.DeserializeObject<RemoteFilterItem>(filterJson);
                case nameof(TagFilter):
                    return JsonConvert.DeserializeObject<TagFilter>(filterJson);
                case nameof(TagMatchFilter):
                    return JsonConvert.DeserializeObject<TagMatchFilter>(filterJson);
                case nameof(TestPathFilter):
                    return JsonConvert.DeserializeObject<TestPathFilter>(filterJson);
                case nameof(FastTestPathFilter):
                    return JsonConvert.DeserializeObject<FastTestPathFilter>(filterJson);
                case nameof(MultipleOrFilter):
                    return JsonConvert.DeserializeObject<MultipleOrFilter>(filterJson);
                default:
                    throw new Exception("Not a FilterItem.");
            }
        }

        /// <summary>
        /// The new reader starts at the beginning of the object, not at the position of the
        /// original reader.
        /// </summary>
        public static JsonReader CopyReader(JsonReader reader, JObject jObject)
        {
            var result = jObject.CreateReader();
            result.Culture = reader.Culture;
            result.DateFormatString = reader.DateFormatString;
            result.DateParseHandling = reader.DateParseHandling;
            result.DateTimeZoneHandling = reader.DateTimeZoneHandling;
            result.FloatParseHandling = reader.FloatParseHandling;
            result.MaxDepth = reader.MaxDepth;
            result.SupportMultipleContent = reader.SupportMultipleContent;

            return result;
        }

        /// <summary>
        /// Null, empty arrays and objects, empty strings and JSON null count as empty. Whitespace,
        /// 0 and false do not, so {"$filterItemType":""} is not a filter item but
        /// {"$filterItemType":" "} is.
        /// </summary>
        public static bool IsNullOrEmpty(this JToken token)
        {
            return (token == null) ||
                   (token.Type == JTokenType.Array && !token.HasValues) ||
                   (token.Type == JTokenType.Object && !token.HasValues) ||
                   (token.Type == JTokenType.String && token.ToString() == String.Empty) ||
                   (token.Type == JTokenType.Null);
        }
    }
}
