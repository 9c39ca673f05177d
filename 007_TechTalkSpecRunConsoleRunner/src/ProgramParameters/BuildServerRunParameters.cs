#nullable enable
using CommandLine;

namespace TechTalk.SpecRun.ConsoleRunner.ProgramParameters
{
    [Verb("buildserverrun", HelpText = "Runs the tests in build-server mode.")]
    public class BuildServerRunParameters
    {
        [Value(0, MetaName = "target", HelpText = "The test assembly (.dll) or test profile (.srprofile) to run.")]
        public string? Target { get; set; }

        [Option("baseFolder", HelpText = "The folder that relative paths start from; the target's folder by default.")]
        public string? BaseFolder { get; set; }

        [Option("outputFolder", HelpText = "The folder for the log and the report.")]
        public string? OutputFolder { get; set; }

        [Option("log", HelpText = "The log file to write.")]
        public string? LogFile { get; set; }

        [Option("report", HelpText = "The report file to write.")]
        public string? ReportFile { get; set; }

        [Option("filter", HelpText = "A filter expression that selects the tests to run.")]
        public string? Filter { get; set; }

        [Option("buildserver", HelpText = "The build server that runs the tests, for example TeamCity.")]
        public string? BuildServer { get; set; }
    }
}
