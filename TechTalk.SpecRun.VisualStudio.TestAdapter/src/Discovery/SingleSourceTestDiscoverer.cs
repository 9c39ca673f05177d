/*
 * Discovers the tests in one source: sources the validator rejects are skipped, otherwise the
 * source's test profile is loaded into the shared discovery context, prepared, turned into a test
 * suite, and every item of its test sequence goes to the collector. The discovery context is
 * mutable state shared with the collector, so the profile loaded here is what later steps read
 * until another source is loaded.
 */
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestSuiteProviders;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Services;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Discovery
{
    public class SingleSourceTestDiscoverer
    {
        readonly TestDiscoveryContext _testDiscoveryContext;
        readonly ILogger _logger;
        readonly ITestProfilePreparer _testProfilePreparer;
        readonly ITestCaseCollector _testCaseCollector;
        readonly ITestSuiteProvider _testSuiteProvider;
        readonly ISpecFlowPlusRunnerSourceValidator _specFlowPlusRunnerSourceValidator;

        public SingleSourceTestDiscoverer(
            TestDiscoveryContext testDiscoveryContext,
            ILogger logger,
            ITestProfilePreparer testProfilePreparer,
            ITestCaseCollector testCaseCollector,
            ITestSuiteProvider testSuiteProvider,
            ISpecFlowPlusRunnerSourceValidator specFlowPlusRunnerSourceValidator)
        {
            _testDiscoveryContext = testDiscoveryContext;
            _logger = logger;
            _testProfilePreparer = testProfilePreparer;
            _testCaseCollector = testCaseCollector;
            _testSuiteProvider = testSuiteProvider;
            _specFlowPlusRunnerSourceValidator = specFlowPlusRunnerSourceValidator;
        }

        public void Discover(string source)
        {
            // Rejected sources produce no test cases and no log line, not even a zero count.
            if (_specFlowPlusRunnerSourceValidator.IsSpecFlowPlusTestCaseSource(source, _testDiscoveryContext.Settings) == false)
                return;

            // Loading must come first: preparation and suite creation both read TestProfile from
            // the context, which this call sets for the current source.
            _testDiscoveryContext.LoadTestProfile(source);
            _testProfilePreparer.PrepareTestProfile(_testDiscoveryContext.TestProfile);

            var testSuite = _testSuiteProvider.GetTestSuite(_testDiscoveryContext.TestProfile);
            int count = 0;

            foreach (var testItem in testSuite.GetTestSequence())
            {
                count++; 
                _testCaseCollector.SendTestCase(testItem, source);
            }

            // The count is the number of items sent to the collector, so an empty sequence logs
            // zero.
            _logger.Info($"SpecRun: discovered {count} from {source}");
        }
    }
}
