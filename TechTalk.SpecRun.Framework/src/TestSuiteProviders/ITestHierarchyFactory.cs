/*
 * Builds a three-level test tree: an assembly collection under a parent collection, feature
 * collections under an assembly collection, and scenario items under a feature collection.
 */
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface ITestHierarchyFactory
    {
        TestAssemblyCollection BuildTestAssemblyCollection(TestCollection parentCollection);

        /// <summary>
        /// The ignore message is an FSharpOption, so None can be passed when the feature is not
        /// ignored.
        /// </summary>
        TestCollection BuildFeatureTestCollection(TestAssemblyCollection parentTestNode, string title, string description, 
            IEnumerable<string> tags, string sourceFile, int sourceLine,
            Microsoft.FSharp.Core.FSharpOption<string> ignoreMessage);

        TestItem BuildScenarioTestItem(TestCollection parentFeatureTestCollection, string title, 
            string description, IEnumerable<string> tags, int sourceLine,
            Microsoft.FSharp.Core.FSharpOption<string> ignoreMessage);
    }
}
