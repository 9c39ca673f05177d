/*
 * Turns discovered items into Visual Studio test platform cases: each item, or an evaluation case
 * for a source, becomes a TestCase built by the context's test case provider. That TestCase is
 * passed straight to the discovery sink, with no buffering or filtering.
 */
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Discovery
{
    public class VsTestTestCaseCollector: ITestCaseCollector
    {
        readonly TestDiscoveryContext _testDiscoveryContext;
        readonly ITestCaseDiscoverySink _testCaseDiscoverySink;

        public VsTestTestCaseCollector(
            TestDiscoveryContext testDiscoveryContext,
            ITestCaseDiscoverySink testCaseDiscoverySink)
        {
            _testDiscoveryContext = testDiscoveryContext;
            _testCaseDiscoverySink = testCaseDiscoverySink;
        }

        public void SendTestCase(TestItem testItem, string source)
        {
            // The provider is read from the context at each call, so it reflects whatever the
            // context holds at that moment.
            var testCase = _testDiscoveryContext.TestCaseProvider.CreateVsTestCase(testItem, source);
            _testCaseDiscoverySink.SendTestCase(testCase);
        }

        public void SendEvaluationTestCase(string source)
        {
            var testCase = _testDiscoveryContext.TestCaseProvider.CreateEvaluationTestCase(source);
            _testCaseDiscoverySink.SendTestCase(testCase);
        }
    }
}
