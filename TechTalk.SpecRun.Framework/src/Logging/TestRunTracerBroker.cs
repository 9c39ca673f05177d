using System;
using System.Collections.Concurrent;
using System.Threading;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Logging
{
    /// <summary>
    /// Queues the calls and makes them on its own thread; TestRunFinished returns once every call
    /// before it has been made. A tracer's failure is not the run's: it is dropped.
    /// </summary>
    public class TestRunTracerBroker : ITestRunTracerBroker
    {
        private readonly ITestRunTracer _testRunTracer;
        private readonly BlockingCollection<Action> _calls = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public TestRunTracerBroker(ITestRunTracer testRunTracer)
        {
            _testRunTracer = testRunTracer;
            // A background thread does not keep the process alive when TestRunFinished is never
            // called.
            _thread = new Thread(MakeCalls) { IsBackground = true, Name = "SpecRun tracer" };
            _thread.Start();
        }

        public event Action OnClientCancel
        {
            // Subscriptions go straight to the tracer and are not queued, so the event is raised
            // wherever the tracer raises it.
            add => _testRunTracer.OnClientCancel += value;
            remove => _testRunTracer.OnClientCancel -= value;
        }

        /// <summary>
        /// The lambdas capture the argument objects, so the tracer sees their state at the time the
        /// call is made, not at the time it was queued.
        /// </summary>
        public void TestRunStarted(TestSuite testSuite, TestProfile testProfile) => Enqueue(() => _testRunTracer.TestRunStarted(testSuite, testProfile));

        public void TestRunFinished(TestRunResult testRunResult)
        {
            // Order matters: queue the last call, close the queue, then wait. The finish call is
            // made last, and the method returns only after the thread has drained the queue.
            Enqueue(() => _testRunTracer.TestRunFinished(testRunResult));
            _calls.CompleteAdding();
            _thread.Join();
        }

        public void TestThreadStarted(TestThreadResult testThreadResult) => Enqueue(() => _testRunTracer.TestThreadStarted(testThreadResult));
        public void TestThreadFinished(TestThreadResult testThreadResult) => Enqueue(() => _testRunTracer.TestThreadFinished(testThreadResult));
        public void TestStarted(TestItemExecutionResult testItemExecutionResult) => Enqueue(() => _testRunTracer.TestStarted(testItemExecutionResult));
        public void TestFinished(TestItemExecutionResult testItemExecutionResult) => Enqueue(() => _testRunTracer.TestFinished(testItemExecutionResult));
        public void StopReportingCancellations() => Enqueue(() => _testRunTracer.StopReportingCancellations());
        public void TraceMessage(int testThreadId, string message) => Enqueue(() => _testRunTracer.TraceMessage(testThreadId, message));
        public void TraceError(int testThreadId, string message) => Enqueue(() => _testRunTracer.TraceError(testThreadId, message));

        private void Enqueue(Action call)
        {
            // Calls arriving after TestRunFinished are silently dropped.
            if (!_calls.IsAddingCompleted)
            {
                _calls.Add(call);
            }
        }

        private void MakeCalls()
        {
            // Blocks while the queue is empty. It ends once adding is completed and every queued
            // call has been taken.
            foreach (var call in _calls.GetConsumingEnumerable())
            {
                try
                {
                    // Exceptions are swallowed so that one failing call does not stop the calls
                    // queued after it.
                    call();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
