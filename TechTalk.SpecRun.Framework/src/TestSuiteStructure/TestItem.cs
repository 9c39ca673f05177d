/*
 * A leaf test node that carries the executor that runs the test, its assembly and its ignore
 * state.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    [JsonConverter(typeof(TestNodeJsonConverter))]
    public class TestItem : TestNode
    {
        /// <summary>
        /// Parameterless constructor for deserialization; Tags stays null.
        /// </summary>
        public TestItem()
        {
        }

        public TestItem(int id, TestNode parent, TestNodeType type) : base(id, parent, type)
        {
        }

        [JsonConverter(typeof(AssemblyReferenceConverter))]
        public IAssemblyReference TestAssembly { get; set; }

        /// <summary>
        /// Json.NET serializes this property through TaskExecutorJsonConverter.
        /// </summary>
        [JsonConverter(typeof(TaskExecutorJsonConverter))]
        public ITaskExecutor Executor { get; set; }

        public bool IsIgnored { get; set; }

        public string IgnoreReason { get; set; }
    }
}
