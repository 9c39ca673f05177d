/*
 * Builds a report output filename from an output folder and a name.
 */
namespace SpecFlow.Plus.Runner.Reporting.ReportConfiguration
{
    public interface IReportOutputFilenameGenerator
    {
        string Get(string outputFolder, string outputName);
    }
}
