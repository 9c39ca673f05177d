using BoDi;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestSuiteProviders;
using TechTalk.SpecRun.Framework.TestThreads;

namespace TechTalk.SpecRun.Framework.Infrastructure.Extensions
{
    /// <summary>
    /// What every program that runs tests (the console runner, the test adapter) registers beside
    /// the common services.
    /// </summary>
    public static class RunnerContainerExtensions
    {
        /// <summary>
        /// Returns the container so the registrations can be chained.
        /// </summary>
        public static IObjectContainer RegisterTestRunServices(this IObjectContainer objectContainer)
        {
            objectContainer.RegisterTypeAs<ProcessorCount, IProcessorCount>();
            objectContainer.RegisterTypeAs<TestProfileLoader, ITestProfileLoader>();
            // BoDi resolves one instance per container, so every consumer shares this parser and
            // must not call Parse concurrently.
            objectContainer.RegisterTypeAs<FilterExpressionParser, IFilterExpressionParser>();
            objectContainer.RegisterTypeAs<TestProfilePreparer, ITestProfilePreparer>();
            objectContainer.RegisterTypeAs<EnvironmentPreparer, IEnvironmentPreparer>();
            objectContainer.RegisterTypeAs<EnvironmentFacade, IEnvironment>();
            // TestProfilePreparer asks this rule whether to force a single test thread.
            objectContainer.RegisterTypeAs<NetCoreCanRunMultipleTestThreadsRule, ICanRunMultipleTestThreadsRule>();
            objectContainer.RegisterTypeAs<EffectiveExecutionModelSettingsCalculator, IEffectiveExecutionModelSettingsCalculator>();
            objectContainer.RegisterTypeAs<ExecutionContainerBuilder, IExecutionContainerBuilder>();
            objectContainer.RegisterTypeAs<ExecutionEngine, IExecutionEngine>();
            return objectContainer;
        }

        /// <summary>
        /// The services that build the test suite from an assembly are registered apart from the
        /// run services.
        /// </summary>
        public static IObjectContainer RegisterTestDiscovery(this IObjectContainer objectContainer)
        {
            objectContainer.RegisterTypeAs<TestHierarchyFactory, ITestHierarchyFactory>();
            objectContainer.RegisterTypeAs<ReferenceFactory, IReferenceFactory>();
            objectContainer.RegisterTypeAs<TaskExecutorFactory, ITaskExecutorFactory>();
            objectContainer.RegisterTypeAs<AssemblyMethodFinder, IAssemblyMethodFinder>();
            objectContainer.RegisterTypeAs<TestSuiteProvider, ITestSuiteProvider>();
            return objectContainer;
        }
    }
}
