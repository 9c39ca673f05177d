using System;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Remoting
{
    /// <summary>
    /// Makes the isolated domains in which the in-process executors run a test assembly's tests.
    /// </summary>
    public interface IAppDomainManager
    {
        /// <summary>
        /// Sets up a domain for the test assembly; disposing it ends the domain's resolving of the test assembly's dependencies.
        /// </summary>
        IDisposable CreateDomain(string testAssemblyFullPath, ITestLogger logger);

        ITestAssemblyExecutor CreateTestAssemblyExecutor(IDisposable domain);
    }
}
