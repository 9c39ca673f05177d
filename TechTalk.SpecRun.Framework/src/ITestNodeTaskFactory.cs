using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Builds the initialization, cleanup and execution tasks of a node, each bound to the given
    /// test thread's context.
    /// </summary>
    public interface ITestNodeTaskFactory
    {
        TestNodeTask BuildInitializationTask(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext);
        TestNodeTask BuildCleanupTask(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext);
        TestNodeTask BuildExecutionTask(TestNode testNode, ITaskExecutor taskExecutor, ITestThreadExecutionContext testThreadExecutionContext);
    }
}
