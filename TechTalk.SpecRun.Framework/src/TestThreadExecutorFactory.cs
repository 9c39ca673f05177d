/*
 * Picks and builds the host that runs a test assembly for one test thread, based on the configured
 * execution model. BuildTestThreadExecutor logs the model and then hands off to one creator per
 * model. A model with no creator comes back as a failed result, not an exception. The in-process
 * and shared-domain creators let the deployment context's custom data replace the injected
 * app-domain manager. The out-of-process creator wires up an RPC-over-TCP stack and may change the
 * process-info provider on the out-of-process executor manager this factory holds.
 */
using SpecFlow.Plus.Shared.ResultModel;
using System;
using TechTalk.SpecRun.Framework.DeploymentSteps;
using TechTalk.SpecRun.Framework.Execution.InProcess;
using TechTalk.SpecRun.Framework.Execution.OutOfProc;
using TechTalk.SpecRun.Framework.Execution.OutOfProc.StreamJsonRPC;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using TechTalk.SpecRun.Framework.Execution.SharedAppDomain;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework
{
    public class TestThreadExecutorFactory : ITestThreadExecutorFactory
    {
        private readonly IAppDomainManager _appDomainManager;
        private readonly ISharedAppDomainHolder _sharedAppDomainHolder;
        /// <summary>
        /// Kept by reference, and GetOutProcExecutorManager may replace its ProcessInfoProvider, so
        /// that change reaches every other holder of this same instance.
        /// </summary>
        private readonly IOutProcExecutorManager _outProcExecutorManager;
        /// <summary>
        /// Used only for this factory's own log line; the logger passed into
        /// BuildTestThreadExecutor is the one the out-of-process host gets.
        /// </summary>
        private readonly ITestThreadLogger _testThreadLogger;

        public TestThreadExecutorFactory(
            IAppDomainManager appDomainManager,
            ISharedAppDomainHolder sharedAppDomainHolder,
            IOutProcExecutorManager outProcExecutorManager,
            ITestThreadLogger testThreadLogger)
        {
            _appDomainManager = appDomainManager;
            _sharedAppDomainHolder = sharedAppDomainHolder;
            _outProcExecutorManager = outProcExecutorManager;
            _testThreadLogger = testThreadLogger;
        }

        public IResult<ITestAssemblyExecutor> BuildTestThreadExecutor(
            ExecutionModelSettings executionModelSettings,
            DeploymentContext deploymentContext,
            ITestThreadLogger testThreadLogger)
        {
            // The log line is written before the switch, so an unsupported model is still
            // recorded.
            _testThreadLogger.Log($"Creating test assembly executor for execution model {executionModelSettings.Model}");
            switch (executionModelSettings.Model)
            {
                case TestExecutionModel.OutOfProc:
                    return CreateOutProcTestThreadExecutor(executionModelSettings, deploymentContext, testThreadLogger);

                case TestExecutionModel.InProc:
                    return CreateInProcAppDomainTestThreadExecutor(deploymentContext);

                case TestExecutionModel.SharedAppDomain:
                    return CreateSharedAppDomainTestThreadExecutor(deploymentContext);

                // A model value with no case above, for example one added to TestExecutionModel
                // later, yields a failure that wraps NotSupportedException, so callers must check
                // the result rather than catch.
                default:
                    return Result<ITestAssemblyExecutor>.Failure(
                        new NotSupportedException($"Execution model \"{executionModelSettings.Model}\" is not supported."));
            }
        }

        private TestExecutionConfiguration CreateTestExecutionConfiguration(Configuration.TestProfile testProfile)
        {
            return new TestExecutionConfiguration
            {
                IsDryRun = testProfile.ExecutionSettings.IsDryRun
            };
        }

        private IResult<ITestAssemblyExecutor> CreateSharedAppDomainTestThreadExecutor(DeploymentContext deploymentContext)
        {
            var appDomainManager = _appDomainManager;
            // An entry stored under the IAppDomainManager type key swaps in another manager for
            // this executor only; the cast throws InvalidCastException if the stored object is not
            // a manager, and the shared-domain holder always comes from this factory.
            if (deploymentContext.CustomData.TryGetValue(typeof(IAppDomainManager), out object appDomainManagerObject))
            {
                appDomainManager = (IAppDomainManager)appDomainManagerObject;
            }

            return Result<ITestAssemblyExecutor>.Success(
                new SharedAppDomainTestAssemblyExecutorHost(
                    appDomainManager,
                    _sharedAppDomainHolder));
        }

        private IResult<ITestAssemblyExecutor> CreateOutProcTestThreadExecutor(ExecutionModelSettings executionModelSettings, DeploymentContext deploymentContext, ITestThreadLogger testThreadLogger)
        {
            // The server and client halves of the RPC stack are built anew on each call, so two
            // out-of-process hosts created here share none of these objects.
            var rpcServerFactory = new SpecFlow.Plus.RPC.RpcServerFactory(
                new SpecFlow.Plus.RPC.RemoteRpcConnectionFactory(
                    new SpecFlow.Plus.RPC.JsonRpcFactory()));

            var portFinder = new SpecFlow.Plus.RPC.PortFinder(new SpecFlow.Plus.RPC.IPPropertiesProvider());

            // The unwrapped test logger goes to the TCP server and the host, so their messages
            // lack the thread prefix that TestThreadLogger.Log adds.
            var testLogger = testThreadLogger.GetTestLogger();
            var tcpServerFactory = new TcpServerFactory(rpcServerFactory, portFinder, testLogger);
            var tcpClientFactory = new TcpClientFactory(new SpecFlow.Plus.RPC.RpcClientFactory());

            return Result<ITestAssemblyExecutor>.Success(
                new OutOfProcessTestAssemblyExecutorHost(
                    executionModelSettings,
                    tcpServerFactory,
                    tcpClientFactory,
                    GetOutProcExecutorManager(deploymentContext, executionModelSettings),
                    testLogger));
        }

        private IResult<ITestAssemblyExecutor> CreateInProcAppDomainTestThreadExecutor(DeploymentContext deploymentContext)
        {
            var appDomainManager = _appDomainManager;
            // Same override as the shared-domain path: a manager stored in custom data under the
            // IAppDomainManager type wins over the injected one.
            if (deploymentContext.CustomData.TryGetValue(typeof(IAppDomainManager), out object appDomainManagerObject))
            {
                appDomainManager = (IAppDomainManager)appDomainManagerObject;
            }

            return Result<ITestAssemblyExecutor>.Success(
                new InProcAppDomainTestAssemblyExecutorHost(
                    appDomainManager));
        }

        /// <summary>
        /// Returns the injected manager on every path; custom data can only change its process-info
        /// provider, and that change stays in place for later calls.
        /// </summary>
        private IOutProcExecutorManager GetOutProcExecutorManager(DeploymentContext deploymentContext, ExecutionModelSettings executionModelSettings)
        {
            if (!deploymentContext.CustomData.TryGetValue(typeof(IOutProcExecutorProcessInfoProvider), out object outProcExecutorProcessInfoProviderObject))
            {
                return _outProcExecutorManager;
            }

            var outProcExecutorProcessInfoProvider = (IOutProcExecutorProcessInfoProvider)outProcExecutorProcessInfoProviderObject;
            // If the key holds null, the cast succeeds and this check keeps the current provider
            // rather than clearing it.
            if (outProcExecutorProcessInfoProvider != null)
            {
                _outProcExecutorManager.ProcessInfoProvider = outProcExecutorProcessInfoProvider;
            }

            return _outProcExecutorManager;
        }
    }
}
