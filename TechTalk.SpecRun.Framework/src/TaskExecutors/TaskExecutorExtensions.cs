/*
 * Combines task executors so that appending to no executor yields the new executor alone.
 */
namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    public static class TaskExecutorExtensions
    {
        public static ITaskExecutor Append(this ITaskExecutor testExecutor, ITaskExecutor newTestExecutor)
        {
            if (testExecutor == null)
                return newTestExecutor;
            // A null newTestExecutor is still wrapped; there is no check on it.
            return new ChainedTaskExecutor(testExecutor, newTestExecutor);
        }
    }
}
