using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// FromTestExecutionId resolves the id within the given suite.
    /// </summary>
    public interface ITestExecutionReferenceFactory
    {
        TestExecutionReference FromTestExecutionId(TestSuite testSuite, TestExecutionId testExecutionId);
        TestExecutionReference BuildNullTestExecutionReference();
    }
}
