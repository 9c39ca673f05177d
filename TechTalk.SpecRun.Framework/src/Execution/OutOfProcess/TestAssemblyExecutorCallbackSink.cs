using System;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The execution manager of the test assembly executor in an executor program: every call goes
    /// to the runner's callback. A thread's error is dropped, as the callback takes none.
    /// </summary>
    public class TestAssemblyExecutorCallbackSink : ITestExecutionManager
    {
        private readonly IOutOfProcessTestAssemblyExecutorCallback _callback;

        public TestAssemblyExecutorCallbackSink(IOutOfProcessTestAssemblyExecutorCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// When the callback is OutOfProcessTestAssemblyExecutorCallbackClient, each of these calls
        /// blocks until the runner answers, so every test start and result waits on the runner.
        /// </summary>
        public TestExecutionId GetNextTest(int threadId) => _callback.GetNextTest(threadId);
        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId) => _callback.RegisterTestItemStart(testExecutionId, threadId);

        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult) =>
            _callback.RegisterTestItemPreliminaryResult(testExecutionId, threadId, preliminaryTestResult);

        public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult) => _callback.RegisterTestItemResult(testExecutionId, testNodeResult);
        public void RegisterThreadStart(int threadId, string machineName) => _callback.RegisterThreadStart(threadId, machineName);
        /// <summary>
        /// To the runner, a thread that finished with an error looks the same as one that finished
        /// cleanly.
        /// </summary>
        public void RegisterThreadFinish(int threadId, Exception testThreadError) => _callback.RegisterThreadFinish(threadId);
        public void ThreadCancelled(int threadId) => _callback.ThreadCancelled(threadId);
        /// <summary>
        /// Cancellation is asked of the callback on every call and is never cached here.
        /// </summary>
        public bool GetIsCancelled() => _callback.GetIsCancelled();
        public TestSuite GetTestSuite() => _callback.GetTestSuite();
    }
}
