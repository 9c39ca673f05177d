using System;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Logging
{
    /// <summary>
    /// Receives the progress of a run: the run, each test thread and each test execution, and
    /// trace lines of the threads (a negative thread id is the main thread).
    /// </summary>
    public interface ITestRunTracer
    {
        /// <summary>
        /// Raised when the user asks to stop the run.
        /// </summary>
        event Action OnClientCancel;

        void TestRunStarted(TestSuite testSuite, TestProfile testProfile);
        void TestRunFinished(TestRunResult testRunResult);
        void TestThreadStarted(TestThreadResult testThreadResult);
        void TestThreadFinished(TestThreadResult testThreadResult);
        void TestStarted(TestItemExecutionResult testItemExecutionResult);
        void TestFinished(TestItemExecutionResult testItemExecutionResult);
        void StopReportingCancellations();
        void TraceMessage(int testThreadId, string message);
        void TraceError(int testThreadId, string message);
    }
}
