/*
 * Parses the command line into ExecuteParameters and hands them to a new ExecutorMainLoop; a parse
 * error maps to -1 without running the loop.
 */
using CommandLine;
using TechTalk.SpecRun.Framework.CommandLineInterface;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.FrameworkDependent;

namespace TechTalk.SpecRun.Framework
{
    public class OutOfProcessConsoleApp
    {
        public static void Run(string[] args)
        {
            Parser.Default.ParseArguments<ExecuteParameters>(args)
                .MapResult(
                    new ExecutorMainLoop().Execute,
                    errors => -1
                );
        }
    }
}
