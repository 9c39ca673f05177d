#nullable enable
using CommandLine;

namespace TechTalk.SpecRun.ConsoleRunner.ProgramParameters
{
    /// <summary>
    /// Takes the same target and options as run, plus the build server name. There is no --debug
    /// option.
    /// </summary>
    [Verb("buildserverrun", HelpText = "Runs the tests in build-server mode.")]
    public class BuildServerRunParameters : TargetParameters
    {
        [Option("buildserver", HelpText = "The build server that runs the tests, for example TeamCity.")]
        public string? BuildServer { get; set; }
    }
}
