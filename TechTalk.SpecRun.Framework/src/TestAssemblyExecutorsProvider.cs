/*
 * Collects the assembly-level initialize or cleanup executors for every test collection the
 * collections provider returns. It flattens each collection, then each TestAssemblyCollection
 * among that collection's sub-nodes, then that assembly collection's executors, into one sequence.
 * The result is deferred LINQ, so the collections provider is queried each time the sequence is
 * enumerated. Executors come out in collection order first, then in sub-node order.
 */
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using System.Linq;
using SpecFlow.Plus.Shared.Extensions;

namespace TechTalk.SpecRun.Framework
{
    public class TestAssemblyExecutorsProvider : ITestAssemblyExecutorsProvider
    {
        private readonly ITestCollectionsProvider _testCollectionsProvider;

        public TestAssemblyExecutorsProvider(ITestCollectionsProvider testCollectionsProvider)
        {
            _testCollectionsProvider = testCollectionsProvider;
        }

        public IEnumerable<ITaskExecutor> GetTestAssemblyInitializeExecutors()
        {
            // OfType drops sub-nodes of other types, so a collection without assembly collections
            // contributes nothing.
            return _testCollectionsProvider.GetTestCollections()
                .Select(testCollection => new {testCollection, assemblyCollections = testCollection.SubNodes.OfType<TestAssemblyCollection>()})
                .SelectMany(
                    e => e.assemblyCollections,
                    (e, assemblyCollection) => new {e, assemblyCollection})
                .SelectMany(
                    e => e.assemblyCollection.AssemblyInitializeExecutors,
                    (e, assemblyInitializeExecutor) => assemblyInitializeExecutor);
        }

        public IEnumerable<ITaskExecutor> GetTestAssemblyCleanupExecutors()
        {
            // Walks the same path as the initialize list, but reads AssemblyCleanupExecutors
            // instead.
            return _testCollectionsProvider.GetTestCollections()
                .Select(testCollection => new { testCollection, assemblyCollections = testCollection.SubNodes.OfType<TestAssemblyCollection>() })
                .SelectMany(
                    e => e.assemblyCollections,
                    (e, assemblyCollection) => new { e, assemblyCollection })
                .SelectMany(
                    e => e.assemblyCollection.AssemblyCleanupExecutors,
                    (e, assemblyCleanupExecutor) => assemblyCleanupExecutor);
        }
    }
}
