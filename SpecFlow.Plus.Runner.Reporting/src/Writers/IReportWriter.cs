/*
 * Writes rendered report content for a configuration entry, returning either a string or an error.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Runner.Reporting.Writers
{
    public interface IReportWriter
    {
        FSharpChoice<string, Error<string>> WriteReport(ReportConfigurationEntry reportConfigurationEntry, string content);
    }
}
