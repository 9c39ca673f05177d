/*
 * Builds the testing context used during test discovery. It hands the platform's discovery
 * context, logger, profile provider and execution environment to the TestingContext base
 * constructor.
 */
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public class TestDiscoveryContext : 
        TestingContext
    {
        public TestDiscoveryContext(
            IDiscoveryContext discoveryContext, 
            ILogger logger, 
            ProfileLicenseManager profileLicenseManager,
            ITestProfileProvider testProfileProvider, 
            IExecutionEnvironment executionEnvironment)
            : base(discoveryContext, logger, testProfileProvider, executionEnvironment)
        {
            // Discovery runs with no TFS test filter provider, whereas the execution context
            // builds one from its run context and framework handle.
            TfsTestFilterProvider = null;
        }
    }
}
