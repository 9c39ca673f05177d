using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Activation;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Services;
using TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Execution
{
    /// <summary>
    /// Runs the tests of one source that match the filter (all when it is null) with the source's
    /// profile, through the execution engine and so past its licence check, and reports them to
    /// vstest. A source that is not this runner's is skipped.
    /// </summary>
    public class SingleSourceTestExecutor : ISingleSourceTestExecutor
    {
        private readonly TestingContext _testingContext;
        private readonly IFrameworkHandle _frameworkHandle;
        private readonly ITimeService _timeService;
        private readonly ISpecFlowPlusRunnerSourceValidator _specFlowPlusRunnerSourceValidator;
        private readonly ITestProfilePreparer _testProfilePreparer;
        private readonly IEnvironmentPreparer _environmentPreparer;
        private readonly ICombineTestResultFactory _combineTestResultFactory;
        private readonly ISingleSourceTestExecutorContainerBuilder _containerBuilder;
        /// <summary>
        /// Set anew by each Run, so Cancel reaches only the latest run. Before the first Run it is
        /// null, and Cancel then does nothing.
        /// </summary>
        private VsTestTracer _tracer;

        public SingleSourceTestExecutor(TestingContext testingContext, IFrameworkHandle frameworkHandle, ITimeService timeService,
            ISpecFlowPlusRunnerSourceValidator specFlowPlusRunnerSourceValidator, ITestProfilePreparer testProfilePreparer,
            IEnvironmentPreparer environmentPreparer, ICombineTestResultFactory combineTestResultFactory,
            ISingleSourceTestExecutorContainerBuilder containerBuilder)
        {
            _testingContext = testingContext;
            _frameworkHandle = frameworkHandle;
            _timeService = timeService;
            _specFlowPlusRunnerSourceValidator = specFlowPlusRunnerSourceValidator;
            _testProfilePreparer = testProfilePreparer;
            _environmentPreparer = environmentPreparer;
            _combineTestResultFactory = combineTestResultFactory;
            _containerBuilder = containerBuilder;
        }

        public void Run(string source, FilterItem filter)
        {
            // For another runner's source no profile is loaded and nothing is reported.
            if (!_specFlowPlusRunnerSourceValidator.IsSpecFlowPlusTestCaseSource(source, _testingContext.Settings))
                return;

            _testingContext.LoadTestProfile(source);
            var testProfile = _testingContext.TestProfile;
            // The profile is prepared first. The caller's filter is then combined with the
            // profile's own filter rather than put in its place.
            _testProfilePreparer.PrepareTestProfile(testProfile);
            if (filter != null)
            {
                testProfile.FilterConfiguration.Filter = FilterItem.Combine(testProfile.FilterConfiguration.Filter, filter);
            }

            // Each Run gets a new tracer, and it combines results as the profile's VsTest settings
            // say.
            _tracer = new VsTestTracer(_frameworkHandle, _testingContext.TestCaseProvider, source, _combineTestResultFactory.NewFromTestSettings(testProfile.VsTestSettings));
            var executionConfiguration = new TestRunExecutionConfiguration
            {
                TestRunTracer = _tracer,
                Logger = new NullLogger(_timeService),
                BuildServerMode = _testingContext.ExecutionEnvironment.RunsInBuildServer,
                ExecutionEnviroment = "VSTest"
            };
            // The container and the logger are disposed when the suite ends, also when the licence
            // check throws.
            using (var container = _containerBuilder.Build(_tracer))
            using (executionConfiguration.Logger)
            {
                // This runs outside the try, so a failure while preparing the output folder
                // reaches the caller, not the licence message.
                _environmentPreparer.InitializeEnvironment(testProfile.TestProfileSettings.OutputFolder, testProfile.TestProfileSettings.UniqueId);
                try
                {
                    container.Resolve<IExecutionEngine>().ExecuteTestSuite(testProfile, executionConfiguration, container);
                }
                catch (ActivationException)
                {
                    // Only an ActivationException becomes a vstest error message. Any other
                    // exception from the engine propagates.
                    _frameworkHandle.SendMessage(TestMessageLevel.Error, $"SpecRun: the tests of {source} did not run: the licence check failed.");
                }
            }
        }

        public void Cancel()
        {
            _tracer?.Cancel();
        }
    }
}
