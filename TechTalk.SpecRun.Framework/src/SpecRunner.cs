using System;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// What code inside the test assembly reports to the runner while a test runs: messages, the start of a step
    /// and the binding the step ran.
    /// </summary>
    public interface ISpecRunner : IDisposable
    {
        void WriteBusinessMessage(string message);
        void WriteTechMessage(string message);
        void StartStep(TraceEventType stepType);
        void LogStepBindingInformation(TraceEventStepBindingInformation stepBindingInformation);
    }

    /// <summary>
    /// Hands each report to the test thread's executor. After disposal reports are dropped.
    /// </summary>
    public class SpecRunner : ISpecRunner
    {
        private Action<string> _onBusinessMessage;
        private Action<string> _onTechMessage;
        private Action<TraceEventType> _onStartStep;
        private Action<TraceEventStepBindingInformation> _onStepBindingInformation;

        public SpecRunner(Action<string> onBusinessMessage, Action<string> onTechMessage, Action<TraceEventType> onStartStep,
            Action<TraceEventStepBindingInformation> onStepBindingInformation)
        {
            _onBusinessMessage = onBusinessMessage;
            _onTechMessage = onTechMessage;
            _onStartStep = onStartStep;
            _onStepBindingInformation = onStepBindingInformation;
        }

        public void WriteBusinessMessage(string message) => _onBusinessMessage?.Invoke(message);

        public void WriteTechMessage(string message) => _onTechMessage?.Invoke(message);

        public void StartStep(TraceEventType stepType) => _onStartStep?.Invoke(stepType);

        public void LogStepBindingInformation(TraceEventStepBindingInformation stepBindingInformation) => _onStepBindingInformation?.Invoke(stepBindingInformation);

        public void Dispose()
        {
            _onBusinessMessage = null;
            _onTechMessage = null;
            _onStartStep = null;
            _onStepBindingInformation = null;
        }
    }
}
