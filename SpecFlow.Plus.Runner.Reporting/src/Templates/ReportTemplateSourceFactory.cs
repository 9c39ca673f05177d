using System.IO;
using SpecFlow.Plus.Runner.Reporting.ResourceProviders;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Configuration;

namespace SpecFlow.Plus.Runner.Reporting.Templates
{
    /// <summary>
    /// A template names a file, relative to the profile's base folder, or else a template that
    /// ships in this program; one without a name is the default template.
    /// </summary>
    public class ReportTemplateSourceFactory : IReportTemplateSourceFactory
    {
        public const string DefaultTemplateResourceName = "ReportTemplate.html";

        private readonly IFileSystemService _fileSystemService;
        private readonly IManifestResourceProvider _manifestResourceProvider;

        public ReportTemplateSourceFactory(IFileSystemService fileSystemService, IManifestResourceProvider manifestResourceProvider)
        {
            _fileSystemService = fileSystemService;
            _manifestResourceProvider = manifestResourceProvider;
        }

        public IReportTemplateSource FromReportTemplate(ReportTemplate reportTemplate, TestProfile testProfile)
        {
            // A null, empty or whitespace-only name means the template built into this program.
            if (string.IsNullOrWhiteSpace(reportTemplate.InputName))
            {
                return FromResourceName(DefaultTemplateResourceName);
            }

            // A null base folder leaves the name relative to the working directory. A rooted name
            // makes Path.Combine ignore the base folder, as in C:\t\r.html.
            var filePath = Path.Combine(testProfile.TestProfileSettings.BaseFolder ?? "", reportTemplate.InputName);
            // A name with no file behind it is looked up as an embedded resource instead. This
            // method reports no error either way.
            return _fileSystemService.FileExists(filePath) ? FromFilePath(filePath) : FromResourceName(reportTemplate.InputName);
        }

        public IReportTemplateSource FromFilePath(string filePath)
        {
            return new FileReportTemplateSource(filePath, _fileSystemService);
        }

        public IReportTemplateSource FromResourceName(string resourceName)
        {
            return new ResourceReportTemplateSource(resourceName, _manifestResourceProvider);
        }
    }
}
