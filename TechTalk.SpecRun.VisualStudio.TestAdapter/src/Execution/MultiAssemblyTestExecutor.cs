/*
 * Runs tests assembly by assembly: for each configured assembly path it asks the context's filter
 * provider for a filter, then runs that source through the shared single-source executor, one
 * after another on the calling thread.
 */
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Filtering;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Execution
{
    public class MultiAssemblyTestExecutor : IMultiSourceTestExecutor
    {
        readonly TestingContext _testingContext;
        readonly ISingleSourceTestExecutor _singleSourceTestExecutor;
        readonly ILogger _logger;
        readonly MultiAssemblyTestExecutorConfiguration _configuration;
        /// <summary>
        /// Set by Cancel, possibly from another thread, and read before each assembly; volatile
        /// ensures the loop sees the write.
        /// </summary>
        volatile bool _cancelled;

        public MultiAssemblyTestExecutor(ILogger logger, MultiAssemblyTestExecutorConfiguration configuration,
            TestingContext testingContext, ISingleSourceTestExecutor singleSourceTestExecutor)
        {
            _testingContext = testingContext;
            _singleSourceTestExecutor = singleSourceTestExecutor;
            _logger = logger;
            _configuration = configuration;
        }

        public void Run()
        {
            _logger.Debug("RunTests with Assemblies");
            TestProcess.DumpProcessInfo(_logger);
            foreach (string source in _configuration.AssembliesToTest)
            {
                if (_cancelled)
                    break;
                // With no filter provider, the null-conditional operator leaves the filter null,
                // and that null is passed on to the executor.
                FilterItem filter = _testingContext.TfsTestFilterProvider?.GetFilter(source, _testingContext);
                _singleSourceTestExecutor.Run(source, filter);
            }
        }

        /// <summary>
        /// Cancel stops the source in progress through the single-source executor, and no later
        /// source starts.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
            _singleSourceTestExecutor.Cancel();
        }
    }
}
