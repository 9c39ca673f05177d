/*
 * Builds platform test cases from test items, plus evaluation test cases and their fully qualified
 * names per assembly.
 */
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public interface IVsTestCaseProvider
    {
        TestCase CreateEvaluationTestCase(string source);
        string GetEvalFullyQualifiedTestCaseName(string assemblyName);
        TestCase CreateVsTestCase(TestItem testItem, string source);
    }
}
