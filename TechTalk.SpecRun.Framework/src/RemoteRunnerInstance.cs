/*
 * Connects to a remote runner's logger and callback RPC servers on the ports it advertises, and
 * sets up out-of-process logger and callback clients in the shared object container. It then
 * starts a local executor RPC server and reports that server's port back over the callback
 * channel. ConnectTo must succeed before these clients are used. Dispose releases the RPC clients,
 * the server, the logger client and the watchdog timer a single time, and the finalizer skips that
 * managed cleanup.
 */
using System;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Messages;

namespace TechTalk.SpecRun.Framework
{
    public sealed partial class RemoteRunnerInstance : IRemoteRunnerInstance
    {
        /// <summary>
        /// Set at the end of the first Dispose call, so any later call returns at once.
        /// </summary>
        private bool _isDisposed;
        private readonly IClientFactory _clientFactory;
        private readonly IServerFactory _serverFactory;
        private readonly ITestLogger _testLogger;
        private readonly ILogger _logger;
        private readonly ITimeService _timeService;

        private IRpcClient _loggerRpcClient;
        private IRpcClient _callbackRpcClient;
        private IRpcServer _executorRpcServer;
        private OutOfProcessTestAssemblyExecutorCallbackClient _callbackClient;
        private TestAssemblyExecutorCallbackSink _callbackSink;
        private OutOfProcessLoggerClient _loggerClient;
        private System.Threading.Timer? _watchDogTimer;
        private readonly global::BoDi.IObjectContainer _objectContainer;

        public RemoteRunnerInstance(IClientFactory clientFactory, IServerFactory serverFactory, ITestLogger testLogger, ILogger logger, ITimeService timeService, global::BoDi.IObjectContainer objectContainer)
        {
            _clientFactory = clientFactory;
            _serverFactory = serverFactory;
            _testLogger = testLogger;
            _logger = logger;
            _timeService = timeService;
            _objectContainer = objectContainer;
        }

        ~RemoteRunnerInstance()
        {
            Dispose(false);
        }

        public IResult ConnectTo(RemoteRunnerInfo remoteRunnerInfo)
        {
            // If connecting to the logger fails, that result is returned at once and no callback
            // connection is attempted.
            var loggerRpcClientResult = ConnectToRemoteServer(remoteRunnerInfo.LoggerPort, "logger");
            if (loggerRpcClientResult is Success<IRpcClient> loggerRpcClientSuccess)
            {
                _loggerRpcClient = loggerRpcClientSuccess.Result;
            }
            else if (loggerRpcClientResult is Failure)
            {
                return loggerRpcClientResult;
            }

            // The callback connection is only tried once the logger connection has not failed.
            var callbackRpcClientResult = ConnectToRemoteServer(remoteRunnerInfo.CallbackPort, "callback");
            if (callbackRpcClientResult is IFailure)
            {
                return callbackRpcClientResult;
            }

            if (callbackRpcClientResult is Success<IRpcClient> callbackRpcClientSuccess)
            {
                _callbackRpcClient = callbackRpcClientSuccess.Result;
            }

            // This needs _loggerRpcClient from above; attaching it to the logger sends later log
            // output to the remote runner.
            _loggerClient = new OutOfProcessLoggerClient(_loggerRpcClient, _timeService);
            _objectContainer.RegisterInstanceAs(_loggerClient);
            _logger.AttachTestLogger(_loggerClient);

            _callbackClient = new OutOfProcessTestAssemblyExecutorCallbackClient(_callbackRpcClient);
            // The sink is registered before the receiver is resolved below, so the container can
            // supply it if the receiver depends on it.
            _callbackSink = new TestAssemblyExecutorCallbackSink(_callbackClient);
            _objectContainer.RegisterInstanceAs(_callbackSink);
            var receiver = _objectContainer.Resolve<OutOfProcessTestAssemblyExecutorReceiver>();
            // The factory reports the port it chose through the out parameter; that port is posted
            // to the remote side only after the server has started listening.
            _executorRpcServer = _serverFactory.CreateExecutorServer(receiver, out var port);
            _executorRpcServer.StartInBackground(JsonConverters.AttachUsedConverters);
            _callbackClient.PostExecutorPort(port);

            return Result.Success();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // Managed members are released only on an explicit Dispose, because in the finalizer
            // those objects may already have been finalized.
            if (disposing)
            {
                _callbackRpcClient?.Dispose();
                _loggerRpcClient?.Dispose();
                _executorRpcServer?.Dispose();
                _loggerClient?.Dispose();
                _watchDogTimer?.Dispose();
                
                _callbackRpcClient = null;
                _callbackSink = null;
                _executorRpcServer = null;
                _loggerClient = null;
                _loggerRpcClient = null;
                _watchDogTimer = null;
            }

            _isDisposed = true;
        }
    }
}
