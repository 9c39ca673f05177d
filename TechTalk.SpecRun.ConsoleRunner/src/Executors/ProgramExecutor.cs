using System;
using BoDi;
using CommandLine;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.ConsoleRunner.Converters;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.ConsoleRunner.Executors
{
    /// <summary>
    /// Parses the verb and its options and runs the console runner engine. The exit code is 0
    /// only when the run's concluded result is a success; configuration errors are printed.
    /// </summary>
    public class ProgramExecutor : IProgramExecutor
    {
        public const int SuccessExitCode = 0;
        public const int FailureExitCode = 1;

        private readonly IObjectContainer _objectContainer;
        private readonly IConverter<string, ToolIntegration> _toolIntegrationConverter;
        private readonly IConsoleRunnerEngineConfigurationProvider _configurationProvider;
        private readonly IOutputService _outputService;

        public ProgramExecutor(IObjectContainer objectContainer, IConverter<string, ToolIntegration> toolIntegrationConverter,
            IConsoleRunnerEngineConfigurationProvider configurationProvider, IOutputService outputService)
        {
            _objectContainer = objectContainer;
            _toolIntegrationConverter = toolIntegrationConverter;
            _configurationProvider = configurationProvider;
            _outputService = outputService;
        }

        public int Run(string[] args)
        {
            // There are two verbs, run and buildserverrun. Any parse error, --help and --version
            // included, maps to the failure exit code; Parser.Default prints the help text itself.
            return Parser.Default.ParseArguments<RunParameters, BuildServerRunParameters>(args)
                .MapResult(
                    (RunParameters parameters) =>
                    {
                        // The parameters are stored before the engine is resolved and run, so
                        // anything reading the provider during the run sees them.
                        _configurationProvider.UseConfigurationFromRunParameters(parameters);
                        return RunEngine(engine => ConsoleRunnerEngine.FromArguments(engine, parameters, _toolIntegrationConverter));
                    },
                    (BuildServerRunParameters parameters) =>
                    {
                        _configurationProvider.UseConfigurationFromBuildServerRunParameters(parameters);
                        return RunEngine(engine => ConsoleRunnerEngine.FromArguments(engine, parameters, _toolIntegrationConverter));
                    },
                    errors => FailureExitCode);
        }

        private int RunEngine(Func<ConsoleRunnerEngine, ConsoleRunnerEngine> configure)
        {
            // Only Run is inside the try. A configuration exception thrown while the engine is
            // resolved or configured is not caught here.
            var engine = configure(_objectContainer.Resolve<ConsoleRunnerEngine>());
            try
            {
                engine.Run();
            }
            catch (SpecRunConfigurationException ex)
            {
                _outputService.WriteErrorLine(ex.Message);
                return FailureExitCode;
            }

            // Any concluded result whose group is not Success gives exit code 1.
            return engine.RunResult.GetGroup() == TestNodeResultTypeGroup.Success ? SuccessExitCode : FailureExitCode;
        }
    }
}
