using SpecFlow.Plus.Runner.Reporting.Templates;
using TechTalk.SpecRun.Framework.Configuration;

namespace SpecFlow.Plus.Runner.Reporting.Models
{
    /// <summary>
    /// One report to produce: its template, the file to write and how to treat an existing one.
    /// </summary>
    public class ReportConfigurationEntry
    {
        public IReportTemplateSource TemplateSource { get; set; }
        public string OutputFilePath { get; set; }
        public ExistingFileHandlingStrategy ExistingFileHandlingStrategy { get; set; }
        public string OutputCulture { get; set; }

        /// <summary>
        /// When set, the written report is copied to BaseFolder too.
        /// </summary>
        public bool CopyAlsoToBaseFolder { get; set; }
        public string BaseFolder { get; set; }
    }
}
