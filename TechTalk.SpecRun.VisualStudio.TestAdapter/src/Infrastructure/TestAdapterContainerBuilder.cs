using BoDi;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using SpecFlow.Plus.Shared;
using IOutputService = SpecFlow.Plus.Shared.Services.IOutputService;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Infrastructure.Extensions;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Discovery;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Execution;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Services;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;
using TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure
{
    /// <summary>
    /// The common services plus what the adapter needs, for one vstest call; later registrations
    /// win. Log lines, the activation message among them, go to vstest's message logger.
    /// </summary>
    public class TestAdapterContainerBuilder
    {
        public IObjectContainer BuildForDiscovery(IDiscoveryContext discoveryContext, IMessageLogger messageLogger, ITestCaseDiscoverySink testCaseDiscoverySink)
        {
            // Discovery has no framework handle, so the plain message logger carries the log
            // lines.
            var container = Build(messageLogger);
            container.RegisterInstanceAs(discoveryContext);
            container.RegisterInstanceAs(testCaseDiscoverySink);
            container.RegisterTypeAs<VsTestTestCaseCollector, ITestCaseCollector>();
            container.RegisterTestDiscovery();
            return container;
        }

        public IObjectContainer BuildForExecution(IRunContext runContext, IFrameworkHandle frameworkHandle)
        {
            // The framework handle doubles as the message logger, so log lines and results go
            // through the same handle.
            var container = Build(frameworkHandle);
            container.RegisterInstanceAs(runContext);
            container.RegisterInstanceAs(frameworkHandle);
            // TestingContext resolves to TestExecutionContext only in an execution container.
            container.RegisterTypeAs<TestExecutionContext, TestingContext>();
            container.RegisterTypeAs<SingleSourceTestExecutor, ISingleSourceTestExecutor>();
            container.RegisterTypeAs<SingleSourceTestExecutorContainerBuilder, ISingleSourceTestExecutorContainerBuilder>();
            container.RegisterTypeAs<CombineTestResultFactory, ICombineTestResultFactory>();
            return container;
        }

        private IObjectContainer Build(IMessageLogger messageLogger)
        {
            var container = CommonContainerBuilder.Create();
            container.RegisterInstanceAs(messageLogger);
            container.RegisterTypeAs<MessageLoggerOutputService, IOutputService>();
            container.RegisterTypeAs<MessageLoggerTestLogger, ITestLogger>();
            // The common logger forwards to vstest from here on. Both are resolved now, so these
            // instances stay for the container's life.
            container.Resolve<ILogger>().AttachTestLogger(container.Resolve<ITestLogger>());
            container.RegisterTestRunServices();
            container.RegisterTypeAs<TestProfileProvider, ITestProfileProvider>();
            container.RegisterTypeAs<SpecFlowPlusRunnerSourceValidator, ISpecFlowPlusRunnerSourceValidator>();
            container.RegisterTypeAs<ProcessInfoService, IProcessInfoService>();
            return container;
        }
    }
}
