using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoDi;
using Microsoft.VisualStudio.TestPlatform.Common.Filtering;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Threading;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.VisualStudio.TestAdapter;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Execution;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The adapter in vstest's place: discovery through its entry class, runs past the licence gate
    /// with the adapter's container (vstest's own parser gives the test case filter). The sample tests write to the console, so these run in the
    /// environment collection.
    /// </summary>
    [Collection("environment")]
    public class TestAdapterTests
    {
        private class RunPastTheGate : ExecutionEngine, IExecutionEngine
        {
            public RunPastTheGate(IActivationService activationService, IActivationValidationResultOutput activationValidationResultOutput,
                IExecutionContainerBuilder executionContainerBuilder, IThreadFactory threadFactory)
                : base(activationService, activationValidationResultOutput, executionContainerBuilder, threadFactory)
            {
            }

            public new TestRunResult ExecuteTestSuite(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer container) =>
                RunTestSuite(testProfile, executionConfiguration, container);
        }

        /// <summary>
        /// vstest's side: the run settings it hands over and what it receives.
        /// </summary>
        private class VsTestHost : IFrameworkHandle, IRunContext, IRunSettings, ITestCaseDiscoverySink
        {
            public readonly List<TestCase> TestCases = new List<TestCase>();
            public readonly List<TestCase> Started = new List<TestCase>();
            public readonly List<TestResult> Results = new List<TestResult>();
            public Action OnResult;
            public string SettingsXml { get; set; }
            public IRunSettings RunSettings => this;
            public ISettingsProvider GetSettings(string settingsName) => null;
            public string Filter { get; set; }
            public ITestCaseFilterExpression GetTestCaseFilter(IEnumerable<string> supportedProperties, Func<string, TestProperty> propertyProvider) =>
                Filter == null ? null : new TestCaseFilterExpression(new FilterExpressionWrapper(Filter));
            public bool KeepAlive => false;
            public bool InIsolation => false;
            public bool IsDataCollectionEnabled => false;
            public bool IsBeingDebugged => false;
            public string TestRunDirectory => null;
            public string SolutionDirectory => null;
            public bool EnableShutdownAfterTestRun { get; set; }
            public void SendTestCase(TestCase discoveredTest) => TestCases.Add(discoveredTest);
            public void RecordStart(TestCase testCase) => Started.Add(testCase);
            public void RecordResult(TestResult testResult)
            {
                Results.Add(testResult);
                OnResult?.Invoke();
            }

            public void RecordEnd(TestCase testCase, TestOutcome outcome) { }
            public void RecordAttachments(IList<AttachmentSet> attachmentSets) { }
            public void SendMessage(TestMessageLevel testMessageLevel, string message) { }
            public int LaunchProcessWithDebuggerAttached(string filePath, string workingDirectory, string arguments, IDictionary<string, string> environmentVariables) => -1;
        }

        private static readonly string Source = Path.Combine(AppContext.BaseDirectory, "SampleTests", "SampleTests.dll");

        private static string NoReportRunSettings()
        {
            var profilePath = Path.Combine(Directory.CreateTempSubdirectory("specrun-adapter-").FullName, "NoReport.srprofile");
            File.WriteAllText(profilePath, "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\">" +
                                           "<Report disable=\"true\" /><Execution retryFor=\"None\" /></TestProfile>");
            return $"<RunSettings><SpecRun><Profile>{profilePath}</Profile></SpecRun></RunSettings>";
        }

        [Theory]
        [InlineData(null, null, "Not ready yet: Skipped, Add two numbers: Passed, Divide by zero: Failed, Write a line: Passed, Pending step: Skipped, " +
                                "Ignored at run time: Skipped, Read a row: Failed, Write a row: Failed, Parse a feature: Passed")]
        [InlineData("TestCategory=smoke|FullyQualifiedName~.Unfinished.", null, "Add two numbers: Passed, Write a line: Passed, Pending step: Skipped, Ignored at run time: Skipped")]
        [InlineData(null, "Divide by zero,Write a line", "Divide by zero: Failed, Write a line: Passed")]
        public void Discovered_test_cases_run_all_filtered_or_selected_and_vstest_gets_each_result(string filter, string selected, string expected)
        {
            var host = new VsTestHost { SettingsXml = NoReportRunSettings(), Filter = filter };
            new SpecRunTestDiscoverer().DiscoverTests(new[] { Source }, host, host, host);
            Assert.Equal(9, host.TestCases.Count);

            using var container = new TestAdapterContainerBuilder().BuildForExecution(host, host);
            container.RegisterTypeAs<RunPastTheGate, IExecutionEngine>();
            IMultiSourceTestExecutor executor;
            if (selected == null)
            {
                container.RegisterInstanceAs(new MultiAssemblyTestExecutorConfiguration { AssembliesToTest = new[] { Source } });
                executor = container.Resolve<MultiAssemblyTestExecutor>();
            }
            else
            {
                container.RegisterInstanceAs(new MultiTestCaseTestExecutorConfiguration { TestCasesToTest = host.TestCases.Where(test => selected.Split(',').Contains(test.DisplayName)) });
                executor = container.Resolve<MultiTestCaseTestExecutor>();
            }

            executor.Run();

            Assert.Equal(expected, string.Join(", ", host.Results.Select(result => $"{result.DisplayName}: {result.Outcome}")));
            Assert.Equal(host.Results.Select(result => result.TestCase.Id), host.Started.Select(test => test.Id));
            Assert.All(host.Results, result => Assert.Contains(result.TestCase.Id, host.TestCases.Select(test => test.Id)));
            Assert.All(host.Results.Where(result => result.DisplayName == "Divide by zero"), result => Assert.Equal("Attempted to divide by zero.", result.ErrorMessage));
            Assert.Contains("Hello from a scenario", host.Results.Single(result => result.DisplayName == "Write a line").Messages.Single().Text);
            Assert.All(host.Results.Where(result => result.Outcome != TestOutcome.Skipped), result => Assert.True(result.Duration > TimeSpan.Zero));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_cancel_during_the_first_source_runs_no_later_source(bool selected)
        {
            var otherSource = Path.Combine(AppContext.BaseDirectory, "SampleTests", ".", "SampleTests.dll");
            var host = new VsTestHost { SettingsXml = NoReportRunSettings() };
            new SpecRunTestDiscoverer().DiscoverTests(new[] { Source, otherSource }, host, host, host);
            using var container = new TestAdapterContainerBuilder().BuildForExecution(host, host);
            container.RegisterTypeAs<RunPastTheGate, IExecutionEngine>();
            container.RegisterInstanceAs(new MultiAssemblyTestExecutorConfiguration { AssembliesToTest = new[] { Source, otherSource } });
            container.RegisterInstanceAs(new MultiTestCaseTestExecutorConfiguration { TestCasesToTest = host.TestCases });
            IMultiSourceTestExecutor executor = selected ? container.Resolve<MultiTestCaseTestExecutor>() : container.Resolve<MultiAssemblyTestExecutor>();
            host.OnResult = executor.Cancel;

            executor.Run();

            Assert.NotEmpty(host.Results);
            Assert.All(host.Results, result => Assert.Equal(Source, result.TestCase.Source));
        }
    }

    /// <summary>
    /// dotnet test on a test project made of the sample tests with the test SDK and the adapter,
    /// built once for these tests in a temp folder from the projects already built.
    /// </summary>
    public class DotNetTestTests : IClassFixture<DotNetTestTests.SampleTestProject>
    {
        public class SampleTestProject
        {
            public readonly string Folder = Directory.CreateTempSubdirectory("specrun-vstest-").FullName;

            public SampleTestProject()
            {
                var root = SpecRunProcess.RepositoryRoot;
                File.WriteAllText(Path.Combine(Folder, "SampleTests.csproj"), $@"<Project Sdk=""Microsoft.NET.Sdk"">
  <PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>
  <ItemGroup>
    <Compile Include=""{root}/tests/SampleTests/Features.cs"" />
    <PackageReference Include=""Microsoft.NET.Test.Sdk"" Version=""18.0.1"" />
    <PackageReference Include=""Gherkin"" Version=""19.0.3"" />
    <ProjectReference Include=""{root}/TechTalk.SpecRun/TechTalk.SpecRun.csproj"" />
    <ProjectReference Include=""{root}/TechTalk.SpecRun.VisualStudio.TestAdapter/TechTalk.SpecRun.VisualStudio.TestAdapter.csproj"" />
  </ItemGroup>
</Project>");
                var (exitCode, output, _) = SpecRunProcess.DotNet(Folder, null, "build", "-c", SpecRunProcess.Configuration, "-p:BuildProjectReferences=false", "--disable-build-servers");
                Assert.True(exitCode == 0, output);
            }
        }

        private readonly string _folder;

        public DotNetTestTests(SampleTestProject project)
        {
            _folder = project.Folder;
        }

        [Fact]
        public void Listing_the_tests_gives_the_scenarios()
        {
            var (exitCode, output, _) = SpecRunProcess.DotNet(_folder, null, "test", "--no-build", "-c", SpecRunProcess.Configuration, "--list-tests");

            Assert.Equal(0, exitCode);
            Assert.Equal(new[] { "Add two numbers", "Divide by zero", "Write a line", "Not ready yet", "Pending step", "Ignored at run time", "Read a row", "Write a row", "Parse a feature" },
                output.Split('\n').SkipWhile(line => !line.StartsWith("The following Tests are available:")).Skip(1).Select(line => line.Trim()).Where(line => line != ""));
        }

        [Fact]
        public void Without_activation_the_run_prints_the_sign_up_message_and_fails()
        {
            using var home = new TempHome(setProcessEnvironment: false);

            var (exitCode, _, errors) = SpecRunProcess.DotNet(_folder, home.Path, "test", "--no-build", "-c", SpecRunProcess.Configuration);

            Assert.Contains("Please sign-up for your free SpecFlow account or sign-in with your already existing account here:", errors);
            Assert.Contains("/clientactivation/welcome/Runner/", errors);
            Assert.Contains("did not run: the licence check failed.", errors);
            Assert.NotEqual(0, exitCode);
        }
    }
}
