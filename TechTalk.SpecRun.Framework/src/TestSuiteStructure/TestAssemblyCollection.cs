/*
 * A tree node for one test assembly. It holds the assembly reference and the executors that run
 * before and after the assembly's tests. The executor lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    [JsonConverter(typeof(TestNodeJsonConverter))]
    public class TestAssemblyCollection : TestCollection
    {
        /// <summary>
        /// The base constructor sets Parent but doesn't add this node to the parent's SubNodes;
        /// Attach does both.
        /// </summary>
        public TestAssemblyCollection(int id, TestCollection parent) : base(id, parent, TestNodeType.TestAssembly)
        {
        }

        [JsonConverter(typeof(AssemblyReferenceConverter))]
        public IAssemblyReference AssemblyReference { get; set; }

        [JsonConverter(typeof(TaskExecutorsJsonConverter))]
        public List<ITaskExecutor> AssemblyInitializeExecutors { get; set; } = new List<ITaskExecutor>();

        [JsonConverter(typeof(TaskExecutorsJsonConverter))]
        public List<ITaskExecutor> AssemblyCleanupExecutors { get; set; } = new List<ITaskExecutor>();

        /// <summary>
        /// Doesn't remove the node from any previous parent, and calling it twice adds it twice.
        /// </summary>
        public void Attach(TestCollection testCollection)
        {
            testCollection.SubNodes.Add(this);
            Parent = testCollection;
        }
    }
}
