/*
 * Produces one report from a test run result and one configuration entry, returning either a
 * string or an error.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Shared.Models;
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.Generation
{
    public interface IReportGenerator
    {
        FSharpChoice<string, Error<string>> GenerateReport(TestRunResult testRunResult, ReportConfigurationEntry reportConfigurationEntry);
    }
}
