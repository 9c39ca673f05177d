/*
 * An inner tree node that holds child nodes and can mark its branch as ignored. After binary
 * deserialization it reconnects each child's Parent, which is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    [JsonConverter(typeof(TestNodeJsonConverter))]
    public class TestCollection : TestNode, IDeserializationCallback
    {
        /// <summary>
        /// Leaves SubNodes null, so IsEmpty throws until SubNodes is set.
        /// </summary>
        public TestCollection()
        {
        }

        public TestCollection(int id, TestNode parent, TestNodeType type) : base(id, parent, type)
        {
            SubNodes = new List<TestNode>();
        }

        public List<TestNode> SubNodes { get; set; }

        public bool IsIgnored { get; set; }

        public bool IsEmpty => SubNodes.Count == 0;

        public string IgnoreReason { get; set; }

        /// <summary>
        /// TestNode marks its parent field [NonSerialized], so without this each child has a null
        /// Parent after deserialization.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if(SubNodes != null)
            {
                foreach (var subNode in SubNodes)
                {
                    subNode.Parent = this;
                }
            }
        }
    }
}
