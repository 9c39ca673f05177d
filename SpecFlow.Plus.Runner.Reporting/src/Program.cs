using CommandLine;
using SpecFlow.Plus.Runner.Reporting.Infrastructure;
using SpecFlow.Plus.Runner.Reporting.ProgramFacades;
using SpecFlow.Plus.Runner.Reporting.ProgramParameters;

namespace SpecFlow.Plus.Runner.Reporting
{
    internal static class Program
    {
        /// <summary>
        /// Usage: SpecFlow.Plus.Runner.Reporting.exe &lt;result file&gt; [--debug]. The exit code is the
        /// generate command's; -1 also when the arguments cannot be parsed.
        /// </summary>
        internal static int Main(string[] args)
        {
            using (var container = new ReportingContainerBuilder().Build())
            {
                return Parser.Default.ParseArguments<GenerateParameters>(args)
                    .MapResult(parameters => container.Resolve<IProgramFacade>().Generate(parameters), errors => -1);
            }
        }
    }
}
