/*
 * Serializable copy of one trace event, holding its timing, outcome, messages, error details, step
 * binding and the id of the test node it belongs to; TraceEventDtoMapper fills every property.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System;
    using TechTalk.SpecRun.Framework.Tracing;

    public class TraceEventDto
    {
        public string BusinessMessages { get; set; }
        public DateTime EndTime { get; set; }
        public Exception Error { get; set; }
        public TestNodeResultType ResultType { get; set; }
        public string StackTrace { get; set; }
        public DateTime StartTime { get; set; }
        public StepBindingInformation StepBindingInformation { get; set; }
        public string TechMessages { get; set; }
        public int TestNodeId { get; set; }
        public TraceEventType Type { get; set; }
    }
}
