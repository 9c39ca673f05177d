using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// What the profile provider and the filter provider read from the context of a discovery or
    /// a run.
    /// </summary>
    public interface ITestingContext
    {
        SpecRunVsTestAdapterSettings Settings { get; }
        IVsTestCaseProvider TestCaseProvider { get; }
    }
}
