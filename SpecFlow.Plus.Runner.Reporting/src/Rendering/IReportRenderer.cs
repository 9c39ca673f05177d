/*
 * Renders report content from a test run result and a configuration entry, giving either the
 * rendered string or an error.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Shared.Models;
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.Rendering
{
    public interface IReportRenderer
    {
        FSharpChoice<string, Error<string>> RenderReport(
            TestRunResult testRunResult, ReportConfigurationEntry reportConfigurationEntry);
    }
}
