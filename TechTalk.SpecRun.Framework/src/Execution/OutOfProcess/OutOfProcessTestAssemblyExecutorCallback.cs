/*
 * Implements IOutOfProcessTestAssemblyExecutorCallback by forwarding test, thread, result and
 * cancellation calls, with their return values, to the ITestExecutionManager given at
 * construction. PostExecutorPort instead goes to a separate delegate. The class holds only these
 * two references, so any required call order comes from the manager.
 */
using System;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    public class OutOfProcessTestAssemblyExecutorCallback : IOutOfProcessTestAssemblyExecutorCallback
    {
        private readonly ITestExecutionManager _executionManager;
        /// <summary>
        /// Receives the ports passed to PostExecutorPort; unlike the manager, it may be null.
        /// </summary>
        private readonly Action<UInt16> _executorPortReceivedCallback;

        public OutOfProcessTestAssemblyExecutorCallback(ITestExecutionManager executionManager,
            Action<ushort> executorPortReceivedCallback)
        {
            _executionManager = executionManager;
            _executorPortReceivedCallback = executorPortReceivedCallback;
        }

        public TestExecutionId GetNextTest(int threadId)
        {
            return _executionManager.GetNextTest(threadId);
        }

        public TestSuite GetTestSuite()
        {
            return _executionManager.GetTestSuite();
        }

        public void PostExecutorPort(ushort port)
        {
            // The null-conditional call means that, without a delegate, a reported port is
            // silently dropped rather than causing an exception.
            _executorPortReceivedCallback?.Invoke(port);
        }

        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId)
        {
            _executionManager.RegisterTestItemStart(testExecutionId, threadId);
        }

        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult)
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
            // This interface method has no second value to give, so the manager's second parameter
            // always receives null here.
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
        /// Nothing is released: neither the manager nor the delegate is disposed by this method.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
