#nullable enable
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;

namespace TechTalk.SpecRun.ConsoleRunner
{
    public interface IConsoleRunnerEngineConfigurationProvider
    {
        /// <summary>
        /// May return null, so callers must handle a provider that holds no configuration.
        /// </summary>
        ConsoleRunnerEngineConfiguration? GetConfiguration();
        void UseConfigurationFromRunParameters(RunParameters parameters);
        void UseConfigurationFromBuildServerRunParameters(BuildServerRunParameters parameters);
    }
}
