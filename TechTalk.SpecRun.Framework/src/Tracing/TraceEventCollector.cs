using System;
using System.Collections.Generic;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Tracing
{
    public interface ITraceEventCollector
    {
        void Initialize(ITestLogger logger, int threadId);
        void StartEvent(int testNodeId, TraceEventType traceEventType);
        void StopEvent(TestNodeResultType resultType);
        void SetEventResult(TestNodeResultType resultType);
        void WriteBusinessMessage(string message, bool newLine);
        void WriteTechMessage(string message, bool newLine);
        void WriteError(Exception exception);
        void LogStepBindingInformation(TraceEventStepBindingInformation stepBindingInformation);
        List<TraceEvent> ReadResult();
    }

    /// <summary>
    /// Collects the trace events of one test thread until ReadResult hands them over with the test's result.
    /// Events follow each other: starting one ends the previous, and messages, errors and results go to the
    /// last one. Errors are logged through the test logger too.
    /// </summary>
    public class TraceEventCollector : ITraceEventCollector
    {
        private List<TraceEvent> _traceEvents = new List<TraceEvent>();
        private ITestLogger _logger;
        private int _threadId;

        public void Initialize(ITestLogger logger, int threadId)
        {
            _logger = logger;
            _threadId = threadId;
        }

        public void StartEvent(int testNodeId, TraceEventType traceEventType)
        {
            if (_traceEvents.Count > 0)
                EndEvent(_traceEvents[_traceEvents.Count - 1], TestNodeResultType.Succeeded);
            _traceEvents.Add(new TraceEvent { TestNodeId = testNodeId, Type = traceEventType, ResultType = TestNodeResultType.Running, StartTime = DateTime.Now });
        }

        public void StopEvent(TestNodeResultType resultType)
        {
            var traceEvent = CurrentEvent;
            SetEventResult(resultType);
            traceEvent.EndTime = DateTime.Now;
        }

        /// <summary>
        /// A result only makes the event's result worse: a step reported failed stays failed.
        /// </summary>
        public void SetEventResult(TestNodeResultType resultType)
        {
            var traceEvent = CurrentEvent;
            if (resultType > traceEvent.ResultType)
                traceEvent.ResultType = resultType;
        }

        public void WriteBusinessMessage(string message, bool newLine)
        {
            CurrentEvent.BusinessMessages += newLine ? message + Environment.NewLine : message;
        }

        public void WriteTechMessage(string message, bool newLine)
        {
            CurrentEvent.TechMessages += newLine ? message + Environment.NewLine : message;
        }

        public void WriteError(Exception exception)
        {
            var traceEvent = CurrentEvent;
            traceEvent.Error = traceEvent.Error == null ? exception.Message : traceEvent.Error + Environment.NewLine + exception.Message;
            traceEvent.StackTrace += exception.StackTrace;
            _logger?.Log(new LogEntry(DateTime.Now, exception.ToString(), LogType.Error), _threadId.ToString());
        }

        public void LogStepBindingInformation(TraceEventStepBindingInformation stepBindingInformation)
        {
            CurrentEvent.StepBindingInformation = stepBindingInformation;
        }

        public List<TraceEvent> ReadResult()
        {
            var traceEvents = _traceEvents;
            _traceEvents = new List<TraceEvent>();
            return traceEvents;
        }

        /// <summary>
        /// Output before any event of the test, e.g. of an assembly initialize method, gets an initialization event
        /// of the test suite.
        /// </summary>
        private TraceEvent CurrentEvent
        {
            get
            {
                if (_traceEvents.Count == 0)
                    StartEvent(0, TraceEventType.Initialization);
                return _traceEvents[_traceEvents.Count - 1];
            }
        }

        private static void EndEvent(TraceEvent traceEvent, TestNodeResultType resultType)
        {
            if (traceEvent.EndTime != default(DateTime))
                return;
            traceEvent.EndTime = DateTime.Now;
            if (traceEvent.ResultType == TestNodeResultType.Running)
                traceEvent.ResultType = resultType;
        }
    }
}
