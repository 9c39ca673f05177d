#nullable enable
using CommandLine;

namespace TechTalk.SpecRun.ConsoleRunner.ProgramParameters
{
    [Verb("run", HelpText = "Runs the tests of a test assembly or a test profile (.srprofile).")]
    public class RunParameters : TargetParameters
    {
        /// <summary>
        /// Only the run verb has --debug; buildserverrun does not.
        /// </summary>
        [Option("debug", HelpText = "Waits for a debugger to attach before the tests run.")]
        public bool IsDebug { get; set; }
    }
}
