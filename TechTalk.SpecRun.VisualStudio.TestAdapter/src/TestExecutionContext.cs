/*
 * Builds the testing context used during a test run. It hands the run context, logger, profile
 * provider and execution environment to TestingContext, then attaches a TFS-based test filter
 * provider.
 */
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public class TestExecutionContext : 
        TestingContext
    {
        public TestExecutionContext(
            IRunContext runContext, 
            IFrameworkHandle frameworkHandle, 
            ILogger logger, 
            ProfileLicenseManager profileLicenseManager, 
            ITestProfileProvider testProfileProvider, 
            IExecutionEnvironment executionEnvironment)
            : base(runContext, logger, testProfileProvider, executionEnvironment)
        {
            // The framework handle is only needed here, so it goes to the filter provider together
            // with the run context.
            TfsTestFilterProvider = new TfsTestFilterProvider(runContext, frameworkHandle);
        }
    }
}
