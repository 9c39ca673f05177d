using System;
using System.Collections.Generic;
using System.Linq;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;

namespace TechTalk.SpecRun.Framework.TestOrchestration
{
    /// <summary>
    /// Hands the tests of a suite to the test threads and records what they report. Tests go out
    /// in suite order (Sequential, Adaptive) or shuffled (Random); a test that is retried comes
    /// before the rest; after StopAfterFailures failed tests (0: never) no test goes out, and after a
    /// cancellation only one more to each thread, which its executor registers as Skipped.
    /// A thread with a test affinity gets only the tests that match it. Ignored tests are not
    /// run: they get their result when the run starts.
    /// </summary>
    public class TestExecutionManager : ITestExecutionManager
    {
        private readonly TestSuite _testSuite;
        private readonly ExecutionSettings _executionSettings;
        private readonly ITestRunTracer _testRunTracer;
        private readonly object _synchRoot = new object();
        /// <summary>
        /// A linked list, so a retry can be put in front and a thread with an affinity can take a
        /// test from the middle of the queue.
        /// </summary>
        private readonly LinkedList<TestExecutionId> _queue = new LinkedList<TestExecutionId>();
        private readonly List<TestItem> _testSequence;
        private readonly Dictionary<int, TestItemResult> _testResults = new Dictionary<int, TestItemResult>();
        private readonly Dictionary<int, TestThreadResult> _threadResults = new Dictionary<int, TestThreadResult>();
        private readonly Dictionary<int, FilterConfiguration> _testAffinities;
        /// <summary>
        /// Retries already queued, keyed by test id and the execution index they will run with. The
        /// preliminary result and the final result both ask for the same retry, and it must go in
        /// only once.
        /// </summary>
        private readonly HashSet<(int TestId, int ExecutionIndex)> _queuedRetries = new HashSet<(int, int)>();
        /// <summary>
        /// After a cancellation each thread may start one more test. A thread listed here gets no
        /// further test.
        /// </summary>
        private readonly HashSet<int> _threadsStartedSinceCancel = new HashSet<int>();
        private int _scheduleOrder;
        private int _executionOrder;
        /// <summary>
        /// Counts tests whose concluded result is a failure, not executions. It only grows while
        /// StopAfterFailures is above 0.
        /// </summary>
        private int _failedTestCount;
        private bool _stopped;
        /// <summary>
        /// Volatile because Cancel and GetIsCancelled use it without the lock.
        /// </summary>
        private volatile bool _cancelled;

        public TestExecutionManager(TestSuite testSuite, TestProfile testProfile, ITestRunTracer testRunTracer)
        {
            _testSuite = testSuite;
            _executionSettings = testProfile.ExecutionSettings;
            _testRunTracer = testRunTracer;
            _testSequence = testSuite.GetTestSequence().ToList();
            // Only threads with a specified affinity are listed; all other threads take any test.
            _testAffinities = (testProfile.ResolvedTestThreads ?? testProfile.TestThreads)
                .Where(testThread => testThread.TestAffinity?.IsSpecified == true)
                .ToDictionary(testThread => testThread.ThreadId, testThread => testThread.TestAffinity);
            var runnable = _testSequence.Where(test => !IsIgnored(test)).ToList();
            if (_executionSettings.TestSchedulingMode == TestSchedulingMode.Random)
            {
                var random = new Random();
                // Shuffles once, when the manager is built. OrderBy draws each test's key once.
                runnable = runnable.OrderBy(test => random.Next()).ToList();
            }

            foreach (var test in runnable)
            {
                // Execution index 0 is the first run; retries use 1, 2 and so on.
                _queue.AddLast(new TestExecutionId(test.Id, 0));
            }

            testRunTracer.OnClientCancel += Cancel;
        }

        /// <summary>
        /// Gives the ignored tests their result; called once the tracer knows the run started.
        /// </summary>
        public void Start()
        {
            foreach (var test in _testSequence.Where(IsIgnored))
            {
                var testExecutionId = new TestExecutionId(test.Id, 0);
                // Thread id -1: no thread ran the test.
                RegisterTestItemStart(testExecutionId, -1);
                // The last non-null reason along the parent chain, whether from the test or from a
                // collection; null when none gives one.
                var ignoreReason = test.GetParentChain().Select(node => node is TestItem item ? item.IgnoreReason : (node as TestCollection)?.IgnoreReason).LastOrDefault(reason => reason != null);
                RegisterTestItemResult(testExecutionId, new TestNodeResult(TestNodeResultType.Ignored,
                    new List<TraceEvent> { new TraceEvent { TestNodeId = test.Id, Type = TraceEventType.Test, ResultType = TestNodeResultType.Ignored, StartTime = DateTime.Now, EndTime = DateTime.Now, BusinessMessages = ignoreReason } }));
            }
        }

        public void Cancel()
        {
            _cancelled = true;
        }

        public TestExecutionId GetNextTest(int threadId)
        {
            lock (_synchRoot)
            {
                // This reads as stopped, or as cancelled with this thread having already started a
                // test since. A thread that has not started one yet still gets a test.
                if (_stopped || _cancelled && _threadsStartedSinceCancel.Contains(threadId))
                {
                    return null;
                }

                var next = _queue.First;
                if (_testAffinities.TryGetValue(threadId, out var testAffinity))
                {
                    // Tests that do not match stay queued for the other threads.
                    while (next != null && !testAffinity.Match(_testSuite.GetTestItem(next.Value.TestId)))
                    {
                        next = next.Next;
                    }
                }

                // Either the queue is empty or nothing in it matches this thread's affinity.
                if (next == null)
                {
                    return null;
                }

                _queue.Remove(next);
                // Counts hand-outs. The count at the moment a test starts is stored as its
                // ScheduleOrder.
                _scheduleOrder++;
                return next.Value;
            }
        }

        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId)
        {
            TestItemExecutionResult execution;
            lock (_synchRoot)
            {
                // There is one result per test; each run, retries included, adds an execution to
                // it.
                if (!_testResults.TryGetValue(testExecutionId.TestId, out var testItemResult))
                {
                    testItemResult = new TestItemResult { TestNode = _testSuite.GetTestItem(testExecutionId.TestId) };
                    _testResults.Add(testExecutionId.TestId, testItemResult);
                }

                // Listing the thread here means GetNextTest gives it nothing after this test.
                if (_cancelled)
                {
                    _threadsStartedSinceCancel.Add(threadId);
                }

                execution = new TestItemExecutionResult
                {
                    TestItemResult = testItemResult,
                    TestItemExecutionIndex = testExecutionId.ExecutionIndex,
                    ThreadId = threadId,
                    ScheduleOrder = _scheduleOrder,
                    ExecutionOrder = ++_executionOrder,
                    ExecutionTime = { StartTime = DateTime.Now }
                };
                testItemResult.Executions.Add(execution);
            }

            // The tracer is called outside the lock.
            _testRunTracer.TestStarted(execution);
        }

        /// <summary>
        /// The preliminary result stands as the execution's result until the final one arrives.
        /// </summary>
        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult)
        {
            lock (_synchRoot)
            {
                GetExecution(testExecutionId).Result = new TestNodeResult(preliminaryTestResult, new List<TraceEvent>());
                // The executor asks for its next test before the final result, so the retry is
                // queued, and a failure that reaches the limit stops the run, here already.
                if (WillRetry(testExecutionId, preliminaryTestResult))
                {
                    QueueRetry(testExecutionId);
                }
                else if (preliminaryTestResult.GetGroup() == TestNodeResultTypeGroup.Failure &&
                         _executionSettings.StopAfterFailures > 0 && _failedTestCount + 1 >= _executionSettings.StopAfterFailures)
                {
                    _stopped = true;
                }
            }
        }

        public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult)
        {
            TestItemExecutionResult execution;
            lock (_synchRoot)
            {
                execution = GetExecution(testExecutionId);
                execution.Result = testNodeResult;
                execution.ExecutionTime.EndTime = DateTime.Now;
                // The final result may ask for the retry the preliminary result already queued;
                // QueueRetry keeps it in the queue once.
                ScheduleRetryOrConclude(testExecutionId, testNodeResult.ResultType, execution.TestItemResult);
            }

            _testRunTracer.TestFinished(execution);
        }

        private void ScheduleRetryOrConclude(TestExecutionId testExecutionId, TestNodeResultType resultType, TestItemResult testItemResult)
        {
            // A test that will be retried is not concluded yet and does not count as failed.
            if (WillRetry(testExecutionId, resultType))
            {
                QueueRetry(testExecutionId);
                return;
            }

            // The short-circuit raises the count only while a limit is set. With StopAfterFailures
            // 3, the third test concluded as a failure stops the run.
            if (GetConcludedResult(testItemResult).GetGroup() == TestNodeResultTypeGroup.Failure &&
                _executionSettings.StopAfterFailures > 0 && ++_failedTestCount >= _executionSettings.StopAfterFailures)
            {
                _stopped = true;
            }
        }

        private void QueueRetry(TestExecutionId testExecutionId)
        {
            if (_queuedRetries.Add((testExecutionId.TestId, testExecutionId.ExecutionIndex + 1)))
            {
                // Put in front, so a retry runs before any test that has not started yet.
                _queue.AddFirst(new TestExecutionId(testExecutionId.TestId, testExecutionId.ExecutionIndex + 1));
            }
        }

        private bool WillRetry(TestExecutionId testExecutionId, TestNodeResultType resultType)
        {
            // With RetryCount 2, executions 0, 1 and 2 may run, so at most three. RetryMode All
            // retries any result and Failing only results in the Failure group; other modes never
            // retry.
            return testExecutionId.ExecutionIndex < _executionSettings.RetryCount &&
                   (_executionSettings.RetryMode == RetryMode.All ||
                    _executionSettings.RetryMode == RetryMode.Failing && resultType.GetGroup() == TestNodeResultTypeGroup.Failure);
        }

        public void RegisterThreadStart(int threadId, string machineName)
        {
            var testThreadResult = new TestThreadResult { ThreadId = threadId, MachineName = machineName, ExecutionTime = { StartTime = DateTime.Now } };
            lock (_synchRoot)
            {
                // A second start of the same thread id replaces the earlier record.
                _threadResults[threadId] = testThreadResult;
            }

            _testRunTracer.TestThreadStarted(testThreadResult);
        }

        public void RegisterThreadFinish(int threadId, Exception testThreadError)
        {
            TestThreadResult testThreadResult;
            lock (_synchRoot)
            {
                if (!_threadResults.TryGetValue(threadId, out testThreadResult))
                {
                    // A thread that finishes without a registered start gets a record with this
                    // machine's name and no start time.
                    testThreadResult = new TestThreadResult { ThreadId = threadId, MachineName = Environment.MachineName };
                    _threadResults[threadId] = testThreadResult;
                }

                testThreadResult.ExecutionTime.EndTime = DateTime.Now;
                testThreadResult.TestThreadError = testThreadError;
            }

            _testRunTracer.TestThreadFinished(testThreadResult);
        }

        public void ThreadCancelled(int threadId)
        {
            _testRunTracer.TraceMessage(threadId, "Test thread cancelled.");
        }

        public bool GetIsCancelled()
        {
            return _cancelled;
        }

        public TestSuite GetTestSuite()
        {
            return _testSuite;
        }

        /// <summary>
        /// The result of the run so far: each test that ran in suite order, each thread, and the
        /// counts. The concluded result is the worst of the tests' results (NothingToRun without
        /// tests, FrameworkError when a thread failed).
        /// </summary>
        public TestRunResult GetTestRunResult()
        {
            lock (_synchRoot)
            {
                var result = new TestRunResult
                {
                    TestSuite = _testSuite,
                    Tests = _testSequence.Where(test => _testResults.ContainsKey(test.Id)).Select(test => _testResults[test.Id]).ToList(),
                    TestThreads = _threadResults.Values.OrderBy(thread => thread.ThreadId).ToList()
                };
                var summary = result.Summary;
                foreach (var test in result.Tests)
                {
                    Count(summary.ResultCounts, GetConcludedResult(test));
                    foreach (var execution in test.Executions)
                    {
                        Count(summary.TestExecutionResultCounts, execution.ResultType);
                    }
                }

                // The error of the thread with the lowest id that has one.
                summary.FrameworkErrorException = result.TestThreads.Select(thread => thread.TestThreadError).FirstOrDefault(error => error != null);
                summary.ConcludedResult = summary.FrameworkErrorException != null
                    ? TestNodeResultType.FrameworkError
                    : summary.ResultCounts.Count == 0 ? TestNodeResultType.NothingToRun : summary.ResultCounts.Keys.Max();
                return result;
            }
        }

        /// <summary>
        /// A test's result over its executions: the same when they agree, RandomlyFailed when it
        /// both failed and succeeded, else the worst.
        /// </summary>
        public static TestNodeResultType GetConcludedResult(TestItemResult testItemResult)
        {
            // Every result this class builds has at least one execution, added when the test
            // starts, so Max always has values.
            var resultTypes = testItemResult.Executions.Select(execution => execution.ResultType).ToList();
            // Any failure together with any success, for example Failed then Succeeded, gives
            // RandomlyFailed.
            if (resultTypes.Any(type => type.GetGroup() == TestNodeResultTypeGroup.Failure) && resultTypes.Contains(TestNodeResultType.Succeeded))
            {
                return TestNodeResultType.RandomlyFailed;
            }

            return resultTypes.Max();
        }

        private TestItemExecutionResult GetExecution(TestExecutionId testExecutionId)
        {
            // The latest execution with that index. This throws when the test has not started.
            return _testResults[testExecutionId.TestId].Executions.Last(execution => execution.TestItemExecutionIndex == testExecutionId.ExecutionIndex);
        }

        private static void Count(Dictionary<TestNodeResultType, int> counts, TestNodeResultType resultType)
        {
            // A missing key leaves count at 0.
            counts.TryGetValue(resultType, out var count);
            counts[resultType] = count + 1;
        }

        private static bool IsIgnored(TestItem test)
        {
            // A test is ignored when it is ignored itself or lies under an ignored collection.
            return test.IsIgnored || test.GetParentChain().OfType<TestCollection>().Any(collection => collection.IsIgnored);
        }
    }
}
