using BoDi;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using SpecFlow.Plus.Shared;
using IOutputService = SpecFlow.Plus.Shared.Services.IOutputService;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestSuiteProviders;
using TechTalk.SpecRun.Framework.TestThreads;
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
            var container = Build(messageLogger);
            container.RegisterInstanceAs(discoveryContext);
            container.RegisterInstanceAs(testCaseDiscoverySink);
            container.RegisterTypeAs<VsTestTestCaseCollector, ITestCaseCollector>();
            container.RegisterTypeAs<TestHierarchyFactory, ITestHierarchyFactory>();
            container.RegisterTypeAs<ReferenceFactory, IReferenceFactory>();
            container.RegisterTypeAs<TaskExecutorFactory, ITaskExecutorFactory>();
            container.RegisterTypeAs<AssemblyMethodFinder, IAssemblyMethodFinder>();
            container.RegisterTypeAs<TestSuiteProvider, ITestSuiteProvider>();
            return container;
        }

        public IObjectContainer BuildForExecution(IRunContext runContext, IFrameworkHandle frameworkHandle)
        {
            var container = Build(frameworkHandle);
            container.RegisterInstanceAs(runContext);
            container.RegisterInstanceAs(frameworkHandle);
            container.RegisterTypeAs<TestExecutionContext, TestingContext>();
            container.RegisterTypeAs<SingleSourceTestExecutor, ISingleSourceTestExecutor>();
            container.RegisterTypeAs<SingleSourceTestExecutorContainerBuilder, ISingleSourceTestExecutorContainerBuilder>();
            container.RegisterTypeAs<CombineTestResultFactory, ICombineTestResultFactory>();
            container.RegisterTypeAs<EnvironmentPreparer, IEnvironmentPreparer>();
            container.RegisterTypeAs<ExecutionContainerBuilder, IExecutionContainerBuilder>();
            container.RegisterTypeAs<ExecutionEngine, IExecutionEngine>();
            return container;
        }

        private IObjectContainer Build(IMessageLogger messageLogger)
        {
            var container = CommonContainerBuilder.Create();
            container.RegisterInstanceAs(messageLogger);
            container.RegisterTypeAs<MessageLoggerOutputService, IOutputService>();
            container.RegisterTypeAs<MessageLoggerTestLogger, ITestLogger>();
            container.Resolve<ILogger>().AttachTestLogger(container.Resolve<ITestLogger>());
            container.RegisterTypeAs<ProcessorCount, IProcessorCount>();
            container.RegisterTypeAs<TestProfileLoader, ITestProfileLoader>();
            container.RegisterTypeAs<FilterExpressionParser, IFilterExpressionParser>();
            container.RegisterTypeAs<TestProfilePreparer, ITestProfilePreparer>();
            container.RegisterTypeAs<EnvironmentFacade, IEnvironment>();
            container.RegisterTypeAs<NetCoreCanRunMultipleTestThreadsRule, ICanRunMultipleTestThreadsRule>();
            container.RegisterTypeAs<EffectiveExecutionModelSettingsCalculator, IEffectiveExecutionModelSettingsCalculator>();
            container.RegisterTypeAs<TestProfileProvider, ITestProfileProvider>();
            container.RegisterTypeAs<SpecFlowPlusRunnerSourceValidator, ISpecFlowPlusRunnerSourceValidator>();
            container.RegisterTypeAs<ProcessInfoService, IProcessInfoService>();
            return container;
        }
    }
}
