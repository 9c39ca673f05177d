using BoDi;
using SpecFlow.Plus.Runner.Reporting.Executors;
using SpecFlow.Plus.Runner.Reporting.Generation;
using SpecFlow.Plus.Runner.Reporting.ProgramFacades;
using SpecFlow.Plus.Runner.Reporting.ProgramParameters;
using SpecFlow.Plus.Runner.Reporting.Rendering;
using SpecFlow.Plus.Runner.Reporting.ReportConfiguration;
using SpecFlow.Plus.Runner.Reporting.ResourceProviders;
using SpecFlow.Plus.Runner.Reporting.Templates;
using SpecFlow.Plus.Runner.Reporting.TestRunResultLoading;
using SpecFlow.Plus.Runner.Reporting.TestRunResultReporting;
using SpecFlow.Plus.Runner.Reporting.Translation;
using SpecFlow.Plus.Runner.Reporting.Writers;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;
using JsonNetSerializer = TechTalk.SpecRun.Framework.Services.JsonNetSerializer;

namespace SpecFlow.Plus.Runner.Reporting.Infrastructure
{
    /// <summary>
    /// The common services plus the report program's; its log goes to the console.
    /// </summary>
    public class ReportingContainerBuilder
    {
        public IObjectContainer Build()
        {
            // The report program's registrations go on top of the common container that both
            // programs share.
            var container = CommonContainerBuilder.Create();
            // The console test logger must be registered before it is resolved and attached on the
            // next line. After that, the program's log messages reach the console.
            container.RegisterConsoleTestLogger();
            container.Resolve<ILogger>().AttachTestLogger(container.Resolve<ITestLogger>());
            // These registrations only map interfaces to types. Instances are built when first
            // resolved, so the order of the lines below does not matter.
            container.RegisterTypeAs<ProgramFacade, IProgramFacade>();
            container.RegisterTypeAs<GenerateExecutor, IExecutor<GenerateParameters>>();
            container.RegisterTypeAs<TestRunResultLoader, ITestRunResultLoader>();
            container.RegisterTypeAs<TestRunResultMapper, IMapper<TestRunResultDto, TestRunResult>>();
            // The alias picks the framework's Json.NET serializer, which the loader uses to read
            // the run result file.
            container.RegisterTypeAs<JsonNetSerializer, IJsonSerializer>();
            container.RegisterTypeAs<TestRunResultReporter, ITestRunResultReporter>();
            container.RegisterTypeAs<ReportConfigurationsProvider, IReportConfigurationsProvider>();
            container.RegisterTypeAs<ReportOutputFilenameGenerator, IReportOutputFilenameGenerator>();
            container.RegisterTypeAs<ReportTemplateSourceFactory, IReportTemplateSourceFactory>();
            container.RegisterTypeAs<ManifestResourceProvider, IManifestResourceProvider>();
            container.RegisterTypeAs<ReportGenerator, IReportGenerator>();
            container.RegisterTypeAs<ReportRenderer, IReportRenderer>();
            container.RegisterTypeAs<ReportWriterFactory, IReportWriterFactory>();
            container.RegisterTypeAs<Translator, ITranslator>();
            return container;
        }
    }
}
