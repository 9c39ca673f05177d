/*
 * Turns a test execution id into a reference by finding its test item in the suite through the
 * test sequence provider. A null id maps to the empty reference without any lookup.
 */
using System;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using SpecFlow.Plus.Shared.Extensions;
using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework
{
    public class TestExecutionReferenceFactory : ITestExecutionReferenceFactory
    {
        private readonly ITestSuiteTestSequenceProvider _testSuiteTestSequenceProvider;

        public TestExecutionReferenceFactory(ITestSuiteTestSequenceProvider testSuiteTestSequenceProvider)
        {
            _testSuiteTestSequenceProvider = testSuiteTestSequenceProvider;
        }

        public TestExecutionReference FromTestExecutionId(TestSuite testSuite, TestExecutionId testExecutionId)
        {
            if (testExecutionId == null)
                return BuildNullTestExecutionReference();

            var getTestItem = _testSuiteTestSequenceProvider.GetTestItem(testSuite, testExecutionId.TestId);
            if (getTestItem is ISuccess<TestItem> success)
                return new TestExecutionReference(testExecutionId, success.Result);
            // A failure that carries an exception rethrows it; any other failure becomes a
            // SpecRunException containing the missing test id.
            if (getTestItem is ExceptionFailure exceptionFailure)
                throw exceptionFailure.Exception;

            throw new SpecRunException($"Could not find test with id: {testExecutionId.TestId}");
        }

        public TestExecutionReference BuildNullTestExecutionReference()
        {
            // Both parts are null, so IsNull is true on the result.
            return new TestExecutionReference(null, null);
        }
    }
}
