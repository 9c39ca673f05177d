/*
 * Serializable result of a test node: its outcome type and the trace events recorded for it.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System.Collections.Generic;

    public class TestNodeResultDto
    {
        public TestNodeResultType ResultType { get; set; }
        public List<TraceEventDto> TraceEvents { get; set; }
    }
}
