using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SpecFlow.Plus.Shared.Services.Implementations;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Execution.InProcess;
using TechTalk.SpecRun.Framework.Execution.SharedAppDomain;
using TechTalk.SpecRun.Framework.FrameworkDependent;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using Xunit;

namespace SpecRun.Tests
{
    /// <summary>
    /// The sample's package dependency is found in the NuGet folder under HOME, which other tests change.
    /// </summary>
    [Collection("environment")]
    public class TestExecutionTests
    {
        /// <summary>
        /// Hands out the suite's tests that are not ignored, in order, to whichever thread asks; each thread
        /// waits at its first test until the other has one too, so both run at the same time.
        /// </summary>
        private class ExecutionManager : ITestExecutionManager
        {
            private readonly TestSuite _testSuite;
            private readonly Queue<TestItem> _tests;
            /// <summary>
            /// Sized for exactly the two test threads. The 30 second timeout makes a missing
            /// partner fail the test instead of hanging it.
            /// </summary>
            private readonly Barrier _bothThreadsStarted = new Barrier(2);
            /// <summary>
            /// Records which threads have started, so only each thread's first test waits at the
            /// barrier.
            /// </summary>
            private readonly ConcurrentDictionary<int, bool> _startedThreads = new ConcurrentDictionary<int, bool>();
            public readonly ConcurrentDictionary<int, TestNodeResult> Results = new ConcurrentDictionary<int, TestNodeResult>();

            public ExecutionManager(TestSuite testSuite)
            {
                _testSuite = testSuite;
                // Ignored tests are never handed out, and the queue keeps the suite's test order.
                _tests = new Queue<TestItem>(testSuite.GetTestSequence().Where(test => !test.IsIgnored));
            }

            public TestExecutionId GetNextTest(int threadId)
            {
                // Both threads dequeue at once, and Queue is not thread-safe. An empty queue
                // yields null, which ends the thread's run.
                lock (_tests)
                    return _tests.Count == 0 ? null : new TestExecutionId(_tests.Dequeue().Id, 0);
            }

            public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId)
            {
                // TryAdd succeeds only once per thread id.
                if (_startedThreads.TryAdd(threadId, true))
                    Assert.True(_bothThreadsStarted.SignalAndWait(TimeSpan.FromSeconds(30)));
            }

            public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult) => Results[testExecutionId.TestId] = testNodeResult;
            public TestSuite GetTestSuite() => _testSuite;
            public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult) { }
            public void RegisterThreadStart(int threadId, string machineName) { }
            public void RegisterThreadFinish(int threadId, Exception testThreadError) { }
            public void ThreadCancelled(int threadId) { }
            public bool GetIsCancelled() => false;
        }

        [Fact]
        public void Two_in_process_test_threads_run_every_scenario_to_its_result_with_its_trace_and_the_assembly_hooks_once()
        {
            var suite = TestDiscoveryTests.Discover(TestDiscoveryTests.SampleTests);
            var assemblyReference = ((TestAssemblyCollection)suite.GetMostRootChildNodesOf(TestNodeType.TestAssembly).Single()).AssemblyReference;
            var manager = new ExecutionManager(suite);
            var appDomainManager = new AssemblyLoadContextManager(new AssemblyLoadContextFactory());
            using var sharedAppDomainHolder = new SharedAppDomainHolder();
            // One host of each isolation kind, so both run side by side against the same manager.
            var hosts = new ITestAssemblyExecutor[]
            {
                new InProcAppDomainTestAssemblyExecutorHost(appDomainManager),
                new SharedAppDomainTestAssemblyExecutorHost(appDomainManager, sharedAppDomainHolder)
            };
            // The first tests are taken up front so each host starts on a different test. The rest
            // are pulled through GetNextTest.
            var firstTests = new[] { manager.GetNextTest(1), manager.GetNextTest(2) };
            // The sample assembly is loaded once per process, so other runs may have counted before.
            var hooks = assemblyReference.Resolve().GetType("SampleTests.Hooks");
            // Reads the static counters on the sample's Hooks class by reflection.
            object[] HookCounts() => new[] { "InitializeCount", "CleanupCount" }.Select(field => (object)((int)hooks.GetField(field).GetValue(null))).ToArray();
            var countsBefore = HookCounts();

            Task.WaitAll(Enumerable.Range(0, 2).Select(index => Task.Run(() =>
            {
                using var host = hosts[index];
                host.Initialize(index + 1, manager, assemblyReference, new NullLogger(new RealTimeService()), assemblyReference.Location, null,
                    new TestExecutionConfiguration { CustomEnvironmentVariables = new Dictionary<string, string>() }, TestNode.DEFAULT_TARGET);
                // A null NextTestId means the thread kept running tests until the queue was empty.
                Assert.Null(host.RunTests(new TestThreadState(firstTests[index], null)).NextTestId);
                host.DeInitialize();
            })).ToArray());

            // Results are checked in suite order, whichever thread ran them. Trim drops the
            // trailing space when Error is empty.
            Assert.Equal(new[]
            {
                "Add two numbers: Succeeded",
                "Divide by zero: Failed Attempted to divide by zero.",
                "Write a line: Succeeded",
                "Pending step: Pending",
                "Ignored at run time: Ignored",
                "Read a row: InitializationFailed The database is not reachable",
                "Write a row: InitializationFailed The database is not reachable",
                "Parse a feature: Succeeded"
            }, suite.GetTestSequence().Where(test => !test.IsIgnored).Select(test =>
                $"{test.Title}: {manager.Results[test.Id].ResultType} {manager.Results[test.Id].Error}".Trim()));
            // Scenario tear-down output ends up in the first scenario's business messages.
            Assert.Contains("scenario cleanup", manager.Results[suite.GetTestSequence().First().Id].BusinessMessages);
            Assert.Equal("Hello from a scenario", manager.Results[suite.GetTestSequence().Single(test => test.Title == "Write a line").Id].BusinessMessages.Trim());
            Assert.Contains("Pending: No step definition for 'When I wait'", manager.Results[suite.GetTestSequence().Single(test => test.Title == "Pending step").Id].TechMessages);
            // Both counters rose by exactly one, so the assembly hooks ran once across both
            // threads and both hosts.
            Assert.Equal(countsBefore.Select(count => (object)((int)count + 1)), HookCounts());
        }
    }
}
