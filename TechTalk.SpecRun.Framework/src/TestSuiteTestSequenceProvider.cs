using System.Linq;
using SpecFlow.Plus.Shared.ResultModel;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public interface ITestSuiteTestSequenceProvider
    {
        IResult<TestItem> GetTestItem(TestSuite testSuite, int testId);
    }

    public class TestSuiteTestSequenceProvider : ITestSuiteTestSequenceProvider
    {
        /// <summary>
        /// Not found is returned as a failure carrying an exception, and callers rethrow it.
        /// </summary>
        public IResult<TestItem> GetTestItem(TestSuite testSuite, int testId)
        {
            // A linear search of the test sequence on each call; the first test with the id wins.
            var testItem = testSuite.GetTestSequence().FirstOrDefault(item => item.Id == testId);

            if (testItem == null)
                return Result<TestItem>.Failure(new SpecRunException($"Could not find test with id: {testId}"));

            return Result<TestItem>.Success(testItem);
        }
    }
}
