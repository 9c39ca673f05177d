/*
 * Pairs a test execution id with the test item it resolves to; a reference with a null id counts
 * as null.
 */
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public class TestExecutionReference
    {
        public TestExecutionReference(TestExecutionId testExecutionId, TestItem testItem)
        {
            TestExecutionId = testExecutionId;
            TestItem = testItem;
        }

        public TestExecutionId TestExecutionId { get; }

        public TestItem TestItem { get; }

        public bool IsNull => TestExecutionId == null;

        /// <summary>
        /// Reads through TestExecutionId, so it throws a NullReferenceException when IsNull is
        /// true.
        /// </summary>
        public int TestId => TestExecutionId.TestId;
    }
}
