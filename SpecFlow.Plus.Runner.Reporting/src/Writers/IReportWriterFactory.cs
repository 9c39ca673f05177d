/*
 * Chooses the report writer to use for a given report configuration entry.
 */
using SpecFlow.Plus.Runner.Reporting.Models;

namespace SpecFlow.Plus.Runner.Reporting.Writers
{
    public interface IReportWriterFactory
    {
        IReportWriter FromReportConfigurationEntry(ReportConfigurationEntry reportConfigurationEntry);
    }
}
