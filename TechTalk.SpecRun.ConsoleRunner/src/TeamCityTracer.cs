using System;
using System.Linq;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.ConsoleRunner
{
    /// <summary>
    /// Reports the run to TeamCity as service messages on the console: the run is a test suite,
    /// each test thread a flow, and each test execution a test of that flow.
    /// </summary>
    public class TeamCityTracer : ITestRunTracer
    {
        /// <summary>
        /// Set when the run starts and reused when it finishes, so that testSuiteFinished names the
        /// same suite as testSuiteStarted.
        /// </summary>
        private string _suiteName;

        /// <summary>
        /// Handlers are neither stored nor raised.
        /// </summary>
        public event Action OnClientCancel
        {
            add { }
            remove { }
        }

        public void TestRunStarted(TestSuite testSuite, TestProfile testProfile)
        {
            _suiteName = testProfile.Name;
            WriteServiceMessage("testSuiteStarted", ("name", _suiteName));
        }

        public void TestRunFinished(TestRunResult testRunResult)
        {
            if (testRunResult.FrameworkError != null)
            {
                WriteServiceMessage("message", ("text", testRunResult.FrameworkError.Message), ("errorDetails", testRunResult.FrameworkError.ToString()), ("status", "ERROR"));
            }

            WriteServiceMessage("testSuiteFinished", ("name", _suiteName));
        }

        public void TestThreadStarted(TestThreadResult testThreadResult)
        {
            WriteServiceMessage("flowStarted", ("flowId", FlowId(testThreadResult.ThreadId)));
        }

        public void TestThreadFinished(TestThreadResult testThreadResult)
        {
            if (testThreadResult.TestThreadError != null)
            {
                WriteServiceMessage("message", ("text", testThreadResult.TestThreadError.Message), ("errorDetails", testThreadResult.TestThreadError.ToString()), ("status", "ERROR"), ("flowId", FlowId(testThreadResult.ThreadId)));
            }

            WriteServiceMessage("flowFinished", ("flowId", FlowId(testThreadResult.ThreadId)));
        }

        public void TestStarted(TestItemExecutionResult testItemExecutionResult)
        {
            WriteServiceMessage("testStarted", ("name", TestName(testItemExecutionResult)), ("flowId", FlowId(testItemExecutionResult.ThreadId)));
        }

        public void TestFinished(TestItemExecutionResult testItemExecutionResult)
        {
            var name = TestName(testItemExecutionResult);
            var flowId = FlowId(testItemExecutionResult.ThreadId);
            var result = testItemExecutionResult.Result;
            switch (testItemExecutionResult.ResultType.GetGroup())
            {
                // Success results send no extra message before testFinished. Ignored sits in the
                // success group but falls through to testIgnored, like every group other than
                // Error.
                case TestNodeResultTypeGroup.Success when testItemExecutionResult.ResultType != TestNodeResultType.Ignored:
                    break;
                case TestNodeResultTypeGroup.Error:
                    // Without a result, the result type's name becomes the message and the details
                    // stay empty.
                    WriteServiceMessage("testFailed", ("name", name), ("message", result?.Error ?? testItemExecutionResult.ResultType.ToString()), ("details", result?.StackTrace ?? ""), ("flowId", flowId));
                    break;
                default:
                    WriteServiceMessage("testIgnored", ("name", name), ("message", testItemExecutionResult.ResultType.ToString()), ("flowId", flowId));
                    break;
            }

            if (!string.IsNullOrEmpty(result?.Messages))
            {
                WriteServiceMessage("testStdOut", ("name", name), ("out", result.Messages), ("flowId", flowId));
            }

            // The cast truncates to whole milliseconds, so 1234.9 ms is sent as 1234. A negative
            // duration, such as an end time before the start, is sent as 0.
            var duration = (long)testItemExecutionResult.ExecutionTime.Duration.TotalMilliseconds;
            WriteServiceMessage("testFinished", ("name", name), ("duration", Math.Max(0, duration).ToString()), ("flowId", flowId));
        }

        public void StopReportingCancellations()
        {
        }

        public void TraceMessage(int testThreadId, string message)
        {
            WriteServiceMessage("message", ("text", message), ("flowId", FlowId(testThreadId)));
        }

        public void TraceError(int testThreadId, string message)
        {
            WriteServiceMessage("message", ("text", message), ("status", "ERROR"), ("flowId", FlowId(testThreadId)));
        }

        private static string TestName(TestItemExecutionResult testItemExecutionResult)
        {
            // The first parent title is dropped and the rest joined with dots. For example,
            // parents Root and Feature with execution title Scenario give Feature.Scenario.
            return string.Join(".", testItemExecutionResult.TestItemResult.ParentTitles.Skip(1).Concat(new[] { testItemExecutionResult.ExecutionTitle }));
        }

        /// <summary>
        /// A negative thread id is the main flow; the others become thread0, thread1 and so on.
        /// Start, finish and trace messages of one thread must use the same id.
        /// </summary>
        private static string FlowId(int threadId) => threadId < 0 ? "main" : "thread" + threadId;

        private static void WriteServiceMessage(string messageName, params (string Name, string Value)[] attributes)
        {
            // Output looks like ##teamcity[testStarted name='x' flowId='thread1']. Every value
            // goes through Escape.
            Console.WriteLine("##teamcity[{0} {1}]", messageName, string.Join(" ", attributes.Select(a => $"{a.Name}='{Escape(a.Value)}'")));
        }

        /// <summary>
        /// TeamCity's escaping: a vertical bar before |, ', [, ], and n / r for line breaks.
        /// </summary>
        private static string Escape(string value)
        {
            // The bar must be replaced first, or the bars added by the later replacements would be
            // doubled too. Null is written as an empty value. Example: a|b'c becomes a||b|'c.
            return (value ?? "")
                .Replace("|", "||")
                .Replace("'", "|'")
                .Replace("\n", "|n")
                .Replace("\r", "|r")
                .Replace("[", "|[")
                .Replace("]", "|]");
        }
    }
}
