using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// The state shared by the parts of one discovery or run: the adapter settings from the run
    /// settings, the profile of the source at hand and the test case provider.
    /// </summary>
    public abstract class TestingContext : ITestingContext
    {
        private readonly ILogger _logger;
        private readonly ITestProfileProvider _testProfileProvider;

        protected TestingContext(IDiscoveryContext discoveryContext, ILogger logger, ITestProfileProvider testProfileProvider,
            IExecutionEnvironment executionEnvironment)
        {
            _logger = logger;
            _testProfileProvider = testProfileProvider;
            ExecutionEnvironment = executionEnvironment;
            Settings = testProfileProvider.GetSettings(discoveryContext);
            TestCaseProvider = new VsTestCaseProvider();
        }

        public IExecutionEnvironment ExecutionEnvironment { get; }

        /// <summary>
        /// Null where no vstest filter applies.
        /// </summary>
        public TfsTestFilterProvider TfsTestFilterProvider { get; protected set; }

        public SpecRunVsTestAdapterSettings Settings { get; }

        /// <summary>
        /// The profile of the source last loaded by LoadTestProfile.
        /// </summary>
        public TestProfile TestProfile { get; private set; }

        public IVsTestCaseProvider TestCaseProvider { get; }

        public void LoadTestProfile(string testAssemblyPath)
        {
            TestProfile = _testProfileProvider.GetTestProfile(testAssemblyPath, this);
            _logger.Debug($"SpecRun: test profile '{TestProfile.Name}' for {testAssemblyPath}");
        }
    }
}
