using System.Collections.Generic;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Gives the executors run before and after a test assembly's tests.
    /// </summary>
    public interface ITestAssemblyExecutorsProvider
    {
        IEnumerable<ITaskExecutor> GetTestAssemblyInitializeExecutors();
        IEnumerable<ITaskExecutor> GetTestAssemblyCleanupExecutors();
    }
}
