using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Runner.Reporting.Templates;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.ReportConfiguration
{
    /// <summary>
    /// One entry per Report/Template of the run's profile, or one for the profile's reportTemplate
    /// (the default template when unset) when it names none; none when the profile disables
    /// reports. A template without outputName writes to the run's report file name.
    /// </summary>
    public class ReportConfigurationsProvider : IReportConfigurationsProvider
    {
        private readonly IReportTemplateSourceFactory _reportTemplateSourceFactory;
        private readonly IReportOutputFilenameGenerator _reportOutputFilenameGenerator;

        public ReportConfigurationsProvider(IReportTemplateSourceFactory reportTemplateSourceFactory,
            IReportOutputFilenameGenerator reportOutputFilenameGenerator)
        {
            _reportTemplateSourceFactory = reportTemplateSourceFactory;
            _reportOutputFilenameGenerator = reportOutputFilenameGenerator;
        }

        public IReadOnlyCollection<ReportConfigurationEntry> GetReportConfigurations(TestRunResult testRunResult)
        {
            var testProfile = testRunResult.Configuration;
            var reportSettings = testProfile.ReportSettings;
            if (reportSettings.DisableGeneration)
            {
                return new ReportConfigurationEntry[0];
            }

            var settings = testProfile.TestProfileSettings;
            var templates = reportSettings.Templates.Any()
                ? reportSettings.Templates
                : new List<ReportTemplate> { new ReportTemplate { InputName = settings.ReportTemplate } };
            // As the console runner names it when no report file is given.
            var defaultOutputName = testRunResult.ReportFileNameParameter ?? settings.ProjectName + "_" + settings.Name + "_"
                + testRunResult.ExecutionTime.StartTime.ToString("s", CultureInfo.InvariantCulture).Replace(":", "") + ".html";

            return templates.Select(template => new ReportConfigurationEntry
            {
                TemplateSource = _reportTemplateSourceFactory.FromReportTemplate(template, testProfile),
                OutputFilePath = _reportOutputFilenameGenerator.Get(settings.OutputFolder ?? settings.BaseFolder, template.OutputName ?? defaultOutputName),
                ExistingFileHandlingStrategy = template.ExistingFileHandlingStrategy,
                OutputCulture = template.OutputCulture,
                CopyAlsoToBaseFolder = reportSettings.CopyAlsoToBaseFolder,
                BaseFolder = settings.BaseFolder
            }).ToList();
        }
    }
}
