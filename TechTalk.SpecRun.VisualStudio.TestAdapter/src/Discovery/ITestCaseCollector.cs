/*
 * Forwards discovered test items, or an evaluation test case, for a named source.
 */
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Discovery
{
    public interface ITestCaseCollector
    {
        void SendTestCase(TestItem testItem, string source);
        void SendEvaluationTestCase(string source);
    }
}
