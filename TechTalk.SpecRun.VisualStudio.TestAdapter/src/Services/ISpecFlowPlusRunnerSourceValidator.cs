/*
 * Decides from the adapter settings whether a source should be treated as holding these tests.
 */
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Services
{
    public interface ISpecFlowPlusRunnerSourceValidator
    {
        bool IsSpecFlowPlusTestCaseSource(string source, SpecRunVsTestAdapterSettings settings);
    }
}
