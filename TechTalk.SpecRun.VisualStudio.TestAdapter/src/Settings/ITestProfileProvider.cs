/*
 * Reads adapter settings from a discovery context, and the test profile for a test assembly path.
 */
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Settings
{
    public interface ITestProfileProvider
    {
        SpecRunVsTestAdapterSettings GetSettings(IDiscoveryContext discoveryContext);
        TestProfile GetTestProfile(string testAssemblyPath, ITestingContext testingContext);
    }
}
