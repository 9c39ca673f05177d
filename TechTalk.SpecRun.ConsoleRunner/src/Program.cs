/*
 * Entry point: builds the dependency container, resolves the program executor and returns its Run
 * result as the process exit code.
 */
using TechTalk.SpecRun.ConsoleRunner.Executors;
using TechTalk.SpecRun.ConsoleRunner.Infrastructure;

namespace TechTalk.SpecRun.ConsoleRunner
{
    internal static class Program
    {
        internal static int Main(string[] args)
        {
            var builder = new ConsoleRunnerContainerBuilder();
            // The container is disposed after Run returns or throws.
            using (var container = builder.Build())
            {
                var programExecutor = container.Resolve<IProgramExecutor>();
                return programExecutor.Run(args);
            }
        }
    }
}
