/*
 * Runs an explicit set of test cases by grouping them by source, so each assembly runs once with a
 * filter matching any of its selected test paths. For example, cases A1 and A2 from a.dll and B1
 * from b.dll give two runs: a.dll with an OR of two path filters, then b.dll with one.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Execution
{
    public class MultiTestCaseTestExecutor : IMultiSourceTestExecutor
    {
        readonly ILogger _logger;
        readonly MultiTestCaseTestExecutorConfiguration _configuration;
        readonly ISingleSourceTestExecutor _singleSourceTestExecutor;
        /// <summary>
        /// Checked only between groups; a group already running is stopped solely through the
        /// executor's own Cancel.
        /// </summary>
        volatile bool _cancelled;

        public MultiTestCaseTestExecutor(ILogger logger, MultiTestCaseTestExecutorConfiguration configuration,
            ISingleSourceTestExecutor singleSourceTestExecutor)
        {
            _logger = logger;
            _configuration = configuration;
            _singleSourceTestExecutor = singleSourceTestExecutor;
        }

        public void Run()
        {
            _logger.Debug("RunTests with TestCases");
            TestProcess.DumpProcessInfo(_logger);

            // GroupBy keeps groups in the order in which each source first appears among the test
            // cases.
            foreach (var group in _configuration.TestCasesToTest.GroupBy(t => t.Source))
            {
                if (_cancelled)
                    break;
                var source = group.Key;
                var filter = CreateFilter(group.Select(VsTestCaseProvider.GetTestPath));
                _singleSourceTestExecutor.Run(source, filter);
            }
        }

        /// <summary>
        /// Forwards cancellation to the single executor shared by every source group; no later
        /// group starts.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
            _singleSourceTestExecutor.Cancel();
        }

        public FilterItem CreateFilter(IEnumerable<string> testPaths)
        {
            // ToList builds every path filter now, so the OR filter holds a fixed list rather than
            // a lazy query.
            return new MultipleOrFilter(testPaths.Select(CreateTestPathFilter).ToList());
        }

        public FilterItem CreateTestPathFilter(string path)
        {
            return new FastTestPathFilter() {Path = path};
        }
    }
}
