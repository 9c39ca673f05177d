using System.Linq;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestOrchestration;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer
{
    /// <summary>
    /// How the executions of a retried test reach vstest (the profile's VSTest settings): each as
    /// its own result (Separate), or one result per test when the run is finished (Unified). A
    /// unified test whose executions succeeded at the pass rate (a share, or a number of them)
    /// passes, one short of it fails; without a pass rate, or for a test that did not run, its
    /// concluded result stands.
    /// </summary>
    public class CombineTestResult
    {
        private readonly VSTestSettings _settings;

        public CombineTestResult(VSTestSettings settings)
        {
            _settings = settings;
        }

        public bool IsUnified => _settings.TestRetryResults == TestRetryResult.Unified;

        public TestNodeResultType GetResultType(TestItemResult testItemResult)
        {
            var concludedResult = TestExecutionManager.GetConcludedResult(testItemResult);
            var group = concludedResult.GetGroup();
            if (concludedResult == TestNodeResultType.Ignored || group == TestNodeResultTypeGroup.Pending || group == TestNodeResultTypeGroup.Warning)
                return concludedResult;

            var succeeded = testItemResult.Executions.Count(execution => execution.ResultType == TestNodeResultType.Succeeded);
            if (_settings.PassRateAbsolute != null)
                return succeeded >= _settings.PassRateAbsolute ? TestNodeResultType.Succeeded : TestNodeResultType.Failed;
            if (_settings.PassRateRelative != null)
                return succeeded >= _settings.PassRateRelative * testItemResult.Executions.Count ? TestNodeResultType.Succeeded : TestNodeResultType.Failed;
            return concludedResult;
        }
    }
}
