/*
 * Runs a sequence of tests on one test thread and reports each test's progress and result to an
 * execution manager. Initialize must be called before RunTests, which reads the manager, profile
 * and customizations it stores. RunTests wires a SpecRunner into the connector, applies
 * customizations, sets environment variables and redirects console output. It then loops:
 * initialize the test's ancestor nodes, run the test, clean up back to the root it shares with the
 * next test, and register the result. A static counter shared by every instance in the app domain
 * runs assembly-level initialization and cleanup once around concurrent runs.
 */
using System;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// The future-interface of the <see cref="TestAssemblyExecutor"/> to be used (possibility across appdomain). 
    /// </summary>
    [Serializable]
    [RunsInTestAssemblyAppDomain]
    public class TestAssemblyExecutor : RemotableObject, ITestAssemblyExecutor, IDisposable
    {
        /// <summary>
        /// The same collector is handed to the task factory and to the SpecRunner callbacks, so
        /// node tasks and SpecFlow messages write into one trace per test.
        /// </summary>
        private readonly ITraceEventCollector _traceEventCollector;
        /// <summary>
        /// Shared with SpecFlowCustomizations (created in Initialize), which reaches the runner
        /// through it once MakeConnectionToSpecFlow has set it.
        /// </summary>
        private readonly SpecFlowRunnerConnector _connector;
        private readonly ITestNodeTaskFactory _testNodeTaskFactory;
        private ISpecFlowCustomizations _specFlowCustomizations;
        private IAssemblyReference _assemblyReference;

        /// <summary>
        /// Deepest node whose initialization succeeded and which has not been cleaned up yet;
        /// PerformInitialize moves it down, PerformCleanup moves it to the parent.
        /// </summary>
        private TestNode _currentlyInitializedNode;
        private ITestExecutionManager _executionManager;

        private readonly TestThreadExecutionContext _testThreadExecutionContext;
        private readonly TestSuiteNodeSequenceProvider _testSuiteNodeSequenceProvider;
        private readonly TestExecutionReferenceFactory _testExecutionReferenceFactory;
        private int _threadId;
        private TestExecutionConfiguration _testProfile;
        private static readonly object _testRunCounterLock = new object();
        /// <summary>
        /// Number of RunTests loops in progress across all instances, guarded by
        /// _testRunCounterLock.
        /// </summary>
        private static volatile int _testRunCounter;
        private string _target;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TestAssemblyExecutor()
        {
            _traceEventCollector = new TraceEventCollector();
            _connector = new SpecFlowRunnerConnector();
            _testNodeTaskFactory = new TestNodeTaskFactory(_traceEventCollector);
            _testThreadExecutionContext = new TestThreadExecutionContext();
            _testSuiteNodeSequenceProvider = new TestSuiteNodeSequenceProvider();
            _testExecutionReferenceFactory = new TestExecutionReferenceFactory(new TestSuiteTestSequenceProvider());
        }

        /// <summary>
        /// Initializes the test executor for a test thread.
        /// </summary>
        public void Initialize(int threadId, ITestExecutionManager executionManager, IAssemblyReference assemblyReference, 
            ITestLogger logger, string testAssemblyFullPath, string testAssemblyConfigFilePath, 
            TestExecutionConfiguration testExecutionConfiguration, string target)
        {
            _threadId = threadId;
            _executionManager = executionManager;
            _assemblyReference = assemblyReference;
            // Binds the collector to this logger and thread id before any test writes trace
            // events.
            _traceEventCollector.Initialize(logger, threadId);
            _testProfile = testExecutionConfiguration;
            _specFlowCustomizations = new SpecFlowCustomizations(_connector, _testProfile, testAssemblyFullPath);
            _target = target;
        }

        /// <summary>
        /// Executes a list of test cases in a test thread within this process.
        /// </summary>
        public TestThreadState RunTests(TestThreadState testThreadState)
        {
            // The null-conditional makes a null state and a null NextTestId both fail as
            // ArgumentNullException.
            if (testThreadState?.NextTestId == null)
                throw new ArgumentNullException(nameof(testThreadState));

            var testAssemblyExecutorState = new TestAssemblyExecutorState(_executionManager, _testSuiteNodeSequenceProvider, _testExecutionReferenceFactory, 
                _testThreadExecutionContext, _assemblyReference, testThreadState, _threadId, _target);
            ITestAssemblyExecutorsProvider testAssemblyExecutorsProvider = new TestAssemblyExecutorsProvider(new TestCollectionsProvider(testAssemblyExecutorState));

            // The runner and the console redirector are disposed whether the loop returns or a
            // registration rethrows.
            using (var specRunner = InitSpecRunner(testAssemblyExecutorState))
            {
                MakeConnectionToSpecFlow(specRunner);
                // Runs after the connection is made, so the customizations can see the runner
                // through the shared connector.
                _specFlowCustomizations.ApplyTestRunCustomizations();
                // Sets the variables process-wide on every call; they are not restored afterwards.
                SetCustomEnvironmentVariables();
                using (new TraceConsoleRedirector(_traceEventCollector))
                {
                    // Resumes from the node the incoming state reports as initialized, so
                    // ancestors already set up are not initialized again.
                    _currentlyInitializedNode = testAssemblyExecutorState.GetCurrentlyInitializedNode();
                    return RunTests(testAssemblyExecutorState, testAssemblyExecutorsProvider, _testThreadExecutionContext);
                }    
            }       
        }

        private void SetCustomEnvironmentVariables()
        {
            // Each key/value pair from the profile is written as it stands; a later duplicate key
            // overwrites an earlier one.
            foreach (var kvp in _testProfile.CustomEnvironmentVariables)
            {
                Environment.SetEnvironmentVariable(kvp.Key, kvp.Value);
            }
        }

        public void DeInitialize()
        {
        }

        internal TestThreadState RunTests(ITestAssemblyExecutorState executorState,
            ITestAssemblyExecutorsProvider testAssemblyExecutorsProvider,
            ITestThreadExecutionContext testThreadExecutionContext)
        {
            // Only the first run to enter, seeing 0, runs assembly initialization; holding the
            // lock makes others wait until it finishes. If it throws, the counter is not
            // incremented and the finally block is never reached. Example: T1 enters (0→1, init),
            // T2 enters (1→2), T1 leaves (2→1), T2 leaves (1→0, cleanup).
            lock (_testRunCounterLock)
            {
                if (_testRunCounter == 0)
                {
                    RunAssemblyInitializeExecutors(testAssemblyExecutorsProvider, testThreadExecutionContext);
                }
                _testRunCounter++;
            }

            try
            {
                // ProceedToFirstOrNextTest advances the state before CanContinueWithThisExecutor
                // is checked, because of short-circuit evaluation.
                while (executorState.ProceedToFirstOrNextTest() && executorState.CanContinueWithThisExecutor())
                {
                    _executionManager.RegisterTestItemStart(executorState.CurrentTestExecutionReference.TestExecutionId, _threadId);

                    IResult testInitializeResult = InitializeSingleTest(executorState);

                    IResult<TestNodeResultType> testRunResult = RunSingleTest(testInitializeResult, testThreadExecutionContext, executorState.CurrentTestExecutionReference);
                    // Reported before cleanup, so the manager sees the test outcome even if
                    // cleanup later changes or fails it.
                    RegisterPreliminaryResult(testRunResult, executorState.CurrentTestExecutionReference);

                    IResult<TestNodeResultType> testCleanupResult = CleanupSingleTest(testRunResult, executorState);
                    // For cancellations and exception failures this rethrows, leaving the loop
                    // through the finally block.
                    RegisterResult(testCleanupResult, executorState.CurrentTestExecutionReference);
                }
            }
            finally
            {
                lock (_testRunCounterLock)
                {
                    _testRunCounter--;
                    // The last run to leave, bringing the count back to 0, runs assembly cleanup;
                    // a later run would then initialize again.
                    if (_testRunCounter == 0)
                    {
                        RunAssemblyCleanupExecutors(testAssemblyExecutorsProvider, testThreadExecutionContext);
                    }
                }
            }

            //if we cancelled, we already left
            return new TestThreadState(executorState.CurrentTestExecutionReference.TestExecutionId, _currentlyInitializedNode?.Id);
        }

        internal void RunAssemblyInitializeExecutors(ITestAssemblyExecutorsProvider testAssemblyExecutorsProvider, 
            ITestThreadExecutionContext testThreadExecutionContext)
        {
            foreach (var assemblyInitializeExecutor in testAssemblyExecutorsProvider.GetTestAssemblyInitializeExecutors())
            {
                assemblyInitializeExecutor.Execute(testThreadExecutionContext);
            }
        }

        internal void RunAssemblyCleanupExecutors(ITestAssemblyExecutorsProvider testAssemblyExecutorsProvider, 
            ITestThreadExecutionContext testThreadExecutionContext)
        {
            foreach (var assemblyCleanupExecutor in testAssemblyExecutorsProvider.GetTestAssemblyCleanupExecutors())
            {
                assemblyCleanupExecutor.Execute(testThreadExecutionContext);
            }
        }

        internal IResult InitializeSingleTest(ITestAssemblyExecutorState testAssemblyExecutorState)
        {
            // Passing _currentlyInitializedNode as the common root means only nodes not yet
            // initialized are set up.
            if (PerformInitializations(_currentlyInitializedNode, testAssemblyExecutorState.CurrentTestExecutionReference.TestItem, testAssemblyExecutorState.TestThreadExecutionContext) == TestNodeResultType.Success)
                return Result.Success();
            return Result.Failure("Test initialization failed");
        }

        internal IResult<TestNodeResultType> CleanupSingleTest(IResult<TestNodeResultType> testResult, ITestAssemblyExecutorState testAssemblyExecutorState)
        {
            // Cleans up only up to the root shared with the next test, so ancestors the next test
            // also needs stay initialized.
            var commonRoot = testAssemblyExecutorState.FetchNextTestExecutionReference().TestItem.CalculateCommonRoot(_currentlyInitializedNode);
            var testCleanupResult = PerformCleanups(commonRoot, testAssemblyExecutorState.TestThreadExecutionContext);
            // A passed test takes on the cleanup outcome, so a cleanup failure turns it into
            // CleanupFailed.
            if ((testResult is ISuccess<TestNodeResultType> testSuccess) && (testSuccess.Result == TestNodeResultType.Success))
            {
                return Result<TestNodeResultType>.Success(testCleanupResult);
            }
            // A non-passing success result (e.g. Failed) is kept as is; a failure is kept only if
            // cleanup succeeded. A failure followed by a failed cleanup, or a null result, becomes
            // the generic "Cleanup failed" failure.
            if ((testResult is ISuccess<TestNodeResultType>) || ((testResult != null) && (testCleanupResult == TestNodeResultType.Success)))
            {
                return testResult;
            }

            return Result<TestNodeResultType>.Failure("Cleanup failed");
        }

        internal void RegisterPreliminaryResult(IResult<TestNodeResultType> testRunResult, TestExecutionReference referenceToTestItem) 
        {
            // Only success results are reported early; other failures register nothing here and
            // are recorded by RegisterResult.
            switch (testRunResult)
            {
                case ISuccess<TestNodeResultType> successResult:
                   RegisterPreliminaryResult(successResult.Result, referenceToTestItem);
                    break;
                case ExceptionFailure failedResult when failedResult.Exception is TestRunCancelledException:
                    //already handled
                    break;
            }
        }

        internal void RegisterResult(IResult<TestNodeResultType> testRunResult, TestExecutionReference referenceToTestItem)
        {
            switch (testRunResult)
            {
                case ISuccess<TestNodeResultType> successResult:
                    // Only this path reports the actual result type, with the trace read from the
                    // collector.
                    RegisterTestRunResult(successResult.Result, referenceToTestItem);
                    break;
                case ExceptionFailure failedResult when failedResult.Exception is TestRunCancelledException testRunCancelledException:
                    RegisterTestRunCancellation(referenceToTestItem);
                    throw testRunCancelledException;
                case ExceptionFailure failedResult:
                    RegisterFrameworkError(referenceToTestItem);
                    throw failedResult.Exception;
                default:
                    RegisterFrameworkError(referenceToTestItem);
                    // A null result or an unexpected result type is registered as a framework
                    // error before throwing.
                    throw new InvalidOperationException("Invalid result value: " + (testRunResult?.GetType().AssemblyQualifiedName ?? "<null>"));
            }
        }

        internal IResult<TestNodeResultType> RunSingleTest(IResult initializationResult, ITestThreadExecutionContext testThreadExecutionContext, TestExecutionReference referenceToTestItem)
        {
            if (initializationResult is IFailure)
            {
                // Failed initialization is a normal result, not an error: the test body is skipped
                // and InitializationFailed is reported.
                return Result<TestNodeResultType>.Success(TestNodeResultType.InitializationFailed);
            }
            try
            {
                return Result<TestNodeResultType>.Success(PerformTest(_currentlyInitializedNode, referenceToTestItem, testThreadExecutionContext));
            }
            catch (TestRunCancelledException cancellationException)
            {
                // The exception is carried inside the failure so RegisterResult can register it
                // and rethrow it after cleanup.
                return Result<TestNodeResultType>.Failure(cancellationException);
            }
            catch (Exception ex)
            {
                return Result<TestNodeResultType>.Failure(ex);
            }
        }

        internal void RegisterPreliminaryResult(TestNodeResultType testResult, TestExecutionReference referenceToTestItem)
        {
            _executionManager.RegisterTestItemPreliminaryResult(referenceToTestItem.TestExecutionId, _threadId, testResult);
        }

        internal void RegisterTestRunResult(TestNodeResultType testResult, TestExecutionReference referenceToTestItem)
        {
            // ReadResult is called once per test at final registration, so the trace goes with the
            // test's result.
            _executionManager.RegisterTestItemResult(referenceToTestItem.TestExecutionId, new TestNodeResult(testResult, _traceEventCollector.ReadResult()));
        }

        internal void RegisterTestRunCancellation(TestExecutionReference referenceToTestItem)
        {
            _executionManager.RegisterTestItemResult(referenceToTestItem.TestExecutionId, new TestNodeResult(TestNodeResultType.Skipped, _traceEventCollector.ReadResult()));
        }

        internal void RegisterFrameworkError(TestExecutionReference referenceToTestItem)
        {
            _executionManager.RegisterTestItemResult(referenceToTestItem.TestExecutionId, new TestNodeResult(TestNodeResultType.FrameworkError, _traceEventCollector.ReadResult()));
        }

        internal ISpecRunner InitSpecRunner(TestAssemblyExecutorState testAssemblyExecutorState)
        {
            // The step-start callback reads CurrentTestExecutionReference when a step starts, so
            // events go to whichever test is current at that moment.
            return new SpecRunner
                (
                    onBusinessMessage: message => _traceEventCollector.WriteBusinessMessage(message, true),
                    onTechMessage: ForwardTechMessage,
                    onStartStep: stepType => _traceEventCollector.StartEvent(testAssemblyExecutorState.CurrentTestExecutionReference.TestId, stepType),
                    onStepBindingInformation: stepBindingInformation => _traceEventCollector.LogStepBindingInformation(stepBindingInformation)
                );
        }

        public void Dispose()
        {
            // Only these two references are released; the collector, connector and other fields
            // are left as they are.
            _executionManager = null;
            _assemblyReference = null;
        }

        internal void ForwardTechMessage(string message)
        {
            // The message is always written first; the prefix checks then set the current event's
            // result, with "error:" tested before the other prefixes.
            _traceEventCollector.WriteTechMessage(message, true);
            //check message for results
            if (message.StartsWith("error:"))
                _traceEventCollector.SetEventResult(TestNodeResultType.Failed);
            else if (message.StartsWith("skipped because of previous errors"))
                _traceEventCollector.SetEventResult(TestNodeResultType.Skipped);
            else if (message.StartsWith("No matching step definition found for the step.") ||
                     message.StartsWith("pending:"))
                _traceEventCollector.SetEventResult(TestNodeResultType.Pending);
        }

        internal void MakeConnectionToSpecFlow(ISpecRunner specRunner)
        {
            _connector.SpecRunner = specRunner;
        }

        internal TestNodeResultType PerformInitializations(TestNode commonRoot, TestItem nextTestItem, ITestThreadExecutionContext testThreadExecutionContext)
        {
            var parentChain = nextTestItem.GetParentChain(true);
            // Starts just after the common root in the parent chain; a null root, or one not found
            // (FindIndex returns -1), starts at 0 and initializes the whole chain. Example: chain
            // [A, B, C] with root B (index 1) initializes only C.
            for (int i = (commonRoot == null ? -1 : parentChain.FindIndex(tn => tn.Id == commonRoot.Id)) + 1; i < parentChain.Count; i++)
            {
                var parentNode = parentChain[i];
                // Stops at the first failure; _currentlyInitializedNode then points at the last
                // node that succeeded, so cleanup unwinds only what was set up.
                if (PerformInitialize(parentNode, testThreadExecutionContext) != TestNodeResultType.Success)
                    return TestNodeResultType.InitializationFailed;
            }
            return TestNodeResultType.Success;
        }

        internal TestNodeResultType PerformCleanups(TestNode commonRoot, ITestThreadExecutionContext testThreadExecutionContext)
        {
            var result = TestNodeResultType.Success;
            // Walks parents from the current node until reaching the common root (not cleaned up)
            // or past the top; a failure does not stop the walk but makes the result
            // CleanupFailed.
            for (var scope = _currentlyInitializedNode; scope != commonRoot && scope != null; scope = scope.Parent)
                if (PerformCleanup(scope, testThreadExecutionContext) != TestNodeResultType.Success)
                    result = TestNodeResultType.CleanupFailed;
            return result;
        }

        internal TestNodeResultType PerformInitialize(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext)
        {
            // Only a successful initialization advances _currentlyInitializedNode; on failure it
            // keeps pointing at the parent set up earlier.
            var result = _testNodeTaskFactory.BuildInitializationTask(testNode, testThreadExecutionContext).Execute();
            if (result == TestNodeResultType.Success)
                _currentlyInitializedNode = testNode;
            return result;
        }
        
        internal TestNodeResultType PerformTest(TestNode testNode, TestExecutionReference referenceToTestItem, ITestThreadExecutionContext testThreadExecutionContext)
        {
            // Once the run is cancelled the test does not run; RegisterResult registers it as Skipped.
            if (_executionManager.GetIsCancelled())
                throw new TestRunCancelledException();
            // Runs on the deepest initialized node, using the test item's own executor.
            return _testNodeTaskFactory.BuildExecutionTask(testNode, referenceToTestItem.TestItem.Executor, testThreadExecutionContext).Execute();
        }

        internal TestNodeResultType PerformCleanup(TestNode testNode, ITestThreadExecutionContext testThreadExecutionContext)
        {
            var result = _testNodeTaskFactory.BuildCleanupTask(testNode, testThreadExecutionContext).Execute();
            // Only a successful cleanup moves _currentlyInitializedNode to the parent; after a
            // failure it stays on this node.
            if (result == TestNodeResultType.Success)
                _currentlyInitializedNode = testNode.Parent;
            return result;
        }
    }
}
