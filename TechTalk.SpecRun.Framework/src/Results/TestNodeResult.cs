/*
 * Holds a test node's result type and its trace events, and builds display text from those events
 * on every read. The first event with a non-blank error supplies Error and StackTrace, while the
 * message properties join the non-empty messages of the events with newlines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SpecFlow.Plus.Shared.Extensions;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework.Results
{
    [System.Serializable]
    [KnownType("GetKnownTypes")]
    public class TestNodeResult
    {
        public TestNodeResult(TestNodeResultType resultType, List<TraceEvent> traceEvents)
        {
            ResultType = resultType;
            TraceEvents = traceEvents;
        }

        public TestNodeResultType ResultType { get; set; }

        public List<TraceEvent> TraceEvents { get; set; }

        public string Error => GetError();

        public string StackTrace => GetStackTrace();

        public string BusinessMessages => string.Join(System.Environment.NewLine, TraceEvents
            .Where(te => !string.IsNullOrEmpty(te.BusinessMessages))
            .Select(te => te.BusinessMessages)
            .ToArray());

        public string TechMessages => string.Join(System.Environment.NewLine, TraceEvents
            .Where(te => !string.IsNullOrEmpty(te.TechMessages))
            .Select(te => te.TechMessages)
            .ToArray());

        /// <summary>
        /// Each event gives its business messages, trimmed at the end, then a newline and its
        /// formatted tech messages, so an event with only tech messages begins with an empty line.
        /// </summary>
        public string Messages => string.Join(System.Environment.NewLine, TraceEvents
                .Where(te => !string.IsNullOrEmpty(te.TechMessages) || !string.IsNullOrEmpty(te.BusinessMessages))
                .Select(te => (te.BusinessMessages ?? "").TrimEnd() + System.Environment.NewLine + FormatTechMessages(te.TechMessages))
                .ToArray());

        public string GetError() => GetFirstErrorOrDefault()?.Error;

        public string GetStackTrace() => GetFirstErrorOrDefault()?.StackTrace;

        public string FormatTechMessages(string techMessages)
        {
            if (techMessages == null) return string.Empty;

            // Example: "a\nb\n" trims to "a\nb" and becomes "-> a\n-> b" plus a newline.
            return "-> " + techMessages.Trim().Replace("\n", "\n-> ") + System.Environment.NewLine;
        }

        /// <summary>
        /// The KnownType attribute names this method, so the data contract serializer also accepts
        /// these types.
        /// </summary>
        public static System.Type[] GetKnownTypes()
        {
            return new[] { typeof(System.Globalization.GregorianCalendar) };
        }

        /// <summary>
        /// Errors that are only whitespace are skipped, and null comes back when no event has an
        /// error.
        /// </summary>
        public TraceEvent GetFirstErrorOrDefault() => TraceEvents
            .FirstOrDefault(ev => ev.Error.IsNotNullOrWhiteSpace());
    }
}
