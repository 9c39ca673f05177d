/*
 * An immutable snapshot of a worker thread: the next test to run and the nullable id of the node
 * it is currently initializing.
 */
using System;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class TestThreadState
    {   
        public TestThreadState(TestExecutionId nextTestId, int? currentlyInitializedNodeId)
        {
            NextTestId = nextTestId;
            CurrentlyInitializedNodeId = currentlyInitializedNodeId;
        }

        public TestExecutionId NextTestId { get; }

        public int? CurrentlyInitializedNodeId { get; }
	}
}
