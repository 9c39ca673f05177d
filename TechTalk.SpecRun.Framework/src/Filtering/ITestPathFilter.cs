/*
 * A filter with a settable path that decides whether a test item matches.
 */
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    public interface ITestPathFilter
    {
        string Path { get; set; }

        bool Match(TestItem testItem);
    }
}
