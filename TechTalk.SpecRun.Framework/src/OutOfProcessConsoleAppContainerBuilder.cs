/*
 * Builds the dependency container for the out-of-process executor, starting from the common
 * container and adding its services. These include the console test logger, RPC client and server
 * factories over TCP, the environment facade and preparer, the port finder, the remote runner
 * connection, the parent-process watchdog and assembly load contexts. Two objects created by the
 * caller are registered as instances rather than types, so everything resolved from this container
 * shares them with ExecutorMainLoop.
 */
using BoDi;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using TechTalk.SpecRun.Framework.FrameworkDependent;
using TechTalk.SpecRun.Framework.Services;

namespace TechTalk.SpecRun.Framework
{
    public class OutOfProcessConsoleAppContainerBuilder
    {
        public IObjectContainer BuildContainer(RemoteRunnerInfo remoteRunnerInfo,
            ExecutorMainLoopMutex executorMainLoopMutex)
        {
            var container = CommonContainerBuilder.Create();

            // The mutex object that ExecutorMainLoop blocks on and releases; any resolved service
            // that depends on it gets this same object.
            container.RegisterInstanceAs(executorMainLoopMutex);
            container.RegisterTypeAs<global::SpecFlow.Plus.Shared.Services.Logging.ConsoleLogger, ITestLogger>();
            container.RegisterTypeAs<TestAssemblyExecutorFactory, ITestAssemblyExecutorFactory>();
            container.RegisterTypeAs<CurrentExecutionModelSettings, ICurrentExecutionModelSettings>();
            container.RegisterTypeAs<EnvironmentFacade, IEnvironment>();
            container.RegisterTypeAs<EnvironmentPreparer, IEnvironmentPreparer>();
            container.RegisterTypeAs<RpcClientFactory, IRpcClientFactory>();
            container.RegisterTypeAs<RpcServerFactory, IRpcServerFactory>();
            container.RegisterTypeAs<TcpClientFactory, IClientFactory>();
            container.RegisterTypeAs<TcpServerFactory, IServerFactory>();
            container.RegisterTypeAs<PortFinder, IPortFinder>();
            container.RegisterTypeAs<IPPropertiesProvider, IIPPropertiesProvider>();
            container.RegisterTypeAs<RemoteRpcConnectionFactory, IRemoteRpcConnectionFactory>();
            container.RegisterTypeAs<JsonRpcFactory, IJsonRpcFactory>();
            // Carries the runner's pid and ports; ParentProcessWatchDog takes it through its
            // constructor to know which process to poll.
            container.RegisterInstanceAs(remoteRunnerInfo);
            container.RegisterTypeAs<RemoteRunnerInstance, IRemoteRunnerInstance>();
            container.RegisterTypeAs<ParentProcessWatchDog, IParentProcessWatchDog>();
            container.RegisterTypeAs<AssemblyLoadContextFactory, IAssemblyLoadContextFactory>();

            return container;
        }
    }
}
