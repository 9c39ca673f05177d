/*
 * Supplies the report configuration entries that apply to a given test run result, as a read-only
 * collection.
 */
using System.Collections.Generic;
using SpecFlow.Plus.Runner.Reporting.Models;
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.ReportConfiguration
{
    public interface IReportConfigurationsProvider
    {
        IReadOnlyCollection<ReportConfigurationEntry> GetReportConfigurations(TestRunResult testRunResult);
    }
}
