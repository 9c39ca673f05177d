using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using BoDi;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Services.Activation;
using SpecFlow.Plus.Shared.Threading;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.DeploymentSteps;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Services;
using TechTalk.SpecRun.Framework.TestOrchestration;
using TechTalk.SpecRun.Framework.TestSuiteProviders;

namespace TechTalk.SpecRun.Framework.Execution
{
    /// <summary>
    /// Runs a test profile. Before any test runs, the activation (or a valid legacy licence) is
    /// checked; without one the result is written and the run stops with ActivationException.
    /// </summary>
    public class ExecutionEngine : IExecutionEngine
    {
        private readonly IActivationService _activationService;
        private readonly IActivationValidationResultOutput _activationValidationResultOutput;
        private readonly IExecutionContainerBuilder _executionContainerBuilder;
        private readonly IThreadFactory _threadFactory;
        private readonly DeploymentTransformationStepFactory _deploymentTransformationStepFactory = new DeploymentTransformationStepFactory();

        public ExecutionEngine(IActivationService activationService, IActivationValidationResultOutput activationValidationResultOutput,
            IExecutionContainerBuilder executionContainerBuilder, IThreadFactory threadFactory)
        {
            _activationService = activationService;
            _activationValidationResultOutput = activationValidationResultOutput;
            _executionContainerBuilder = executionContainerBuilder;
            _threadFactory = threadFactory;
        }

        public TestRunResult ExecuteTestSuite(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer)
        {
            var validationResult = _activationService.Validate();
            _activationValidationResultOutput.Write(validationResult);
            // The run goes on when validation succeeded or when the type is Activated. The result
            // is written first, so a refusal is shown before ActivationException is thrown.
            if (!validationResult.Success && validationResult.Type != ActivationValidationResultType.Activated)
            {
                throw new ActivationException();
            }

            return RunTestSuite(testProfile, executionConfiguration, parentObjectContainer);
        }

        /// <summary>
        /// The run past the licence gate: discovery, the global deployment steps, the test threads,
        /// then the result, its report and publishing. A failure of discovery or deployment ends
        /// the run with a framework error.
        /// </summary>
        internal TestRunResult RunTestSuite(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer)
        {
            // Taken before the container is built, so the execution time includes setup, discovery
            // and deployment.
            var startTime = DateTime.Now;
            using (var container = _executionContainerBuilder.CreateContainer(testProfile, executionConfiguration, parentObjectContainer))
            {
                var tracer = container.Resolve<ITestRunTracerBroker>();
                TestRunResult result;
                try
                {
                    var testSuite = container.Resolve<ITestSuiteProvider>().GetTestSuite(testProfile);
                    var executionManager = new TestExecutionManager(testSuite, testProfile, tracer);
                    // The run start is traced before deployment, so a failing global step still
                    // ends a run that has been reported as started.
                    tracer.TestRunStarted(testSuite, testProfile);
                    executionManager.Start();
                    var settings = testProfile.TestProfileSettings;
                    // The context is built from the profile's base and output folders. A step such
                    // as RelocateStep may change its BaseFolder.
                    var globalDeploymentContext = new DeploymentContext(-1, settings.BaseFolder, settings.OutputFolder, null);
                    // If a global step fails, the steps before it are already restored by Apply.
                    // No test thread runs, and the run ends as a framework error.
                    var globalSteps = _deploymentTransformationStepFactory.Apply(new[] { testProfile.DeploymentTransformation.GlobalSteps }, globalDeploymentContext);
                    try
                    {
                        RunTestThreads(testProfile, executionConfiguration, container.Resolve<ITestThreadFactory>(), executionManager);
                    }
                    finally
                    {
                        // Restored whether or not running the threads throws.
                        _deploymentTransformationStepFactory.Restore(globalSteps, globalDeploymentContext);
                    }

                    tracer.StopReportingCancellations();
                    result = executionManager.GetTestRunResult();
                }
                catch (Exception exception)
                {
                    executionConfiguration.Logger.Log("Test run failed: " + exception);
                    result = new TestRunResult { Summary = { ConcludedResult = TestNodeResultType.FrameworkError, FrameworkErrorException = exception } };
                }

                // These fields are set on both a normal result and a framework error result.
                result.Configuration = testProfile;
                result.ExecutionTime.StartTime = startTime;
                result.ExecutionTime.EndTime = DateTime.Now;
                result.BuildServerMode = executionConfiguration.BuildServerMode;
                result.CurrentCulture = FSharpOption<string>.Some(CultureInfo.CurrentCulture.Name);
                result.ReportFileNameParameter = executionConfiguration.ReportFilePath;
                tracer.TestRunFinished(result);

                // Report generation can be turned off, but publishing always happens.
                if (!testProfile.ReportSettings.DisableGeneration)
                {
                    container.Resolve<ITestRunResultReporter>().Report(result, testProfile);
                }

                container.Resolve<IExecutionResultPublisher>().PublishResults(result);
                return result;
            }
        }

        private void RunTestThreads(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, ITestThreadFactory testThreadFactory, TestExecutionManager executionManager)
        {
            var apartmentState = testProfile.TestEnvironmentSettings.ApartmentState;
            // ToList builds every thread before any starts. Without it, Start and Join would each
            // enumerate the query and create new threads.
            var threads = testProfile.ResolvedTestThreads.Select(testThreadConfiguration =>
            {
                var testThread = testThreadFactory.BuildTestThreadWithIdAndTestLogger(testThreadConfiguration.ThreadId, executionConfiguration.Logger);
                ThreadStart run = () => testThread.Run(testThreadConfiguration, testProfile, executionManager);
                var name = "SpecRun test thread #" + testThreadConfiguration.ThreadId;
                // Unknown means no apartment state is requested, so the thread keeps its default.
                return apartmentState == ApartmentState.Unknown
                    ? _threadFactory.CreateThreadWithName(name, run)
                    : _threadFactory.CreateThreadWithNameAndApartmentState(name, apartmentState, run);
            }).ToList();
            // All threads start before any is joined, so they run in parallel and the method
            // returns when the last one finishes.
            threads.ForEach(thread => thread.Start());
            threads.ForEach(thread => thread.Join());
        }

        /// <summary>
        /// Writes how many tests ran, with which results, and where the report is, to the log and
        /// the tracer.
        /// </summary>
        public void TraceSummary(TestRunResult testRunResult, TestRunExecutionConfiguration executionConfiguration)
        {
            var summary = testRunResult.Summary;
            // The total is the sum of all counts. For example, counts of 10 and 2 give "Total:
            // 12", followed by each count ordered by key. With no reports, no report line is
            // written.
            var lines = new[]
                {
                    "Result: " + summary.ConcludedResult,
                    $"Total: {summary.ResultCounts.Values.Sum()}",
                    string.Join(", ", summary.ResultCounts.OrderBy(count => count.Key).Select(count => $"{count.Key}: {count.Value}")),
                    $"Duration: {testRunResult.ExecutionTime.Duration}"
                }
                .Concat(testRunResult.Reports.Select(report => "Report file: " + report.ReportPathAndFileName));
            foreach (var line in lines)
            {
                executionConfiguration.Logger.Log(line);
                executionConfiguration.TestRunTracer.TraceMessage(-1, line);
            }
        }
    }
}
