/*
 * Callback surface for an out-of-process executor. It mirrors ITestExecutionManager, except that
 * thread finish carries no exception and PostExecutorPort reports a port as an unsigned 16-bit
 * number.
 */
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public interface IOutOfProcessTestAssemblyExecutorCallback
    {
        TestExecutionId GetNextTest(int threadId);
        TestSuite GetTestSuite();
        void PostExecutorPort(ushort port);
        void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId);
        void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult);
        void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult);
        void RegisterThreadStart(int threadId, string machineName);
        void RegisterThreadFinish(int threadId);
        void ThreadCancelled(int threadId);
        bool GetIsCancelled();
    }
}
