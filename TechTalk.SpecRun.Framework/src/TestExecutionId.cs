/*
 * Identifies one execution of a test by pairing the test id with an execution index.
 */
using System;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class TestExecutionId
    {
        public readonly int TestId;
        public readonly int ExecutionIndex;

        /// <summary>
        /// Equals is not overridden, so two instances with the same values are still unequal.
        /// </summary>
        public TestExecutionId(int testId, int executionIndex)
        {
            TestId = testId;
            ExecutionIndex = executionIndex;
        }

        public override string ToString()
        {
            // For example, test 12 at index 0 prints "12/0".
            return string.Format("{0}/{1}", TestId, ExecutionIndex);
        }
    }
}
