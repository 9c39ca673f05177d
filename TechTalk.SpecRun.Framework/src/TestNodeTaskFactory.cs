/*
 * Builds TestNodeTask instances that share one trace event collector, choosing the executor and
 * trace event type for each kind of task. Initialization and cleanup tasks use the node's own
 * Initializer or Cleanup executor. That executor may be null, which gives a task that passes
 * without doing anything. Execution tasks take an explicit executor, which is checked for null.
 */
using SpecFlow.Plus.Shared.Extensions;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework
{
    public class TestNodeTaskFactory : ITestNodeTaskFactory
    {
        private readonly ITraceEventCollector _traceEventCollector;

        public TestNodeTaskFactory(ITraceEventCollector traceEventCollector)
        {
            _traceEventCollector = traceEventCollector;
        }

        public TestNodeTask BuildInitializationTask(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext)
        {
            // Each argument goes through ThrowIfNull before any task is built.
            testNode.ThrowIfNull(nameof(testNode));
            testThreadExecutionContext.ThrowIfNull(nameof(testThreadExecutionContext));
            return new TestNodeTask(testNode, testNode.Initializer, TraceEventType.Initialization, _traceEventCollector, testThreadExecutionContext);
        }

        public TestNodeTask BuildCleanupTask(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext)
        {
            testNode.ThrowIfNull(nameof(testNode));
            testThreadExecutionContext.ThrowIfNull(nameof(testThreadExecutionContext));
            return new TestNodeTask(testNode, testNode.Cleanup, TraceEventType.Cleanup, _traceEventCollector, testThreadExecutionContext);
        }

        public TestNodeTask BuildExecutionTask(TestNode testNode, ITaskExecutor taskExecutor, ITestThreadExecutionContext testThreadExecutionContext)
        {
            testNode.ThrowIfNull(nameof(testNode));
            // Only this builder checks the executor as well, since the caller supplies it rather
            // than the node.
            taskExecutor.ThrowIfNull(nameof(taskExecutor));
            testThreadExecutionContext.ThrowIfNull(nameof(testThreadExecutionContext));
            return new TestNodeTask(testNode, taskExecutor, TraceEventType.Execution, _traceEventCollector, testThreadExecutionContext);
        }
    }
}
