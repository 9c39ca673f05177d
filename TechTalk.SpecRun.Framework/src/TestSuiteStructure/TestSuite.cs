/*
 * The root of the test tree; it has no parent and its node type is TestSuite.
 */
using System;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    [JsonConverter(typeof(TestNodeJsonConverter))]
    public class TestSuite : TestCollection
    {
        public TestSuite(int id, string title) : base(id, null, TestNodeType.TestSuite)
        {
            Title = title;
        }
    }
}
