/*
 * Holds a fixed snapshot of the runner settings and provides a provider that builds it from either
 * kind of parsed command-line parameters. The two Use methods map their parameters the same way as
 * the matching ConsoleRunnerEngine.FromArguments overloads. The provider keeps only the most
 * recent configuration, and GetConfiguration returns null until one of them has been called.
 */
#nullable enable
using TechTalk.SpecRun.ConsoleRunner.Converters;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;

namespace TechTalk.SpecRun.ConsoleRunner
{
    /// <summary>
    /// All values are fixed at construction through getter-only properties.
    /// </summary>
    public class ConsoleRunnerEngineConfiguration
    {
        public ConsoleRunnerEngineConfiguration(string? target, string? baseFolder, string? outputFolder, string? logFile,
            string? reportFile,
            string? filter, bool buildServerMode, ToolIntegration toolIntegration, bool shouldWaitForDebuggerToAttach)
        {
            Target = target;
            BaseFolder = baseFolder;
            OutputFolder = outputFolder;
            LogFile = logFile;
            ReportFile = reportFile;
            Filter = filter;
            BuildServerMode = buildServerMode;
            ToolIntegration = toolIntegration;
            ShouldWaitForDebuggerToAttach = shouldWaitForDebuggerToAttach;
        }
        public string? Target { get; }

        public string? BaseFolder { get; }
        public string? OutputFolder { get; }
        public string? LogFile { get; }
        public string? ReportFile { get; }
        public string? Filter { get; }
        public bool BuildServerMode { get; }
        public ToolIntegration ToolIntegration { get; }
        
        public bool ShouldWaitForDebuggerToAttach { get; }
    }

    public class ConsoleRunnerEngineConfigurationProvider : IConsoleRunnerEngineConfigurationProvider
    {
        private readonly IConverter<string, ToolIntegration> _toolIntegrationConverter;
        /// <summary>
        /// Null until a Use method runs; each later call replaces the previous configuration.
        /// </summary>
        private ConsoleRunnerEngineConfiguration? _currentConfiguration;
        
        public ConsoleRunnerEngineConfigurationProvider(IConverter<string, ToolIntegration> toolIntegrationConverter)
        {
            _toolIntegrationConverter = toolIntegrationConverter;
        }

        public ConsoleRunnerEngineConfiguration? GetConfiguration()
        {
            return _currentConfiguration;
        }

        /// <summary>
        /// A tool integration string the converter rejects becomes No; build-server mode is off and
        /// the debugger wait follows IsDebug.
        /// </summary>
        public void UseConfigurationFromRunParameters(RunParameters parameters)
        {
            var toolIntegration =
                _toolIntegrationConverter.TryConvert(parameters.ToolIntegration, out var toolIntegrationResult)
                    ? toolIntegrationResult
                    : ToolIntegration.No;
            
            _currentConfiguration = new ConsoleRunnerEngineConfiguration(
                target: parameters.Target,
                baseFolder: parameters.BaseFolder,
                outputFolder: parameters.OutputFolder,
                logFile: parameters.LogFile,
                reportFile: parameters.ReportFile,
                filter: parameters.Filter,
                buildServerMode: false,
                toolIntegration: toolIntegration,
                shouldWaitForDebuggerToAttach: parameters.IsDebug);
        }

        /// <summary>
        /// The tool integration comes from the BuildServer value; build-server mode is always on
        /// and the debugger wait always off.
        /// </summary>
        public void UseConfigurationFromBuildServerRunParameters(BuildServerRunParameters parameters)
        {
            var toolIntegration = _toolIntegrationConverter.TryConvert(parameters.BuildServer, out var toolIntegrationResult)
                ? toolIntegrationResult
                : ToolIntegration.No;
            
            _currentConfiguration = new ConsoleRunnerEngineConfiguration(
                target: parameters.Target,
                baseFolder: parameters.BaseFolder,
                outputFolder: parameters.OutputFolder,
                logFile: parameters.LogFile,
                reportFile: parameters.ReportFile,
                filter: parameters.Filter,
                buildServerMode: true,
                toolIntegration: toolIntegration,
                shouldWaitForDebuggerToAttach: false);
        }
    }
}
