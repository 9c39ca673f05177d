using System;
using System.Collections.Generic;
using System.Linq;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services;
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.DeploymentSteps;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// One test thread of a run: it takes tests from the execution manager and runs them through
    /// a test assembly executor per target and test assembly, each deployed with the profile's
    /// and the target's deployment steps, which are restored when the thread ends.
    /// </summary>
    public class TestThread
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly ITestLogger _testLogger;
        private readonly ITestRunTracerBroker _tracerBroker;
        private readonly ITestThreadLogger _testThreadLogger;
        private readonly ITestThreadExecutorFactory _testThreadExecutorFactory;
        private readonly ITestExecutionConfigurationFactory _testExecutionConfigurationFactory;
        /// <summary>
        /// Each thread has its own factory, used to both apply and restore deployment steps.
        /// </summary>
        private readonly DeploymentTransformationStepFactory _deploymentTransformationStepFactory = new DeploymentTransformationStepFactory();

        public TestThread(IFileSystemService fileSystemService, ITestLogger testLogger, ITestRunTracerBroker tracerBroker,
            ITestThreadLogger testThreadLogger, ITestThreadExecutorFactory testThreadExecutorFactory,
            ITestExecutionConfigurationFactory testExecutionConfigurationFactory)
        {
            _fileSystemService = fileSystemService;
            _testLogger = testLogger;
            _tracerBroker = tracerBroker;
            _testThreadLogger = testThreadLogger;
            _testThreadExecutorFactory = testThreadExecutorFactory;
            _testExecutionConfigurationFactory = testExecutionConfigurationFactory;
        }

        /// <summary>
        /// The deployment is kept with its executor so both are cleaned up together.
        /// </summary>
        private class ExecutorEntry
        {
            public ITestAssemblyExecutor Executor;
            public DeploymentContext DeploymentContext;
            public List<IDeploymentTransformationStep> AppliedSteps;
        }

        /// <summary>
        /// Runs tests until the execution manager has none left for this thread; an error of the
        /// thread itself is registered with the thread's finish.
        /// </summary>
        public void Run(TestThreadConfiguration testThreadConfiguration, TestProfile testProfile, ITestExecutionManager executionManager)
        {
            var threadId = testThreadConfiguration.ThreadId;
            var executors = new Dictionary<string, ExecutorEntry>();
            Exception testThreadError = null;
            // Registered before anything can fail, so that the finally block always registers a
            // matching finish.
            executionManager.RegisterThreadStart(threadId, Environment.MachineName);
            try
            {
                var testSuite = executionManager.GetTestSuite();
                var nextTestId = executionManager.GetNextTest(threadId);
                while (nextTestId != null)
                {
                    var testItem = testSuite.GetTestItem(nextTestId.TestId);
                    // Every test lies under a test assembly node in the tree the suite provider
                    // builds.
                    var testAssembly = testItem.GetParentChain().OfType<TestAssemblyCollection>().First();
                    // One executor per target and assembly. Executors are started on first use and
                    // kept until the thread ends.
                    var key = testItem.TestTarget + "|" + testAssembly.Id;
                    if (!executors.TryGetValue(key, out var entry))
                    {
                        entry = StartExecutor(testThreadConfiguration, testProfile, executionManager, testItem.TestTarget, testAssembly);
                        executors.Add(key, entry);
                    }

                    // A retry queued after the executor found no next test is asked for again.
                    nextTestId = entry.Executor.RunTests(new TestThreadState(nextTestId, null))?.NextTestId ?? executionManager.GetNextTest(threadId);
                }

                // A loop that ended because of a cancellation is traced as such.
                if (executionManager.GetIsCancelled())
                {
                    executionManager.ThreadCancelled(threadId);
                }
            }
            catch (Exception) when (executionManager.GetIsCancelled())
            {
                // The executor leaves its tests with the cancellation (out of process, as the RPC's error).
                executionManager.ThreadCancelled(threadId);
            }
            catch (Exception exception)
            {
                testThreadError = exception;
                _testThreadLogger.Log("Test thread failed: " + exception);
                _tracerBroker.TraceError(threadId, exception.Message);
            }
            finally
            {
                foreach (var entry in executors.Values)
                {
                    // An executor that failed, e.g. one whose process ended, may fail here too.
                    try
                    {
                        entry.Executor.DeInitialize();
                    }
                    catch (Exception exception)
                    {
                        // The first error is kept; later ones are only logged.
                        testThreadError = testThreadError ?? exception;
                        _testThreadLogger.Log("Test thread executor could not be de-initialized: " + exception.Message);
                    }

                    // Dispose and restore run even when DeInitialize failed.
                    entry.Executor.Dispose();
                    _deploymentTransformationStepFactory.Restore(entry.AppliedSteps, entry.DeploymentContext);
                }

                // The finish is always registered, with the first error or null.
                executionManager.RegisterThreadFinish(threadId, testThreadError);
            }
        }

        private ExecutorEntry StartExecutor(TestThreadConfiguration testThreadConfiguration, TestProfile testProfile, ITestExecutionManager executionManager,
            string target, TestAssemblyCollection testAssembly)
        {
            var settings = testProfile.TestProfileSettings;
            var testAssemblyPath = testAssembly.AssemblyReference.Location;
            var deploymentContext = new DeploymentContext(testThreadConfiguration.ThreadId, settings.BaseFolder, settings.OutputFolder, testAssemblyPath);
            // A target missing from the profile, such as the default one, has no configuration and
            // adds no steps.
            var targetConfiguration = testProfile.Targets.FirstOrDefault(t => t.Name == target);
            _testThreadLogger.Log($"Deploying {testAssembly.Title} for target {target}");
            var appliedSteps = _deploymentTransformationStepFactory.Apply(
                new[] { testProfile.DeploymentTransformation.Steps, targetConfiguration?.DeploymentTransformationSteps }, deploymentContext);
            var entry = new ExecutorEntry { DeploymentContext = deploymentContext, AppliedSteps = appliedSteps };
            try
            {
                // The check uses the deployed path, which the deployment steps may have changed.
                if (!_fileSystemService.FileExists(deploymentContext.TestAssemblyPath))
                {
                    throw new SpecRunException("The test assembly '{0}' was not found.", deploymentContext.TestAssemblyPath);
                }

                var executionModelSettings = testThreadConfiguration.ExecutionModelSettings[target];
                var executorResult = _testThreadExecutorFactory.BuildTestThreadExecutor(executionModelSettings, deploymentContext, _testThreadLogger);
                switch (executorResult)
                {
                    case ISuccess<ITestAssemblyExecutor> success:
                        entry.Executor = success.Result;
                        break;
                    case ExceptionFailure exceptionFailure:
                        throw new SpecRunException("The test assembly executor could not be created.", exceptionFailure.Exception);
                    default:
                        throw new SpecRunException("The test assembly executor could not be created: " + executorResult);
                }

                entry.Executor.Initialize(testThreadConfiguration.ThreadId, executionManager, testAssembly.AssemblyReference, _testLogger,
                    deploymentContext.TestAssemblyPath, deploymentContext.TestAssemblyPath + ".config",
                    _testExecutionConfigurationFactory.CreateTestExecutionConfiguration(testProfile), target);
                return entry;
            }
            catch
            {
                // On failure the half-built executor is disposed and the deployment restored
                // before rethrowing, because the caller never receives an entry to clean up.
                entry.Executor?.Dispose();
                _deploymentTransformationStepFactory.Restore(appliedSteps, deploymentContext);
                throw;
            }
        }
    }
}
