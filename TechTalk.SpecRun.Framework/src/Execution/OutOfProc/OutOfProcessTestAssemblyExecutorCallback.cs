/*
 * Implements the out-of-process executor callback by forwarding each call except Dispose to the
 * test execution manager supplied at construction. Through it, the executor can fetch the test
 * suite and its next tests, report thread and test lifecycle events, and poll for cancellation. It
 * keeps no state of its own beyond that manager.
 */
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProc
{
    public class OutOfProcessTestAssemblyExecutorCallback: IOutOfProcessTestAssemblyExecutorCallback
    {
        private readonly ITestExecutionManager _executionManager;

        public OutOfProcessTestAssemblyExecutorCallback(ITestExecutionManager executionManager)
        {
            _executionManager = executionManager;
        }

        /// <summary>
        /// Returns whatever the manager hands out for this thread id; the callback adds no
        /// scheduling of its own.
        /// </summary>
        public TestExecutionId GetNextTest(int threadId)
        {
            return _executionManager.GetNextTest(threadId);
        }

        public TestSuite GetTestSuite()
        {
            return _executionManager.GetTestSuite();
        }

        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId)
        {
            _executionManager.RegisterTestItemStart(testExecutionId, threadId);
        }

        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId,
            TestNodeResultType preliminaryTestResult)
        {
            _executionManager.RegisterTestItemPreliminaryResult(testExecutionId, threadId, preliminaryTestResult);
        }

        public void RegisterThreadStart(int threadId, string machineName)
        {
            _executionManager.RegisterThreadStart(threadId, machineName);
        }

        public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult)
        {
            _executionManager.RegisterTestItemResult(testExecutionId, testNodeResult);
        }

        public void RegisterThreadFinish(int threadId)
        {
            // Passes null as the manager's second argument because this interface supplies only
            // the thread id.
            _executionManager.RegisterThreadFinish(threadId, null);
        }

        public void ThreadCancelled(int threadId)
        {
            _executionManager.ThreadCancelled(threadId);
        }

        public bool GetIsCancelled()
        {
            return _executionManager.GetIsCancelled();
        }

        /// <summary>
        /// Does nothing, so disposing this callback leaves the execution manager it forwards to
        /// untouched.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
