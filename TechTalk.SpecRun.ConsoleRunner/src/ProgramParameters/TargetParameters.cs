#nullable enable
using CommandLine;

namespace TechTalk.SpecRun.ConsoleRunner.ProgramParameters
{
    /// <summary>
    /// The target and the options that both verbs take.
    /// </summary>
    public abstract class TargetParameters
    {
        /// <summary>
        /// Not marked Required, so a command line without a target still parses and Target is null.
        /// </summary>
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

        [Option("filter", HelpText = "A filter expression that selects the tests to run, for example \"@smoke & !@slow\".")]
        public string? Filter { get; set; }

        /// <summary>
        /// The parser keeps this as text. ProgramExecutor's converter turns it into a
        /// ToolIntegration.
        /// </summary>
        [Option("toolIntegration", HelpText = "The tool that starts the run: TeamCity, VS2010 … VS2017.")]
        public string? ToolIntegration { get; set; }
    }
}
