/*
 * Runs a task against a test thread's execution context, which carries the test instance.
 */
namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    public interface ITaskExecutor
    {
        void Execute(ITestThreadExecutionContext testThreadExecutionContext);
    }
}
