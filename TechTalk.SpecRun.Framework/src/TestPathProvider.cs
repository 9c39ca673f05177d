/*
 * Builds a slash-separated path for a test item from its ancestors, for example
 * "Target:Fast/TestAssembly:My+Tests/...".
 */
using System;
using System.Linq;
using System.Web;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    public class TestPathProvider
    {
        public string CalculatePath(TestItem testItem, bool excludeDefaultTarget = true)
        {
            var testNodes = testItem
                .GetParentChain()
                .SkipWhile(node => node.Type == TestNodeType.TestSuite); //skip test suite
            if (excludeDefaultTarget)
            {
                testNodes = testNodes
                    .Where(node => node.Type != TestNodeType.Target || node.Title != TestNode.DEFAULT_TARGET);
            }
            return String.Join("/", testNodes
                .Select(GetPathElement)
                .ToArray());
        }

        public string GetPathElement(TestNode testNode)
        {
            // UrlEncode turns "/" into "%2f" and spaces into "+", so titles can't add path
            // separators.
            return String.Format("{0}:{1}",
                testNode.Type,
                HttpUtility.UrlEncode(testNode.Title));
        }
    }
}
