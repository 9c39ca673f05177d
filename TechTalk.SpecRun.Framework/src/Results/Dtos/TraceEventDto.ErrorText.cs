/*
 * A data object for one trace event of a test node: type, result, timing, business and technical
 * messages, step binding details, and error text and stack trace as plain strings.
 */
using System;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework.Results.Dtos {

    public class TraceEventDto {
        public int TestNodeId { get; set; }

        public TraceEventType Type { get; set; }

        public TestNodeResultType ResultType { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string BusinessMessages { get; set; }

        public string TechMessages { get; set; }

        public TraceEventStepBindingInformation StepBindingInformation { get; set; }

        public string Error { get; set; }

        public string StackTrace { get; set; }
    }
}
