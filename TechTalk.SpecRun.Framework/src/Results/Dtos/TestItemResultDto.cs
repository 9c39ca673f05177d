/*
 * Serializable grouping of every recorded execution of one test node, identified by TestNodeId.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System.Collections.Generic;

    public class TestItemResultDto
    {
        public List<TestItemExecutionResultDto> TestItemExecutionResultDtos { get; set; }
        public int TestNodeId { get; set; }
    }
}
