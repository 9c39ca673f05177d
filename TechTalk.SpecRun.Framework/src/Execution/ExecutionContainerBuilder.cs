using BoDi;
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution.OutOfProc;
using TechTalk.SpecRun.Framework.Execution.SharedAppDomain;
using TechTalk.SpecRun.Framework.Infrastructure.Extensions;
using TechTalk.SpecRun.Framework.Logging;

namespace TechTalk.SpecRun.Framework.Execution
{
    /// <summary>
    /// The container of one run: the parent's services plus the run's profile, logger and tracer,
    /// discovery, the test threads and how they execute, reporting and publishing.
    /// </summary>
    public class ExecutionContainerBuilder : IExecutionContainerBuilder
    {
        public IObjectContainer CreateContainer(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer)
        {
            // This is a child of the parent container, so a service not registered here resolves
            // from the parent. A registration here wins for this run only.
            var container = new ObjectContainer(parentObjectContainer);
            container.RegisterInstanceAs(testProfile);
            container.RegisterInstanceAs(executionConfiguration);
            // Services that resolve ITestLogger in this container log through the run's configured
            // logger.
            container.RegisterInstanceAs<ITestLogger>(executionConfiguration.Logger);
            container.RegisterInstanceAs<ITestRunTracerBroker>(new TestRunTracerBroker(executionConfiguration.TestRunTracer));
            container.RegisterTestDiscovery();
            container.RegisterTypeAs<TestThreadLoggerFactory, ITestThreadLoggerFactory>();
            container.RegisterTypeAs<TestExecutionConfigurationFactory, ITestExecutionConfigurationFactory>();
            container.RegisterTypeAs<TestThreadFactory, ITestThreadFactory>();
            // Type registrations are created on first resolve, with one instance per container.
            // Each run therefore gets its own app domain holder and executor manager.
            container.RegisterTypeAs<SharedAppDomainHolder, ISharedAppDomainHolder>();
            container.RegisterTypeAs<OutProcExecutorManager, IOutProcExecutorManager>();
            container.RegisterTypeAs<OutProcExecutorProcessInfoProvider, IOutProcExecutorProcessInfoProvider>();
            container.RegisterTypeAs<DotNetCoreLocator, IDotNetCoreLocator>();
            container.RegisterAppDomainManager();
            container.RegisterExecutionResultPublisher();
            container.RegisterReporting();
            return container;
        }
    }
}
