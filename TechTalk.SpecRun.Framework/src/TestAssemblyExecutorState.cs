/*
 * Tracks which test one executor thread is running for a single assembly and target, and where its
 * next test comes from. FetchNextTestExecutionReference peeks ahead by asking the execution
 * manager and caches the answer in _nextTestExecutionReference. ProceedToFirstOrNextTest then uses
 * that cached answer, or fetches the next id itself when nothing is cached, so a peeked test is
 * neither skipped nor requested twice. Test ids become references through the reference factory,
 * and node ids become nodes through the node sequence provider, both against the lazily loaded
 * suite.
 */
using System;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using SpecFlow.Plus.Shared.Extensions;
using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework
{
    public class TestAssemblyExecutorState : ITestAssemblyExecutorState
    {
        private readonly ITestExecutionManager _testExecutionManager;
        private readonly ITestSuiteNodeSequenceProvider _testSuiteNodeSequenceProvider;
        private readonly ITestExecutionReferenceFactory _testExecutionReferenceFactory;
        /// <summary>
        /// Identifies this executor's thread to the execution manager whenever GetNextTest is
        /// called.
        /// </summary>
        private readonly int _threadId;
        private readonly IAssemblyReference _testAssemblyReference;
        private readonly Lazy<TestSuite> _testSuiteLazy;

        public TestAssemblyExecutorState(ITestExecutionManager testExecutionManager, ITestSuiteNodeSequenceProvider testSuiteNodeSequenceProvider,
            ITestExecutionReferenceFactory testExecutionReferenceFactory, ITestThreadExecutionContext testThreadExecutionContext,
            IAssemblyReference testAssemblyReference, TestThreadState testThreadState, int threadId, string target)
        {
            _testExecutionManager = testExecutionManager;
            _testSuiteNodeSequenceProvider = testSuiteNodeSequenceProvider;
            _testExecutionReferenceFactory = testExecutionReferenceFactory;
            TestThreadExecutionContext = testThreadExecutionContext;
            _testAssemblyReference = testAssemblyReference;
            TestThreadState = testThreadState;
            _threadId = threadId;
            Target = target;
            // The suite is asked for once, when a test or node is first looked up.
            _testSuiteLazy = new Lazy<TestSuite>(testExecutionManager.GetTestSuite);
        }

        public TestSuite TestSuite => _testSuiteLazy.Value;
        public TestExecutionReference CurrentTestExecutionReference { get; private set; }
        public ITestThreadExecutionContext TestThreadExecutionContext { get; }
        public TestThreadState TestThreadState { get; }
        public string Target { get; }

        public TestNode GetCurrentlyInitializedNode()
        {
            // When the thread state records no node id, no node is being initialized, so null is
            // returned rather than an error.
            if (!TestThreadState.CurrentlyInitializedNodeId.HasValue)
                return null;

            var getTestNode = _testSuiteNodeSequenceProvider.GetTestNode(TestSuite, TestThreadState.CurrentlyInitializedNodeId.Value);
            if (getTestNode is ISuccess<TestNode> success)
                return success.Result;
            // A lookup failure that carries an exception is rethrown as is; any other failure
            // becomes a SpecRunException naming the id.
            if (getTestNode is ExceptionFailure exceptionFailure)
                throw exceptionFailure.Exception;

            throw new SpecRunException($"Could not find test node with id: {TestThreadState.CurrentlyInitializedNodeId.Value}");
        }

        /// <summary>
        /// Holds a peeked result between a FetchNextTestExecutionReference call and the following
        /// ProceedToFirstOrNextTest. Null means nothing has been peeked, a success carries the next
        /// reference, and a failure records that the manager reported no more tests.
        /// </summary>
        private IResult<TestExecutionReference> _nextTestExecutionReference = null;

        public bool CanContinueWithThisExecutor()
        {
            // True only when the current test belongs to the same assembly, compared with Equals,
            // and to the same target string this state was built with.
            return 
                CurrentTestExecutionReference.TestItem.TestAssembly.Equals(_testAssemblyReference) &&
                CurrentTestExecutionReference.TestItem.TestTarget == Target;
        }

        public TestExecutionReference FetchNextTestExecutionReference()
        {
            if (_nextTestExecutionReference is ISuccess<TestExecutionReference> success)
                return success.Result;

            // Once the manager has reported no more tests, later peeks return a null reference
            // without calling GetNextTest again.
            if (_nextTestExecutionReference is IFailure)
            {
                return _testExecutionReferenceFactory.BuildNullTestExecutionReference();
            }

            var testExecutionId = _testExecutionManager.GetNextTest(_threadId);

            if (testExecutionId == null)
            {
                _nextTestExecutionReference = Result<TestExecutionReference>.Failure("No more tests");
                return _testExecutionReferenceFactory.BuildNullTestExecutionReference();
            }

            var testExecutionReference = _testExecutionReferenceFactory.FromTestExecutionId(TestSuite, testExecutionId);
            _nextTestExecutionReference = Result<TestExecutionReference>.Success(testExecutionReference);
            
            return testExecutionReference;
        }

        public bool ProceedToFirstOrNextTest()
        {
            // Example: if a peek cached test 5 as a success, the current reference becomes test 5,
            // the cache is cleared and true is returned. A cached failure instead sets an empty
            // reference and returns false. In both cases the cache is cleared, so the next call
            // asks afresh.
            switch (_nextTestExecutionReference)
            {
                case ISuccess<TestExecutionReference> success:
                    CurrentTestExecutionReference = success.Result;
                    _nextTestExecutionReference = null;
                    return true;
                case IFailure _:
                    CurrentTestExecutionReference = new TestExecutionReference(null, null);
                    _nextTestExecutionReference = null;
                    return false;
            }

            // Before any current reference exists, the first test comes from the thread state's
            // NextTestId; later calls ask the manager. A null id gives a null reference and a
            // false result.
            var testExecutionId = CurrentTestExecutionReference == null
                ? TestThreadState.NextTestId
                : _testExecutionManager.GetNextTest(_threadId);

            CurrentTestExecutionReference = _testExecutionReferenceFactory.FromTestExecutionId(TestSuite, testExecutionId);
            _nextTestExecutionReference = null;
            return testExecutionId != null;
        }
    }
}
