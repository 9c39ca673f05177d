using System;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using System.IO;
using System.Linq;
using BoDi;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;
using TechTalk.SpecRun.Framework.Results.Reporting;
using TechTalk.SpecRun.Framework.Results.Serialization;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestSuiteProviders;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The runner's reporter starts the report program, which the build lays out in
    /// SampleTests/SpecFlowPlusRunner/net461, under mono on the run result of the sample tests.
    /// </summary>
    public class ReportTests
    {
        private static readonly string SampleFolder = Path.Combine(AppContext.BaseDirectory, "SampleTests");

        /// <summary>
        /// The reporter's services as NetStandardExecutionContainerExtensions.RegisterReporting
        /// registers them off Windows.
        /// </summary>
        private static IObjectContainer Container()
        {
            var container = CommonContainerBuilder.Create();
            container.RegisterTypeAs<TestRunResultDtoMapper, IMapper<TestRunResult, TestRunResultDto>>();
            container.RegisterTypeAs<TestRunResultSummaryDtoMapper, IMapper<TestRunResultSummary, TestRunResultSummaryDto>>();
            container.RegisterTypeAs<ReportOutputDtoMapper, IMapper<ReportOutput, ReportOutputDto>>();
            container.RegisterTypeAs<TestThreadResultDtoMapper, IMapper<TestThreadResult, TestThreadResultDto>>();
            container.RegisterTypeAs<TestItemResultDtoMapper, IMapper<TestItemResult, TestItemResultDto>>();
            container.RegisterTypeAs<TestNodeResultDtoMapper, IMapper<TestNodeResult, TestNodeResultDto>>();
            container.RegisterTypeAs<TraceEventDtoMapper, IMapper<TraceEvent, TraceEventDto>>();
            container.RegisterTypeAs<JsonNetSerializer, IJsonSerializer>();
            container.RegisterTypeAs<ReportingExePathProvider, IReportingExePathProvider>();
            container.RegisterTypeAs<CommandLineArgumentBuilderFactory, ICommandLineArgumentBuilderFactory>();
            container.RegisterTypeAs<ShouldDebugChildProcessesRule, IShouldDebugChildProcessesRule>();
            container.RegisterTypeAs<MonoReportingProgramStartInfoProvider, IReportingProgramStartInfoProvider>();
            container.RegisterTypeAs<ExternalProcessTestRunResultReporter, ITestRunResultReporter>();
            return container;
        }

        /// <summary>
        /// The sample tests, discovered, with the results a run of them gives: one trace event each.
        /// </summary>
        private static TestRunResult SampleRunResult(string reportXml)
        {
            var profile = new TestProfileLoader().LoadTestProfileFromXml(
                "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\"><Settings projectName=\"Shop\" name=\"Nightly\" />" +
                "<TestAssemblyPaths><TestAssemblyPath>SampleTests.dll</TestAssemblyPath></TestAssemblyPaths>" + reportXml + "</TestProfile>");
            profile.TestProfileSettings.BaseFolder = SampleFolder;
            profile.TestProfileSettings.OutputFolder = Directory.CreateTempSubdirectory("specrun-report-").FullName;
            var referenceFactory = new ReferenceFactory();
            var taskExecutorFactory = new TaskExecutorFactory();
            var testSuite = new TestSuiteProvider(new TestHierarchyFactory(), referenceFactory, taskExecutorFactory,
                new AssemblyMethodFinder(referenceFactory, taskExecutorFactory), new FilterExpressionParser()).GetTestSuite(profile);

            var start = new DateTime(2026, 1, 2, 3, 4, 5);
            var run = new TestRunResult { Configuration = profile, TestSuite = testSuite, ReportFileNameParameter = "report.html" };
            run.ExecutionTime.StartTime = start;
            run.ExecutionTime.EndTime = start.AddSeconds(4);
            var resultTypes = new[] { TestNodeResultType.Succeeded, TestNodeResultType.Failed, TestNodeResultType.Succeeded, TestNodeResultType.Ignored };
            foreach (var (scenario, resultType) in testSuite.GetTestSequence().Zip(resultTypes))
            {
                var test = new TestItemResult { TestNode = scenario };
                var traceEvent = new TraceEvent
                {
                    TestNodeId = scenario.Id, Type = TraceEventType.TestAct, ResultType = resultType, StartTime = start, EndTime = start.AddSeconds(1),
                    BusinessMessages = "Running " + scenario.Title, Error = resultType == TestNodeResultType.Failed ? "Attempted to divide by zero." : null
                };
                test.Executions.Add(new TestItemExecutionResult { TestItemResult = test, Result = new TestNodeResult(resultType, new List<TraceEvent> { traceEvent }) });
                run.Tests.Add(test);
                run.Summary.ResultCounts[resultType] = run.Summary.ResultCounts.GetValueOrDefault(resultType) + 1;
            }

            return run;
        }

        [Fact]
        public void The_report_program_writes_an_html_report_of_each_test_and_its_result_and_the_runner_takes_its_path()
        {
            var run = SampleRunResult("");

            Assert.True(Container().Resolve<ITestRunResultReporter>().Report(run, run.Configuration));

            var reportPath = Assert.Single(run.Reports).ReportPathAndFileName;
            Assert.Equal(Path.Combine(run.Configuration.TestProfileSettings.OutputFolder, "report.html"), reportPath);
            var html = File.ReadAllText(reportPath);
            Assert.Contains("<h1>Shop Nightly: test run</h1>", html);
            Assert.Contains("<tr><th>Failed</th><td>1</td></tr>", html);
            // Under mono the name of Succeeded is Passed, one of its aliases.
            foreach (var test in new[] { "Calculator / Add two numbers: Passed", "Calculator / Divide by zero: Failed",
                         "Console output / Write a line: Passed", "Console output / Not ready yet: Ignored" })
            {
                Assert.Contains($"<h3>SampleTests / {test}</h3>", html);
            }

            Assert.Contains("<td>When</td><td>Failed</td><td>00:00:01</td>\n<td><pre>Running Divide by zero\nAttempted to divide by zero.</pre>", html);
        }

        [Fact]
        public void A_configured_template_file_is_rendered_and_an_existing_report_kept_when_its_name_is_incremented()
        {
            var templatePath = Path.Combine(Directory.CreateTempSubdirectory("specrun-template-").FullName, "titles.txt");
            File.WriteAllText(templatePath, "{{ for test in test_run_result.tests }}{{ test.title }};{{ end }}");
            var run = SampleRunResult($"<Report><Template name=\"{templatePath}\" outputName=\"titles.txt\" existingFileHandlingStrategy=\"IncrementFilename\" /></Report>");
            var reporter = Container().Resolve<ITestRunResultReporter>();

            Assert.True(reporter.Report(run, run.Configuration));
            Assert.True(reporter.Report(run, run.Configuration));

            var outputFolder = run.Configuration.TestProfileSettings.OutputFolder;
            Assert.Equal(new[] { Path.Combine(outputFolder, "titles.txt"), Path.Combine(outputFolder, "titles_1.txt") }, run.Reports.Select(report => report.ReportPathAndFileName));
            Assert.All(run.Reports, report => Assert.Equal("Add two numbers;Divide by zero;Write a line;Not ready yet;", File.ReadAllText(report.ReportPathAndFileName)));
        }

        [Fact]
        public void A_profile_that_disables_reports_gets_none()
        {
            var run = SampleRunResult("<Report disable=\"true\" />");

            Assert.True(Container().Resolve<ITestRunResultReporter>().Report(run, run.Configuration));

            Assert.Empty(run.Reports);
            Assert.Empty(Directory.GetFiles(run.Configuration.TestProfileSettings.OutputFolder));
        }

        [Fact]
        public void On_a_missing_result_file_the_report_program_says_so_and_exits_with_minus_one()
        {
            // Spaces and quotes in the path reach the program as one argument.
            var missing = Path.Combine(Path.GetTempPath(), "no such folder", "test run \"result\".json");
            var startInfo = Container().Resolve<IReportingProgramStartInfoProvider>().GetProcessStartInfo(Path.GetTempPath(), SampleFolder, missing).Value;

            using var process = Process.Start(startInfo);
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            Assert.Equal(-1, (sbyte)process.ExitCode);
            Assert.Contains($"The test run result file '{missing}' could not be read.", output);
            Assert.Contains("Could not fetch the test run results.", output);
        }
    }
}
