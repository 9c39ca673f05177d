using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// A scenario becomes a test case named by its assembly, target (unless the default one),
    /// feature and title, with its source file and line, its tags as Category traits and its test
    /// path, by which a selected test case is found again in a run.
    /// </summary>
    public class VsTestCaseProvider : IVsTestCaseProvider
    {
        public const string CategoryTrait = "Category";

        public static readonly TestProperty TestPathProperty =
            TestProperty.Register("SpecRun.TestPath", "Test path", typeof(string), typeof(TestCase));

        private static readonly Uri ExecutorUri = new Uri(SpecRunTestExecutor.ExecutorUri);

        public static string GetTestPath(TestCase testCase) => testCase.GetPropertyValue(TestPathProperty, (string)null);

        public TestCase CreateEvaluationTestCase(string source)
        {
            return new TestCase(GetEvalFullyQualifiedTestCaseName(Path.GetFileNameWithoutExtension(source)), ExecutorUri, source) { DisplayName = "Evaluation" };
        }

        public string GetEvalFullyQualifiedTestCaseName(string assemblyName) => assemblyName + ".Evaluation";

        public TestCase CreateVsTestCase(TestItem testItem, string source)
        {
            var names = testItem.GetParentChain()
                .Where(node => node.Type != TestNodeType.TestSuite && !(node.Type == TestNodeType.Target && node.Title == TestNode.DEFAULT_TARGET))
                .Select(node => node.Title);
            var testCase = new TestCase(string.Join(".", names), ExecutorUri, source)
            {
                DisplayName = testItem.Title,
                CodeFilePath = testItem.Source?.SourceFile,
                LineNumber = testItem.Source?.SourceLine ?? 0
            };
            foreach (var tag in testItem.Tags ?? Enumerable.Empty<string>())
            {
                testCase.Traits.Add(CategoryTrait, tag);
            }

            testCase.SetPropertyValue(TestPathProperty, new TestPathProvider().CalculatePath(testItem));
            return testCase;
        }
    }
}
