using SpecFlow.Plus.Runner.Reporting.Generation;
using SpecFlow.Plus.Runner.Reporting.ReportConfiguration;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Reporting;

namespace SpecFlow.Plus.Runner.Reporting.TestRunResultReporting
{
    /// <summary>
    /// Generates one report per configuration entry; each written report is added to the result's
    /// Reports and its path printed for the runner.
    /// </summary>
    public class TestRunResultReporter : ITestRunResultReporter
    {
        private readonly IReportConfigurationsProvider _reportConfigurationsProvider;
        private readonly IReportGenerator _reportGenerator;
        private readonly ILogger _logger;

        public TestRunResultReporter(IReportConfigurationsProvider reportConfigurationsProvider, IReportGenerator reportGenerator, ILogger logger)
        {
            _reportConfigurationsProvider = reportConfigurationsProvider;
            _reportGenerator = reportGenerator;
            _logger = logger;
        }

        /// <summary>
        /// True only when every configuration entry was written. With no entries at all it is true.
        /// </summary>
        public bool ReportResult(TestRunResult testRunResult)
        {
            var allReported = true;
            foreach (var reportConfigurationEntry in _reportConfigurationsProvider.GetReportConfigurations(testRunResult))
            {
                var report = _reportGenerator.GenerateReport(testRunResult, reportConfigurationEntry);
                // A failed report is logged and skipped, and the remaining entries are still
                // generated. Only the return value records the failure.
                if (report.IsError(out var message))
                {
                    _logger.Error(message);
                    allReported = false;
                    continue;
                }

                var reportPath = report.GetValueChoice();
                // This adds to the same result object that later entries receive, so a later
                // report is handed the earlier paths already listed.
                testRunResult.Reports.Add(new ReportOutput { ReportPathAndFileName = reportPath });
                _logger.Info(ReportOutput.ReportFileGeneratedMessage + reportPath);
            }

            return allReported;
        }
    }
}
