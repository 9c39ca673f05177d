using System;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Remoting;
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;

namespace TechTalk.SpecRun.Framework.Execution.InProcess
{
    /// <summary>
    /// Runs a test thread's tests in this process, in a domain of the thread's own: made at Initialize,
    /// disposed at DeInitialize (it then stops resolving the test assembly's dependencies). The execution manager and the logger reach the executor through their
    /// remotable hosts.
    /// </summary>
    public class InProcAppDomainTestAssemblyExecutorHost : ITestAssemblyExecutor
    {
        private readonly IAppDomainManager _appDomainManager;
        private IDisposable _domain;
        private ITestAssemblyExecutor _testAssemblyExecutor;

        public InProcAppDomainTestAssemblyExecutorHost(IAppDomainManager appDomainManager)
        {
            _appDomainManager = appDomainManager;
        }

        public void Initialize(int threadId, ITestExecutionManager executionManager, IAssemblyReference assemblyReference, ITestLogger logger,
            string testAssemblyFullPath, string testAssemblyConfigFilePath, TestExecutionConfiguration testExecutionConfiguration, string target)
        {
            _domain = _appDomainManager.CreateDomain(testAssemblyFullPath, logger);
            _testAssemblyExecutor = _appDomainManager.CreateTestAssemblyExecutor(_domain);
            _testAssemblyExecutor.Initialize(threadId, new RemotableTestExecutionManagerHost(executionManager), assemblyReference, new RemotableLoggerHost(logger),
                testAssemblyFullPath, testAssemblyConfigFilePath, testExecutionConfiguration, target);
        }

        public TestThreadState RunTests(TestThreadState testThreadState)
        {
            return _testAssemblyExecutor.RunTests(testThreadState);
        }

        public void DeInitialize()
        {
            _testAssemblyExecutor.DeInitialize();
            _domain.Dispose();
            _domain = null;
        }

        public void Dispose()
        {
            _testAssemblyExecutor?.Dispose();
            _domain?.Dispose();
        }
    }
}
