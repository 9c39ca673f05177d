/*
 * Reports a test run result, returning whether reporting succeeded.
 */
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.TestRunResultReporting
{
    public interface ITestRunResultReporter
    {
        bool ReportResult(TestRunResult testRunResult);
    }
}
