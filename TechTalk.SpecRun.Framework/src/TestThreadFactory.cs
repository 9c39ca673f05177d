/*
 * Builds a TestThread for a given thread id and gives it a logger tagged with that id and its own
 * executor factory. The app-domain manager, shared-domain holder, out-of-process executor manager
 * and other services held here go by reference into every thread built. Any state they keep is
 * therefore common to all threads. Only the thread logger and the executor factory are new on each
 * call.
 */
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Execution.OutOfProc;
using TechTalk.SpecRun.Framework.Execution.SharedAppDomain;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework
{
    public class TestThreadFactory : ITestThreadFactory
    {
        private readonly ITestThreadLoggerFactory _testThreadLoggerFactory;
        private readonly IAppDomainManager _appDomainManager;
        private readonly ISharedAppDomainHolder _sharedAppDomainHolder;
        private readonly IOutProcExecutorManager _outProcExecutorManager;
        private readonly IFileSystemService _fileSystemService;
        private readonly ITestRunTracerBroker _tracerBroker;
        private readonly ITestExecutionConfigurationFactory _testExecutionConfigurationFactory;

        public TestThreadFactory(
            ITestThreadLoggerFactory testThreadLoggerFactory,
            IAppDomainManager appDomainManager,
            ISharedAppDomainHolder sharedAppDomainHolder,
            IOutProcExecutorManager outProcExecutorManager,
            IFileSystemService fileSystemService,
            ITestRunTracerBroker tracerBroker,
            ITestExecutionConfigurationFactory testExecutionConfigurationFactory)
        {
            _testThreadLoggerFactory = testThreadLoggerFactory;
            _appDomainManager = appDomainManager;
            _sharedAppDomainHolder = sharedAppDomainHolder;
            _outProcExecutorManager = outProcExecutorManager;
            _fileSystemService = fileSystemService;
            _tracerBroker = tracerBroker;
            _testExecutionConfigurationFactory = testExecutionConfigurationFactory;
        }

        /// <summary>
        /// TestThread receives both loggers: for thread id 2 the thread logger writes "Thread #2:
        /// ..." through testLogger, while testLogger itself is also passed unchanged for output
        /// without the prefix.
        /// </summary>
        public TestThread BuildTestThreadWithIdAndTestLogger(int threadId, ITestLogger testLogger)
        {
            var testThreadLogger = _testThreadLoggerFactory.BuildFromTestLoggerAndTestThreadId(testLogger, threadId);
            var testThreadExecutorFactory = new TestThreadExecutorFactory(
                _appDomainManager,
                _sharedAppDomainHolder,
                _outProcExecutorManager,
                testThreadLogger);

            return new TestThread(
                _fileSystemService,
                testLogger,
                _tracerBroker,
                testThreadLogger,
                testThreadExecutorFactory,
                _testExecutionConfigurationFactory);
        }
    }
}
