using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoDi;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Threading;
using TechTalk.SpecRun.ConsoleRunner;
using TechTalk.SpecRun.ConsoleRunner.Infrastructure;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Services;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The engine's run past the licence gate, prepared and traced as the console runner does it.
    /// Console output is captured, so these run in the environment collection.
    /// </summary>
    [Collection("environment")]
    public class ExecutionEngineTests
    {
        private class RunPastTheGate : ExecutionEngine
        {
            public RunPastTheGate(IActivationService activationService, IActivationValidationResultOutput activationValidationResultOutput,
                IExecutionContainerBuilder executionContainerBuilder, IThreadFactory threadFactory)
                : base(activationService, activationValidationResultOutput, executionContainerBuilder, threadFactory)
            {
            }

            public TestRunResult Run(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer container) =>
                RunTestSuite(testProfile, executionConfiguration, container);
        }

        /// <summary>
        /// Observes a copy-file step of the same profile: it runs after it on apply and before it
        /// on restore.
        /// </summary>
        public class DeployedFileProbe : IDeploymentTransformationStep
        {
            public static readonly List<string> Seen = new List<string>();
            public void Apply(IDeploymentContext deploymentContext) => Seen.Add("apply:" + File.Exists(deploymentContext.GetFullPath("%OutputFolder%/deployed.txt")));
            public void Restore(IDeploymentContext deploymentContext) => Seen.Add("restore:" + File.Exists(deploymentContext.GetFullPath("%OutputFolder%/deployed.txt")));
        }

        /// <summary>
        /// Cancels the run, as Ctrl+C does, while the first test runs (it has created its running
        /// file), then lets that test go on by deleting the file.
        /// </summary>
        private class CancelAtFirstTest : SimplifiedConsoleProgressTracer, ITestRunTracer
        {
            private readonly string _runningFile;
            private Action _onClientCancel;

            public CancelAtFirstTest(string runningFile) => _runningFile = runningFile;

            event Action ITestRunTracer.OnClientCancel { add => _onClientCancel += value; remove => _onClientCancel -= value; }

            void ITestRunTracer.TestStarted(TestItemExecutionResult testItemExecutionResult)
            {
                TestStarted(testItemExecutionResult);
                if (testItemExecutionResult.ExecutionOrder > 1)
                    return;
                for (var i = 0; !File.Exists(_runningFile) && i < 100; i++)
                    System.Threading.Thread.Sleep(100);
                _onClientCancel?.Invoke();
                File.Delete(_runningFile);
            }
        }

        internal static (TestRunResult Result, string Output, string OutputFolder) Run(string profileXml, ToolIntegration toolIntegration = ToolIntegration.VS2017,
            ITestRunTracer tracer = null)
        {
            var outputFolder = Directory.CreateTempSubdirectory("specrun-run-").FullName;
            var profilePath = Path.Combine(outputFolder, "Run.srprofile");
            File.WriteAllText(profilePath, "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\">" +
                $"<Settings projectName=\"Sample\" baseFolder=\"{Path.Combine(AppContext.BaseDirectory, "SampleTests")}\" outputFolder=\"{outputFolder}\" />" +
                TestDiscoveryTests.SampleTests + profileXml + "</TestProfile>");
            var originalOutput = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                using var container = new ConsoleRunnerContainerBuilder().Build();
                var runner = container.Resolve<ConsoleRunnerEngine>();
                runner.Target = profilePath;
                runner.BaseFolder = outputFolder;
                runner.LogFile = "run.log";
                runner.ToolIntegration = toolIntegration;
                var profile = runner.GetTestProfile();
                container.Resolve<ITestProfilePreparer>().PrepareTestProfile(profile);
                var executionConfiguration = runner.GetExecutionConfiguration(profile, tracer ?? runner.GetTracer());
                var engine = container.Resolve<RunPastTheGate>();
                using (executionConfiguration.Logger)
                {
                    var result = engine.Run(profile, executionConfiguration, container);
                    engine.TraceSummary(result, executionConfiguration);
                    return (result, output.ToString(), outputFolder);
                }
            }
            finally
            {
                Console.SetOut(originalOutput);
            }
        }

        private static string Executions(TestRunResult result) => string.Join(", ", result.Tests
            .Where(test => test.Executions.Any(execution => execution.ThreadId >= 0))
            .Select(test => $"{test.Title} x{test.Executions.Count}"));

        [Fact]
        public void A_profile_runs_the_sample_tests_in_process_with_progress_summary_log_and_report()
        {
            var (result, output, outputFolder) = Run("");

            var counts = result.Summary.ResultCounts;
            Assert.Equal(3, counts[TestNodeResultType.Succeeded]);
            Assert.Equal(1, counts[TestNodeResultType.Failed]);
            Assert.Equal(2, counts[TestNodeResultType.Ignored]);
            Assert.Equal(1, counts[TestNodeResultType.Pending]);
            Assert.Equal(2, counts[TestNodeResultType.InitializationFailed]);
            Assert.Equal(TestNodeResultType.InitializationFailed, result.Summary.ConcludedResult);
            Assert.Contains("Attempted to divide by zero.", result.Tests.Single(test => test.Title == "Divide by zero").Executions.Last().Result.Error);
            Assert.Contains("Scenario: Add two numbers (in Calculator)... Done on thread #0", output);
            Assert.Contains("Result: InitializationFailed", output);
            Assert.Contains("Thread #0: ", File.ReadAllText(Path.Combine(outputFolder, "run.log")));
            var html = File.ReadAllText(Assert.Single(result.Reports).ReportPathAndFileName);
            Assert.Contains("<h1>Sample Sample: test run</h1>", html);
            Assert.Contains("<tr><th>Failed</th><td>1</td></tr>", html);
            // Under mono the name of Succeeded is Passed, one of its aliases.
            Assert.Contains("<h3>SampleTests / Calculator / Add two numbers: Passed</h3>", html);
            Assert.Contains("<h3>SampleTests / Calculator / Divide by zero (retry #2): Failed</h3>", html);
            Assert.Contains("<h3>SampleTests / Console output / Not ready yet: Ignored</h3>", html);
        }

        [Theory]
        [InlineData("<Execution stopAfterFailures=\"0\" retryFor=\"Failing\" retryCount=\"2\" />", "",
            "Add two numbers x1, Divide by zero x3, Write a line x1, Pending step x1, Ignored at run time x1, Read a row x3, Write a row x3, Parse a feature x1")]
        [InlineData("<Execution retryFor=\"Failing\" retryCount=\"2\" />", "<Filter>@failing</Filter>", "Divide by zero x3")]
        [InlineData("<Execution stopAfterFailures=\"1\" retryFor=\"None\" />", "", "Add two numbers x1, Divide by zero x1")]
        [InlineData("<Execution retryFor=\"None\" />", "<Filter>@smoke</Filter>", "Add two numbers x1, Write a line x1")]
        public void Retry_stop_after_failures_and_the_filter_decide_what_runs(string execution, string filter, string expected)
        {
            var (result, _, outputFolder) = Run("<Report disable=\"true\" />" + execution + filter);

            Assert.Equal(expected, Executions(result));
            Assert.Empty(result.Reports);
            Assert.Empty(Directory.GetFiles(outputFolder, "*.html"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("<Environment testThreadIsolation=\"Process\" framework=\"Netcoreapp3.1\" />")]
        public void A_cancelled_run_lets_the_running_test_finish_skips_the_next_one_and_is_no_success(string environment)
        {
            var runningFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("SAMPLETESTS_RUNNING_FILE", runningFile);
            try
            {
                var (result, _, _) = Run("<Report disable=\"true\" /><Execution retryFor=\"None\" />" + environment + "<Filter>@smoke</Filter>",
                    tracer: new CancelAtFirstTest(runningFile));

                Assert.Equal("Add two numbers: Succeeded, Write a line: Skipped", string.Join(", ", result.Tests.Select(test => $"{test.Title}: {test.Executions.Single().ResultType}")));
                Assert.Equal(TestNodeResultType.Skipped, result.Summary.ConcludedResult);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SAMPLETESTS_RUNNING_FILE", null);
            }
        }

        [Fact]
        public void Two_test_threads_split_the_tests_by_their_affinity()
        {
            var (result, _, _) = Run("<Report disable=\"true\" /><Execution testThreads=\"2\" retryFor=\"None\" />" +
                                     "<TestThreads><TestThread id=\"0\"><TestAffinity>testpath:*/Feature:Calculator/*</TestAffinity></TestThread>" +
                                     "<TestThread id=\"1\"><TestAffinity>!testpath:*/Feature:Calculator/*</TestAffinity></TestThread></TestThreads>");

            Assert.Equal(new[] { 0, 1 }, result.TestThreads.Select(thread => thread.ThreadId));
            var threadsOfTests = result.Tests.Where(test => test.Executions.Single().ThreadId >= 0)
                .ToLookup(test => test.Executions.Single().ThreadId, test => test.Title);
            Assert.Equal(new[] { "Add two numbers", "Divide by zero" }, threadsOfTests[0]);
            Assert.Equal(6, threadsOfTests[1].Count());
        }

        [Fact]
        public void A_copy_file_step_is_applied_before_the_tests_and_restored_after()
        {
            DeployedFileProbe.Seen.Clear();
            var (result, _, outputFolder) = Run("<Report disable=\"true\" /><DeploymentTransformation><Steps>" +
                                                "<CopyFile source=\"SampleTests.dll\" target=\"deployed.txt\" targetFolder=\"%OutputFolder%\" deleteOnRestore=\"true\" />" +
                                                $"<Custom type=\"{typeof(DeployedFileProbe).FullName}\" /></Steps></DeploymentTransformation>");

            Assert.Equal(new[] { "apply:True", "restore:True" }, DeployedFileProbe.Seen);
            Assert.False(File.Exists(Path.Combine(outputFolder, "deployed.txt")));
            Assert.Equal(3, result.Summary.ResultCounts[TestNodeResultType.Succeeded]);
        }

        [Fact]
        public void The_TeamCity_tracer_prints_service_messages_for_the_run()
        {
            var (_, output, _) = Run("<Report disable=\"true\" /><Filter>@smoke | @failing</Filter>", ToolIntegration.TeamCity);

            Assert.Contains("##teamcity[testSuiteStarted name='Sample']", output);
            Assert.Contains("##teamcity[flowStarted flowId='thread0']", output);
            Assert.Contains("##teamcity[testStarted name='Calculator.Add two numbers' flowId='thread0']", output);
            Assert.Contains("##teamcity[testFailed name='Calculator.Divide by zero' message='Attempted to divide by zero.'", output);
            Assert.Contains("##teamcity[testStdOut name='Console output.Write a line' out='Hello from a scenario", output);
            Assert.Contains("##teamcity[testSuiteFinished name='Sample']", output);
        }
    }
}
