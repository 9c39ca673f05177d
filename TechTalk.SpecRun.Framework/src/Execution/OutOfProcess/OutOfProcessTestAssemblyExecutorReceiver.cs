using System.Threading;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The executor program's end of the executor port: the runner calls Initialize, RunTests and
    /// DeInitialize on it, which drive a test assembly executor reporting to the runner's callback
    /// and logger. It is disposed when the runner closes the connection, which ends the executor.
    /// </summary>
    public class OutOfProcessTestAssemblyExecutorReceiver : IOutOfProcessTestAssemblyExecutor
    {
        private readonly ITestAssemblyExecutorFactory _testAssemblyExecutorFactory;
        private readonly TestAssemblyExecutorCallbackSink _callbackSink;
        private readonly OutOfProcessLoggerClient _loggerClient;
        private readonly ExecutorMainLoopMutex _executorMainLoopMutex;
        private ITestAssemblyExecutor _testAssemblyExecutor;

        public OutOfProcessTestAssemblyExecutorReceiver(ITestAssemblyExecutorFactory testAssemblyExecutorFactory, TestAssemblyExecutorCallbackSink callbackSink,
            OutOfProcessLoggerClient loggerClient, ExecutorMainLoopMutex executorMainLoopMutex)
        {
            _testAssemblyExecutorFactory = testAssemblyExecutorFactory;
            _callbackSink = callbackSink;
            _loggerClient = loggerClient;
            _executorMainLoopMutex = executorMainLoopMutex;
        }

        public void Initialize(int threadId, RemoteAssemblyReference assemblyReference, string testAssemblyFullPath, string testAssemblyConfigFilePath,
            ApartmentState apartmentState, TestExecutionConfiguration testExecutionConfiguration, string target)
        {
            _testAssemblyExecutor = _testAssemblyExecutorFactory.CreateTestAssemblyExecutor();
            _testAssemblyExecutor.Initialize(threadId, _callbackSink, assemblyReference, _loggerClient, testAssemblyFullPath, testAssemblyConfigFilePath,
                testExecutionConfiguration, target);
        }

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
            _testAssemblyExecutor?.Dispose();
            _executorMainLoopMutex.ReleaseMutex();
        }
    }
}
