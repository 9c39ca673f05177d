/*
 * Picks the suite's top-level test collections whose TestTarget equals the executor state's
 * Target. Reading TestSuite triggers the state's lazy suite load, and because the query is
 * deferred, the filter runs again on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using SpecFlow.Plus.Shared.Extensions;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public class TestCollectionsProvider : ITestCollectionsProvider
    {
        private readonly TestAssemblyExecutorState _testAssemblyExecutorState;

        public TestCollectionsProvider(TestAssemblyExecutorState testAssemblyExecutorState)
        {
            _testAssemblyExecutorState = testAssemblyExecutorState;
        }

        public IEnumerable<TestCollection> GetTestCollections()
        {
            return _testAssemblyExecutorState.TestSuite.SubNodes.OfType<TestCollection>()
                .Where(tc => tc.TestTarget == _testAssemblyExecutorState.Target);
        }
    }
}
