/*
 * Lets an executor pull work and report progress: get the next test for a thread, register thread
 * and test starts, preliminary and final results, and thread finish or cancellation, and read the
 * cancellation flag and the test suite.
 */
using System;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// SpecRun / Unit Test Provider Interface
    /// </summary>
    public interface ITestExecutionManager
    {
        TestExecutionId GetNextTest(int threadId);
        void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId);
        void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult);
        void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult);
        void RegisterThreadStart(int threadId, string machineName);
        void RegisterThreadFinish(int threadId, Exception testThreadError);
        void ThreadCancelled(int threadId);
        bool GetIsCancelled();
        TestSuite GetTestSuite();
    }
}
