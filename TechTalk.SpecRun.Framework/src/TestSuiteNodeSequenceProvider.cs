/*
 * Looks up test nodes in the suite's node sequence. GetTestNode scans the sequence in order and
 * takes the first node whose Id matches. When none matches, it returns a failure that carries a
 * SpecRunException.
 */
using System.Collections.Generic;
using System.Linq;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework
{
    public class TestSuiteNodeSequenceProvider : ITestSuiteNodeSequenceProvider
    {
        public IEnumerable<TestNode> GetNodeSequence(TestSuite testSuite)
        {
            return testSuite.GetNodeSequence();
        }

        public IResult<TestNode> GetTestNode(TestSuite testSuite, int nodeId)
        {
            var testNode = GetNodeSequence(testSuite).FirstOrDefault(node => node.Id == nodeId);

            if (testNode == null)
                return Result<TestNode>.Failure(new SpecRunException($"Could not find test node with id: {nodeId}"));

            return Result<TestNode>.Success(testNode);
        }
    }
}
