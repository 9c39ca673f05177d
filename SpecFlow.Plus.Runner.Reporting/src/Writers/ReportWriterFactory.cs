using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Configuration;

namespace SpecFlow.Plus.Runner.Reporting.Writers
{
    /// <summary>
    /// IncrementFilename keeps an existing report and numbers the new one; otherwise (Overwrite, and
    /// Default) the report replaces the file.
    /// </summary>
    public class ReportWriterFactory : IReportWriterFactory
    {
        private readonly IFileSystemService _fileSystemService;

        public ReportWriterFactory(IFileSystemService fileSystemService)
        {
            _fileSystemService = fileSystemService;
        }

        public IReportWriter FromReportConfigurationEntry(ReportConfigurationEntry reportConfigurationEntry)
        {
            return new FileReportWriter(_fileSystemService,
                reportConfigurationEntry.ExistingFileHandlingStrategy == ExistingFileHandlingStrategy.IncrementFilename);
        }
    }
}
