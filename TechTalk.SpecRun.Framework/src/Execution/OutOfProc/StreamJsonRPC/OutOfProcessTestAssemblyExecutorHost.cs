using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using TechTalk.SpecRun.Framework.Messages;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProc.StreamJsonRPC
{
    /// <summary>
    /// The runner's end of one test thread run by an executor program. Initialize listens for the
    /// executor's log lines and callbacks, starts the executor with those two ports, waits until it
    /// posts the port of its own server, and connects to it; the executor's calls then go over that
    /// connection. A call the executor cannot answer because it ended fails with an exception.
    /// </summary>
    public class OutOfProcessTestAssemblyExecutorHost : ITestAssemblyExecutor
    {
        private static readonly TimeSpan ExecutorConnectTimeout = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan ExecutorExitTimeout = TimeSpan.FromSeconds(5);

        private readonly ExecutionModelSettings _executionModelSettings;
        private readonly TcpServerFactory _tcpServerFactory;
        private readonly TcpClientFactory _tcpClientFactory;
        private readonly IOutProcExecutorManager _outProcExecutorManager;
        private readonly ITestLogger _testLogger;

        private IRpcServer _loggerServer;
        private IRpcServer _callbackServer;
        private IRpcClient _executorClient;
        private Process _executorProcess;

        public OutOfProcessTestAssemblyExecutorHost(ExecutionModelSettings executionModelSettings, TcpServerFactory tcpServerFactory, TcpClientFactory tcpClientFactory, IOutProcExecutorManager outProcExecutorManager, ITestLogger testLogger)
        {
            _executionModelSettings = executionModelSettings;
            _tcpServerFactory = tcpServerFactory;
            _tcpClientFactory = tcpClientFactory;
            _outProcExecutorManager = outProcExecutorManager;
            _testLogger = testLogger;
        }

        public void Initialize(int threadId, ITestExecutionManager executionManager, IAssemblyReference assemblyReference, ITestLogger logger, string testAssemblyFullPath, string testAssemblyConfigFilePath, TestExecutionConfiguration testExecutionConfiguration, string target)
        {
            var executorPort = new TaskCompletionSource<ushort>();

            // Qualified: Execution.OutOfProc holds an older copy of the logger receiver.
            _loggerServer = _tcpServerFactory.CreateLoggerServer(new OutOfProcess.OutOfProcessLoggerReceiver(logger), out var loggerPort);
            _loggerServer.StartInBackground(JsonConverters.AttachUsedConverters);
            _callbackServer = _tcpServerFactory.CreateCallbackServer(
                new OutOfProcess.OutOfProcessTestAssemblyExecutorCallback(executionManager, port => executorPort.TrySetResult(port)),
                out var callbackPort);
            _callbackServer.StartInBackground(JsonConverters.AttachUsedConverters);

            _executorProcess = _outProcExecutorManager.StartExecutor(new ExecutorProcessStartInfo
            {
                ClrVersion = _executionModelSettings.ClrVersion,
                Platform = _executionModelSettings.Platform,
                CallbackPort = callbackPort,
                LoggerPort = loggerPort,
                SpecRunUniqueId = _executionModelSettings.ExecutorUniqueId.ToString(),
                WorkingDirectory = Path.GetDirectoryName(testAssemblyFullPath),
                ResolveExecutorFullPath = true
            }, _testLogger.Log);

            var waitingSince = Stopwatch.StartNew();
            while (!executorPort.Task.Wait(100))
            {
                if (_executorProcess.HasExited)
                {
                    throw new SpecRunException($"The executor process \"{_executorProcess.StartInfo.FileName} {_executorProcess.StartInfo.Arguments}\" exited with code {_executorProcess.ExitCode} before it connected.");
                }

                if (waitingSince.Elapsed > ExecutorConnectTimeout)
                {
                    throw new SpecRunException($"The executor process \"{_executorProcess.StartInfo.FileName} {_executorProcess.StartInfo.Arguments}\" did not connect within {ExecutorConnectTimeout}.");
                }
            }

            _executorClient = _tcpClientFactory.CreateClient(executorPort.Task.Result, _testLogger.Log);
            _executorClient.Connect(JsonConverters.AttachUsedConverters);
            _executorClient.Invoke(nameof(IOutOfProcessTestAssemblyExecutor.Initialize),
                threadId,
                new RemoteAssemblyReference(assemblyReference.FullName, assemblyReference.Location),
                testAssemblyFullPath,
                testAssemblyConfigFilePath,
                _executionModelSettings.ApartmentState,
                testExecutionConfiguration,
                target).GetAwaiter().GetResult();
        }

        public TestThreadState RunTests(TestThreadState testThreadState)
        {
            return _executorClient.Invoke<TestThreadState>(nameof(IOutOfProcessTestAssemblyExecutor.RunTests), testThreadState).GetAwaiter().GetResult();
        }

        public void DeInitialize()
        {
            _executorClient.Invoke(nameof(IOutOfProcessTestAssemblyExecutor.DeInitialize)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Closing the executor connection ends the executor's session; an executor still running
        /// after ExecutorExitTimeout is killed. Its last log lines still reach the logger server,
        /// which closes after it.
        /// </summary>
        public void Dispose()
        {
            _executorClient?.Dispose();
            if (_executorProcess != null)
            {
                if (!_executorProcess.WaitForExit((int)ExecutorExitTimeout.TotalMilliseconds))
                {
                    _executorProcess.Kill();
                }

                // Also waits until the output lines of the executor are read.
                _executorProcess.WaitForExit();
                _executorProcess.Dispose();
            }

            _callbackServer?.Dispose();
            _loggerServer?.Dispose();
        }
    }
}
