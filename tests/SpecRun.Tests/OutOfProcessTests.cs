using System;
using System.IO;
using System.Linq;
using StreamJsonRpc;
using TechTalk.SpecRun.Framework.Results;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The engine past the licence gate with test thread isolation Process: the netcoreapp3.1 executor
    /// program laid out beside the sample tests runs them. These change the environment and capture
    /// console output.
    /// </summary>
    [Collection("environment")]
    public class OutOfProcessTests
    {
        private const string ProcessIsolation = "<Report disable=\"true\" /><Execution retryFor=\"None\" />" +
                                                "<Environment testThreadIsolation=\"Process\" framework=\"Netcoreapp3.1\" />";

        private static string Results(TestRunResult result) => string.Join(", ", result.Tests
            .Select(test => $"{test.Title}: {string.Join("/", test.Executions.Select(execution => $"{execution.ResultType} {execution.Result?.Error}"))}"));

        [Fact]
        public void An_executor_program_runs_the_tests_and_the_assembly_hooks_once_as_in_process_and_its_log_lines_reach_the_runners_log()
        {
            var (inProcess, _, _) = ExecutionEngineTests.Run("<Report disable=\"true\" /><Execution retryFor=\"None\" />");
            var hooksFile = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("SAMPLETESTS_HOOKS_FILE", hooksFile);
            var (outOfProcess, _, outputFolder) = ExecutionEngineTests.Run(ProcessIsolation);
            Environment.SetEnvironmentVariable("SAMPLETESTS_HOOKS_FILE", null);

            Assert.Equal(Results(inProcess), Results(outOfProcess));
            Assert.Equal(new[] { "assembly initialize 1", "assembly cleanup 1" }, File.ReadAllLines(hooksFile));
            var log = File.ReadAllText(Path.Combine(outputFolder, "run.log"));
            Assert.Contains("[OutOfProcessExecutor] Out of process executor with PID", log);
            Assert.Contains("Resolved Gherkin.dll to", log);
            Assert.Contains("Closing executor...", log);
        }

        [Fact]
        public void An_executor_that_dies_ends_its_thread_with_a_framework_error()
        {
            Environment.SetEnvironmentVariable("SAMPLETESTS_EXIT_EXECUTOR", "1");
            try
            {
                var (result, _, _) = ExecutionEngineTests.Run(ProcessIsolation);

                Assert.Equal(TestNodeResultType.FrameworkError, result.Summary.ConcludedResult);
                Assert.IsType<ConnectionLostException>(result.Summary.FrameworkErrorException);
                Assert.Equal(TestNodeResultType.Succeeded, result.Tests.Single(test => test.Title == "Add two numbers").Executions.Single().ResultType);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SAMPLETESTS_EXIT_EXECUTOR", null);
            }
        }
    }
}
