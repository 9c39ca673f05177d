using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Remoting;
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;

namespace TechTalk.SpecRun.Framework.Execution.SharedAppDomain
{
    /// <summary>
    /// Runs a test thread's tests in this process, in the domain that the holder keeps for the test assembly
    /// and that the other threads share; the holder disposes it.
    /// </summary>
    public class SharedAppDomainTestAssemblyExecutorHost : ITestAssemblyExecutor
    {
        private readonly IAppDomainManager _appDomainManager;
        private readonly ISharedAppDomainHolder _sharedAppDomainHolder;
        private ITestAssemblyExecutor _testAssemblyExecutor;

        public SharedAppDomainTestAssemblyExecutorHost(IAppDomainManager appDomainManager, ISharedAppDomainHolder sharedAppDomainHolder)
        {
            _appDomainManager = appDomainManager;
            _sharedAppDomainHolder = sharedAppDomainHolder;
        }

        public void Initialize(int threadId, ITestExecutionManager executionManager, IAssemblyReference assemblyReference, ITestLogger logger,
            string testAssemblyFullPath, string testAssemblyConfigFilePath, TestExecutionConfiguration testExecutionConfiguration, string target)
        {
            // The domain comes from the holder rather than being created here, so every thread's
            // executor for this assembly runs in the same one, and Dispose below never unloads it.
            var domain = _sharedAppDomainHolder.GetDomain(_appDomainManager, testAssemblyFullPath, logger);
            _testAssemblyExecutor = _appDomainManager.CreateTestAssemblyExecutor(domain);
            // The executor lives in the shared domain and calls back across its boundary, so the
            // execution manager and logger are handed over wrapped in remotable hosts.
            _testAssemblyExecutor.Initialize(threadId, new RemotableTestExecutionManagerHost(executionManager), assemblyReference, new RemotableLoggerHost(logger),
                testAssemblyFullPath, testAssemblyConfigFilePath, testExecutionConfiguration, target);
        }

        /// <summary>
        /// RunTests and DeInitialize need Initialize to have run first; the executor is null until
        /// then.
        /// </summary>
        public TestThreadState RunTests(TestThreadState testThreadState)
        {
            return _testAssemblyExecutor.RunTests(testThreadState);
        }

        public void DeInitialize()
        {
            _testAssemblyExecutor.DeInitialize();
        }

        public void Dispose()
        {
            // Disposes only the executor, never the domain, and does nothing if Initialize never
            // ran.
            _testAssemblyExecutor?.Dispose();
        }
    }
}
