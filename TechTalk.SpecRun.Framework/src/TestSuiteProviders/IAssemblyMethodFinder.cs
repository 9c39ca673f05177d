/*
 * Finds assembly-level initialize and cleanup methods for a referenced assembly and returns each
 * kind as its own sequence of ITaskExecutor.
 */
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface IAssemblyMethodFinder
    {
        IEnumerable<ITaskExecutor> GetAssemblyInitializeMethods(IAssemblyReference assemblyReference);
        IEnumerable<ITaskExecutor> GetAssemblyCleanupMethods(IAssemblyReference assemblyReference);
    }
}
