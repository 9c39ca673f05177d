using BoDi;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.ConsoleRunner.Converters;
using TechTalk.SpecRun.ConsoleRunner.Executors;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestThreads;

namespace TechTalk.SpecRun.ConsoleRunner.Infrastructure
{
    /// <summary>
    /// The common services plus what the console runner needs; later registrations win.
    /// </summary>
    public class ConsoleRunnerContainerBuilder
    {
        public IObjectContainer Build()
        {
            var container = CommonContainerBuilder.Create();
            // The log lines of the run, the activation message among them, go to the console too.
            container.RegisterConsoleTestLogger();
            container.Resolve<ILogger>().AttachTestLogger(container.Resolve<ITestLogger>());
            container.RegisterTypeAs<ProgramExecutor, IProgramExecutor>();
            container.RegisterTypeAs<ToolIntegrationConverter, IConverter<string, ToolIntegration>>();
            container.RegisterTypeAs<ConsoleRunnerEngineConfigurationProvider, IConsoleRunnerEngineConfigurationProvider>();
            container.RegisterTypeAs<ProcessorCount, IProcessorCount>();
            container.RegisterTypeAs<TestProfileLoader, ITestProfileLoader>();
            container.RegisterTypeAs<FilterExpressionParser, IFilterExpressionParser>();
            container.RegisterTypeAs<TestProfilePreparer, ITestProfilePreparer>();
            container.RegisterTypeAs<EnvironmentPreparer, IEnvironmentPreparer>();
            container.RegisterTypeAs<EnvironmentFacade, IEnvironment>();
            container.RegisterTypeAs<NetCoreCanRunMultipleTestThreadsRule, ICanRunMultipleTestThreadsRule>();
            container.RegisterTypeAs<EffectiveExecutionModelSettingsCalculator, IEffectiveExecutionModelSettingsCalculator>();
            container.RegisterTypeAs<ExecutionContainerBuilder, IExecutionContainerBuilder>();
            container.RegisterTypeAs<ExecutionEngine, IExecutionEngine>();
            return container;
        }
    }
}
