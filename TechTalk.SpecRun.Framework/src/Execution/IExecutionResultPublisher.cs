/*
 * Declares a publisher that receives a TestRunResult and returns nothing, so any output is a side
 * effect.
 */
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Execution
{
    public interface IExecutionResultPublisher
    {
        void PublishResults(TestRunResult result);
    } 
}
