using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Execution
{
    /// <summary>
    /// Publishes nothing: live publishing of results is switched off.
    /// </summary>
    public class DisabledExecutionResultPublisher : IExecutionResultPublisher
    {
        public void PublishResults(TestRunResult result)
        {
        }
    }
}
