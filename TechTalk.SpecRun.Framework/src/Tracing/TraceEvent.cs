/*
 * Records one traced event for a test node: its type, result, times, messages, step binding and
 * any error.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Tracing
{
    [Serializable]
    public class TraceEvent
    {
        public int TestNodeId { get; set; }
        public TraceEventType Type { get; set; }
        public TestNodeResultType ResultType { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        [JsonIgnore]
        public TimeSpan Duration { get { return EndTime - StartTime; } }

        public string BusinessMessages { get; set; }
        public string TechMessages { get; set; }
        public TraceEventStepBindingInformation StepBindingInformation { get; set; }

        public string Error { get; set; }
        public string StackTrace { get; set; }

        [JsonIgnore]
        public bool HasMessages
        {
            // True if any of the four text fields holds text; StepBindingInformation does not
            // count.
            get { return !String.IsNullOrEmpty(BusinessMessages) || !String.IsNullOrEmpty(TechMessages) || !String.IsNullOrEmpty(Error) || !String.IsNullOrEmpty(StackTrace); }
        }
    }
}
