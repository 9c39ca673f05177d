using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TaskExecutors.JsonConverters;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    /// <summary>
    /// Base class for every node in the test suite tree. It holds identity, type, title, tags,
    /// source location and optional setup and cleanup executors. TestTarget finds the node's target
    /// by walking up through Parent links.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(TestNodeJsonConverter))]
    public abstract class TestNode
    {
        public const string DEFAULT_TARGET = "Default";

        [NonSerialized]
        private TestNode _parent;

        /// <summary>
        /// Leaves Tags null, unlike the other constructor.
        /// </summary>
        protected TestNode()
        {
        }

        protected TestNode(int id, TestNode parent, TestNodeType type)
        {
            Parent = parent;
            Type = type;

            Id = id;
            Tags = new List<string>();
        }

        public int Id { get; set; }

        public TestNodeType Type { get; set; }

        [JsonConverter(typeof(TestNodeJsonConverter))]
        public TestNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string Title { get; set; }

        public string Description { get; set; }

        [JsonConverter(typeof(TaskExecutorJsonConverter))]
        public ITaskExecutor Initializer { get; set; }

        [JsonConverter(typeof(TaskExecutorJsonConverter))]
        public ITaskExecutor Cleanup { get; set; }

        public CultureInfo ExecutionCulture { get; set; }

        public List<string> Tags { get; set; }

        public NodeSource Source { get; set; }

        public string TestTarget
        {
            get
            {
                // The chain starts at the root, so the outermost Target ancestor wins, and the
                // node itself counts if it is a Target.
                var targetNode = this.GetParentChain().FirstOrDefault(tn => tn.Type == TestNodeType.Target);
                // With no Target ancestor the node counts as "Default".
                if (targetNode == null) return DEFAULT_TARGET;
                return targetNode.Title;
            }
        }

        public bool IsDefaultTestTarget
        {
            // Also true under a Target node actually titled "Default".
            get { return TestTarget == DEFAULT_TARGET; }
        }
    }
}
