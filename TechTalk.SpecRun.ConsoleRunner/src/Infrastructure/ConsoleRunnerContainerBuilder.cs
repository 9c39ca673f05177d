using BoDi;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.ConsoleRunner.Converters;
using TechTalk.SpecRun.ConsoleRunner.Executors;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;
using TechTalk.SpecRun.Framework.Infrastructure.Extensions;

namespace TechTalk.SpecRun.ConsoleRunner.Infrastructure
{
    /// <summary>
    /// The common services plus what the console runner needs; later registrations win.
    /// </summary>
    public class ConsoleRunnerContainerBuilder
    {
        public IObjectContainer Build()
        {
            var container = CommonContainerBuilder.Create();
            // The log lines of the run, the activation message among them, go to the console too.
            container.RegisterConsoleTestLogger();
            container.Resolve<ILogger>().AttachTestLogger(container.Resolve<ITestLogger>());
            container.RegisterTypeAs<ProgramExecutor, IProgramExecutor>();
            container.RegisterTypeAs<ToolIntegrationConverter, IConverter<string, ToolIntegration>>();
            container.RegisterTypeAs<ConsoleRunnerEngineConfigurationProvider, IConsoleRunnerEngineConfigurationProvider>();
            container.RegisterTestRunServices();
            return container;
        }
    }
}
