/*
 * Exposes an ITestExecutionManager through RemotableObjectHost by forwarding each call unchanged
 * to the manager given at construction. It adds no logic, locking or caching of its own. Return
 * values, exceptions and call order are those of the wrapped manager. Worker threads use it to
 * fetch the next test, report starts, preliminary and final results, and report thread start,
 * finish and cancellation.
 */
using System;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Each of the ten interface members passes its arguments straight through, so changes in
    /// behaviour belong in the wrapped manager, not here.
    /// </summary>
    public class RemotableTestExecutionManagerHost : RemotableObjectHost, ITestExecutionManager
    {
        /// <summary>
        /// Set once in the constructor with no null check; every member call dereferences it.
        /// </summary>
        private readonly ITestExecutionManager _testExecutionManager;

        public RemotableTestExecutionManagerHost(ITestExecutionManager testExecutionManager)
        {
            // The reference is stored as given, not copied, so the host and its creator share one
            // manager.
            _testExecutionManager = testExecutionManager;
        }

        public TestExecutionId GetNextTest(int threadId)
        {
            return _testExecutionManager.GetNextTest(threadId);
        }

        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId)
        {
            _testExecutionManager.RegisterTestItemStart(testExecutionId, threadId);
        }

        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult)
        {
            _testExecutionManager.RegisterTestItemPreliminaryResult(testExecutionId, threadId, preliminaryTestResult);
        }

        public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult)
        {
            _testExecutionManager.RegisterTestItemResult(testExecutionId, testNodeResult);
        }

        public void RegisterThreadStart(int threadId, string machineName)
        {
            _testExecutionManager.RegisterThreadStart(threadId, machineName);
        }

        public void RegisterThreadFinish(int threadId, Exception testThreadError)
        {
            _testExecutionManager.RegisterThreadFinish(threadId, testThreadError);
        }
        
        public void ThreadCancelled(int threadId)
        {
            _testExecutionManager.ThreadCancelled(threadId);
        }

        public bool GetIsCancelled()
        {
            return _testExecutionManager.GetIsCancelled();
        }

        public TestSuite GetTestSuite()
        {
            return _testExecutionManager.GetTestSuite();
        }
    }
}
