using SpecFlow.Plus.Shared.ResultModel;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Looks up a suite node by its id, returning an IResult.
    /// </summary>
    public interface ITestSuiteNodeSequenceProvider
    {
        IResult<TestNode> GetTestNode(TestSuite testSuite, int nodeId);
    }
}
