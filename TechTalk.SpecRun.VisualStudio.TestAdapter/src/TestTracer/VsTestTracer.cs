using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer
{
    /// <summary>
    /// Reports the run of one source to vstest: each test's start, then its result (outcome,
    /// times, error, messages) and end, as CombineTestResult says; the trace lines of the run and a
    /// framework error as messages. Cancel asks the run to stop until it stops reporting
    /// cancellations.
    /// </summary>
    public class VsTestTracer : ITestRunTracer
    {
        private readonly IFrameworkHandle _frameworkHandle;
        private readonly IVsTestCaseProvider _testCaseProvider;
        private readonly string _source;
        private readonly CombineTestResult _combineTestResult;
        /// <summary>
        /// Volatile, as Cancel and StopReportingCancellations may run on different threads.
        /// </summary>
        private volatile bool _reportCancellations = true;

        public VsTestTracer(IFrameworkHandle frameworkHandle, IVsTestCaseProvider testCaseProvider, string source, CombineTestResult combineTestResult)
        {
            _frameworkHandle = frameworkHandle;
            _testCaseProvider = testCaseProvider;
            _source = source;
            _combineTestResult = combineTestResult;
        }

        public event Action OnClientCancel;

        public void Cancel()
        {
            // Once the run has stopped reporting cancellations, a late Cancel no longer raises
            // OnClientCancel.
            if (_reportCancellations)
                OnClientCancel?.Invoke();
        }

        public void TestRunStarted(TestSuite testSuite, TestProfile testProfile)
        {
        }

        public void TestRunFinished(TestRunResult testRunResult)
        {
            if (testRunResult.FrameworkError != null)
                _frameworkHandle.SendMessage(TestMessageLevel.Error, "SpecRun: " + testRunResult.FrameworkError);
            // When unified, results wait for the run's end, so all executions of a test become one
            // vstest result. Otherwise TestFinished records each one.
            if (!_combineTestResult.IsUnified)
                return;
            foreach (var test in testRunResult.Tests)
            {
                Record(test.Executions, _combineTestResult.GetResultType(test));
            }
        }

        public void TestThreadStarted(TestThreadResult testThreadResult)
        {
        }

        public void TestThreadFinished(TestThreadResult testThreadResult)
        {
        }

        public void TestStarted(TestItemExecutionResult testItemExecutionResult)
        {
            // When unified, only the first execution (index 0) starts the test case, to match the
            // single result recorded at the run's end.
            if (!_combineTestResult.IsUnified || testItemExecutionResult.TestItemExecutionIndex == 0)
                _frameworkHandle.RecordStart(GetTestCase(testItemExecutionResult));
        }

        public void TestFinished(TestItemExecutionResult testItemExecutionResult)
        {
            if (!_combineTestResult.IsUnified)
                Record(new List<TestItemExecutionResult> { testItemExecutionResult }, testItemExecutionResult.ResultType);
        }

        public void StopReportingCancellations()
        {
            _reportCancellations = false;
        }

        public void TraceMessage(int testThreadId, string message)
        {
            _frameworkHandle.SendMessage(TestMessageLevel.Informational, message);
        }

        public void TraceError(int testThreadId, string message)
        {
            _frameworkHandle.SendMessage(TestMessageLevel.Error, message);
        }

        private TestCase GetTestCase(TestItemExecutionResult execution) => _testCaseProvider.CreateVsTestCase(execution.TestItemResult.TestNode, _source);

        /// <summary>
        /// executions must not be empty, or First throws.
        /// </summary>
        private void Record(List<TestItemExecutionResult> executions, TestNodeResultType resultType)
        {
            var first = executions.First();
            // Executions without a result give no error or messages, but they still count for the
            // times.
            var results = executions.Select(execution => execution.Result).Where(result => result != null).ToList();
            // One execution shows its own title, several show the test's title. Start comes from
            // the first execution and end from the last. Duration is the sum: runs of 2 s and 3 s
            // give 5 s, whatever gap lies between them. The error and stack trace come from the
            // last execution that has one.
            var testResult = new TestResult(GetTestCase(first))
            {
                DisplayName = executions.Count == 1 ? first.ExecutionTitle : first.TestItemResult.Title,
                Outcome = GetOutcome(resultType),
                StartTime = first.ExecutionTime.StartTime,
                EndTime = executions.Last().ExecutionTime.EndTime,
                Duration = TimeSpan.FromTicks(executions.Sum(execution => execution.ExecutionTime.Duration.Ticks)),
                ErrorMessage = results.Select(result => result.Error).LastOrDefault(error => error != null),
                ErrorStackTrace = results.Select(result => result.StackTrace).LastOrDefault(stackTrace => stackTrace != null),
                ComputerName = Environment.MachineName
            };
            // Empty texts are dropped, so runs printing "a" and nothing give just "a".
            var messages = string.Join(Environment.NewLine, results.Select(result => result.Messages).Where(text => text.Length > 0));
            if (messages.Length > 0)
                testResult.Messages.Add(new TestResultMessage(TestResultMessage.StandardOutCategory, messages));
            // The result is recorded before RecordEnd closes the test case with the same outcome.
            _frameworkHandle.RecordResult(testResult);
            _frameworkHandle.RecordEnd(testResult.TestCase, testResult.Outcome);
        }

        private static TestOutcome GetOutcome(TestNodeResultType resultType)
        {
            switch (resultType.GetGroup())
            {
                case TestNodeResultTypeGroup.Success:
                    // Ignored falls in the success group but shows as skipped in vstest.
                    return resultType == TestNodeResultType.Ignored ? TestOutcome.Skipped : TestOutcome.Passed;
                case TestNodeResultTypeGroup.Pending:
                case TestNodeResultTypeGroup.Warning:
                    return TestOutcome.Skipped;
                case TestNodeResultTypeGroup.Error:
                    return TestOutcome.Failed;
                default:
                    // A group not listed here leaves the outcome None.
                    return TestOutcome.None;
            }
        }
    }
}
