/*
 * Serializable test node value describing one test item: its id, its node type, and whether and
 * why it is ignored.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using TechTalk.SpecRun.Framework.TestSuiteStructure;

    public class TestItemDto : ITestNodeValueDto
    {
        public int Id { get; set; }
        public TestNodeType TestNodeType { get; set; }
        public bool IsIgnored { get; set; }
        public string IgnoreReason { get; set; }
    }
}
