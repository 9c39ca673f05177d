using System.Collections.Generic;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Discovery;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// vstest's entry for discovery: the scenarios of each SpecRun test assembly become test cases.
    /// </summary>
    [FileExtension(".dll")]
    [DefaultExecutorUri(SpecRunTestExecutor.ExecutorUri)]
    public class SpecRunTestDiscoverer : ITestDiscoverer
    {
        public void DiscoverTests(IEnumerable<string> sources, IDiscoveryContext discoveryContext, IMessageLogger logger, ITestCaseDiscoverySink discoverySink)
        {
            // One container serves every source of the call and is disposed when the last one is
            // done.
            using (var container = new TestAdapterContainerBuilder().BuildForDiscovery(discoveryContext, logger, discoverySink))
            {
                // Sources are discovered one by one with the same discoverer; an exception stops
                // the remaining sources.
                var discoverer = container.Resolve<SingleSourceTestDiscoverer>();
                foreach (var source in sources)
                {
                    discoverer.Discover(source);
                }
            }
        }
    }
}
