using CommandLine;

namespace SpecFlow.Plus.Runner.Reporting.ProgramParameters
{
    /// <summary>
    /// Options of the report program. The source path is the one required value.
    /// </summary>
    public class GenerateParameters
    {
        [Value(0, MetaName = "source", Required = true, HelpText = "The test run result file the runner wrote.")]
        public string SourceFilePath { get; set; }

        [Option("debug", HelpText = "Waits for a debugger to attach before the reports are generated.")]
        public bool IsDebug { get; set; }
    }
}
