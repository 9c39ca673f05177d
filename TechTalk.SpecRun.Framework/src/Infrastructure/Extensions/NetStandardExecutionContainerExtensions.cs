using System.Runtime.InteropServices;
using BoDi;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.FrameworkDependent;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;
using TechTalk.SpecRun.Framework.Results.Reporting;
using TechTalk.SpecRun.Framework.Results.Serialization;
using TechTalk.SpecRun.Framework.Services;
using static SpecFlow.Plus.Shared.CommonContainerBuilder;

namespace TechTalk.SpecRun.Framework.Infrastructure.Extensions
{
    public static class NetStandardExecutionContainerExtensions
    {
        public static IObjectContainer RegisterAppDomainManager(this IObjectContainer objectContainer)
        {
            objectContainer.RegisterTypeAs<AssemblyLoadContextFactory, IAssemblyLoadContextFactory>();
            // The load-context manager is registered as the IAppDomainManager implementation, so
            // code asking for an app domain manager gets assembly-load-context isolation on this
            // runtime.
            objectContainer.RegisterTypeAs<AssemblyLoadContextManager, IAppDomainManager>();
            return objectContainer;
        }

        public static IObjectContainer RegisterExecutionResultPublisher(this IObjectContainer objectContainer)
        {
            // Live publishing is switched off by registering the disabled publisher.
            objectContainer.RegisterTypeAs<DisabledExecutionResultPublisher, IExecutionResultPublisher>();
            return objectContainer;
        }

        public static IObjectContainer RegisterReporting(this IObjectContainer objectContainer)
        {
            // What the reporter needs: the result DTO mappers, JSON, and the start of the report
            // program, directly on Windows and under mono elsewhere.
            objectContainer.RegisterTypeAs<TestRunResultDtoMapper, IMapper<TestRunResult, TestRunResultDto>>();
            objectContainer.RegisterTypeAs<TestRunResultSummaryDtoMapper, IMapper<TestRunResultSummary, TestRunResultSummaryDto>>();
            objectContainer.RegisterTypeAs<ReportOutputDtoMapper, IMapper<ReportOutput, ReportOutputDto>>();
            objectContainer.RegisterTypeAs<TestThreadResultDtoMapper, IMapper<TestThreadResult, TestThreadResultDto>>();
            objectContainer.RegisterTypeAs<TestItemResultDtoMapper, IMapper<TestItemResult, TestItemResultDto>>();
            objectContainer.RegisterTypeAs<TestNodeResultDtoMapper, IMapper<TestNodeResult, TestNodeResultDto>>();
            objectContainer.RegisterTypeAs<TraceEventDtoMapper, IMapper<Tracing.TraceEvent, TraceEventDto>>();
            objectContainer.RegisterTypeAs<JsonNetSerializer, IJsonSerializer>();
            objectContainer.RegisterTypeAs<ReportingExePathProvider, IReportingExePathProvider>();
            objectContainer.RegisterTypeAs<CommandLineArgumentBuilderFactory, ICommandLineArgumentBuilderFactory>();
            objectContainer.RegisterTypeAs<ShouldDebugChildProcessesRule, IShouldDebugChildProcessesRule>();
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                objectContainer.RegisterTypeAs<NetFxReportingProgramStartInfoProvider, IReportingProgramStartInfoProvider>();
            else
                objectContainer.RegisterTypeAs<MonoReportingProgramStartInfoProvider, IReportingProgramStartInfoProvider>();
            // Registered as a single instance so the whole run shares one external-process
            // reporter.
            return objectContainer.RegisterTypeSingleInstance<ExternalProcessTestRunResultReporter, ITestRunResultReporter>();
        }
    }
}
