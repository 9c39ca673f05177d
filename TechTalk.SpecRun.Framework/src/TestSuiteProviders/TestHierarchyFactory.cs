using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    /// <summary>
    /// Each node is added to its parent's SubNodes. Ids are left 0; the suite provider numbers the
    /// finished tree.
    /// </summary>
    public class TestHierarchyFactory : ITestHierarchyFactory
    {
        public TestAssemblyCollection BuildTestAssemblyCollection(TestCollection parentCollection)
        {
            // Unlike features and scenarios, this node is linked to its parent through Attach
            // rather than by adding it to SubNodes here.
            var testAssemblyCollection = new TestAssemblyCollection(0, parentCollection);
            testAssemblyCollection.Attach(parentCollection);
            return testAssemblyCollection;
        }

        public TestCollection BuildFeatureTestCollection(TestAssemblyCollection parentTestNode, string title, string description,
            IEnumerable<string> tags, string sourceFile, int sourceLine, FSharpOption<string> ignoreMessage)
        {
            // An F# None is null, so any Some ignores the feature, even one with empty text.
            var feature = new TestCollection(0, parentTestNode, TestNodeType.Feature)
            {
                Title = title,
                Description = description,
                Tags = tags.ToList(),
                Source = new NodeSource(sourceFile, sourceLine),
                IsIgnored = ignoreMessage != null,
                IgnoreReason = ignoreMessage?.Value
            };
            parentTestNode.SubNodes.Add(feature);
            return feature;
        }

        public TestItem BuildScenarioTestItem(TestCollection parentFeatureTestCollection, string title, string description,
            IEnumerable<string> tags, int sourceLine, FSharpOption<string> ignoreMessage)
        {
            // The scenario takes its source file from its feature; the file is null when the
            // feature has no source.
            var scenario = new TestItem(0, parentFeatureTestCollection, TestNodeType.Scenario)
            {
                Title = title,
                Description = description,
                Tags = tags.ToList(),
                Source = new NodeSource(parentFeatureTestCollection.Source?.SourceFile, sourceLine),
                IsIgnored = ignoreMessage != null,
                IgnoreReason = ignoreMessage?.Value
            };
            // Scenarios are added in the order they are built, which is the order the provider
            // finds the methods.
            parentFeatureTestCollection.SubNodes.Add(scenario);
            return scenario;
        }
    }
}
