using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// The tests a test thread runs in one RunTests call: the current one and a look-ahead at the next.
    /// </summary>
    public interface ITestAssemblyExecutorState
    {
        TestExecutionReference CurrentTestExecutionReference { get; }
        ITestThreadExecutionContext TestThreadExecutionContext { get; }
        bool ProceedToFirstOrNextTest();
        bool CanContinueWithThisExecutor();
        TestExecutionReference FetchNextTestExecutionReference();
    }
}
