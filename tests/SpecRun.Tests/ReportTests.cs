using System.Diagnostics;
using System.IO;
using System.Linq;
using SpecFlow.Plus.Shared;
using TechTalk.SpecRun.Framework.Infrastructure.Extensions;
using TechTalk.SpecRun.Framework.Services;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The runner's reporter starts the report program, which the build lays out in
    /// SampleTests/SpecFlowPlusRunner/net461, under mono.
    /// </summary>
    [Collection("environment")]
    public class ReportTests
    {
        private static ITestRunResultReporter Reporter() => CommonContainerBuilder.Create().RegisterReporting().Resolve<ITestRunResultReporter>();

        [Fact]
        public void A_configured_template_file_is_rendered_and_an_existing_report_kept_when_its_name_is_incremented()
        {
            var templatePath = Path.Combine(Directory.CreateTempSubdirectory("specrun-template-").FullName, "titles.txt");
            File.WriteAllText(templatePath, "{{ for test in test_run_result.tests }}{{ test.title }};{{ end }}");
            var (result, _, outputFolder) = ExecutionEngineTests.Run(
                $"<Filter>@smoke</Filter><Report><Template name=\"{templatePath}\" outputName=\"titles.txt\" existingFileHandlingStrategy=\"IncrementFilename\" /></Report>");

            Assert.True(Reporter().Report(result, result.Configuration));

            Assert.Equal(new[] { Path.Combine(outputFolder, "titles.txt"), Path.Combine(outputFolder, "titles_1.txt") }, result.Reports.Select(report => report.ReportPathAndFileName));
            Assert.All(result.Reports, report => Assert.Equal("Add two numbers;Write a line;", File.ReadAllText(report.ReportPathAndFileName)));
        }

        [Fact]
        public void On_a_missing_result_file_the_report_program_says_so_and_exits_with_minus_one()
        {
            // Spaces and quotes in the path reach the program as one argument.
            var missing = Path.Combine(Path.GetTempPath(), "no such folder", "test run \"result\".json");
            var sampleFolder = Path.Combine(System.AppContext.BaseDirectory, "SampleTests");
            var startInfo = CommonContainerBuilder.Create().RegisterReporting().Resolve<IReportingProgramStartInfoProvider>()
                .GetProcessStartInfo(Path.GetTempPath(), sampleFolder, missing).Value;

            using var process = Process.Start(startInfo);
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            Assert.Equal(-1, (sbyte)process.ExitCode);
            Assert.Contains($"The test run result file '{missing}' could not be read.", output);
            Assert.Contains("Could not fetch the test run results.", output);
        }
    }
}
