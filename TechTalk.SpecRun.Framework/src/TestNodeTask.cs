/*
 * Runs one task executor for a test node inside a trace event and turns the outcome into a result
 * type. Execute opens the event and runs the executor under the node's execution culture. It maps
 * the exceptions that signal pending, inconclusive or ignored tests to their own result types and
 * maps every other exception to Failed. It then closes the event with that result. Only run
 * cancellation escapes to the caller.
 */
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework
{
    public class TestNodeTask
    {
        private readonly ITaskExecutor _taskExecutor;
        private readonly ITraceEventCollector _traceEventCollector;
        private readonly ITestThreadExecutionContext _testThreadExecutionContext;

        public TestNodeTask(TestNode testNode, ITaskExecutor taskExecutor, TraceEventType traceEventType, ITraceEventCollector traceEventCollector, ITestThreadExecutionContext testThreadExecutionContext)
        {
            _taskExecutor = taskExecutor;
            _traceEventCollector = traceEventCollector;
            _testThreadExecutionContext = testThreadExecutionContext;
            TestNode = testNode;
            TraceEventType = traceEventType;
        }

        public TestNode TestNode { get; }

        public TraceEventType TraceEventType { get; }

        public TestNodeResultType Execute()
        {
            _traceEventCollector.StartEvent(TestNode.Id, TraceEventType);

            // Running means nothing has finished. It survives only when there is no executor;
            // StopEvent then receives Running, while the caller is told Passed.
            var testNodeResultType = TestNodeResultType.Running;

            try
            {
                if (_taskExecutor != null)
                {
                    // The using block disposes the culture setter even when the executor throws,
                    // so the culture scope ends before any catch runs.
                    using (new CultureSetter(TestNode.ExecutionCulture))
                    {
                        _taskExecutor.Execute(_testThreadExecutionContext);
                    }

                    testNodeResultType = TestNodeResultType.Passed;
                }

            }
            catch (PendingTestException ex)
            {
                _traceEventCollector.WriteTechMessage("Pending: " + ex.Message, true);
                testNodeResultType = TestNodeResultType.Pending;
            }
            catch (InconclusiveTestException ex)
            {
                _traceEventCollector.WriteTechMessage("Inconclusive: " + ex.Message, true);
                testNodeResultType = TestNodeResultType.Inconclusive;
            }
            catch (IgnoredTestException ex)
            {
                _traceEventCollector.WriteTechMessage("Ignored: " + ex.Message, true);
                testNodeResultType = TestNodeResultType.Ignored;
            }
            catch (TestRunCancelledException ex)
            {
                // Rethrown so that cancellation reaches the caller; on this path StopEvent is
                // never called.
                _traceEventCollector.WriteTechMessage("Test Run canceled: " + ex.Message, true);
                throw;
            }
            catch (global::System.Reflection.ReflectionTypeLoadException ex)
            {
                _traceEventCollector.WriteError(ex);

                foreach (var loaderException in ex.LoaderExceptions)
                {
                    _traceEventCollector.WriteError(loaderException);
                }

                testNodeResultType = TestNodeResultType.Failed;
            }
            catch (global::System.Exception ex)
            {
                _traceEventCollector.WriteError(ex);
                testNodeResultType = TestNodeResultType.Failed;
            }

            _traceEventCollector.StopEvent(testNodeResultType);

            return testNodeResultType == TestNodeResultType.Running ? TestNodeResultType.Passed : testNodeResultType;
        }
    }
}
