/*
 * Creates report template sources from a configured template with its test profile, from a file
 * path, or from a resource name.
 */
using TechTalk.SpecRun.Framework.Configuration;

namespace SpecFlow.Plus.Runner.Reporting.Templates
{
    public interface IReportTemplateSourceFactory
    {
        IReportTemplateSource FromReportTemplate(ReportTemplate reportTemplate, TestProfile testProfile);
        IReportTemplateSource FromFilePath(string filePath);
        IReportTemplateSource FromResourceName(string resourceName);
    }
}
