/*
 * Describes a result DTO for a test node, carrying a settable integer Id and the node's
 * TestNodeType.
 */
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    public interface ITestNodeValueDto
    {
        int Id { get; set; }
        TestNodeType TestNodeType { get; set; }
    }
}
