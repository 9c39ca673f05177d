using System.Collections.Generic;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Source of the test collections a run works on.
    /// </summary>
    public interface ITestCollectionsProvider
    {
        IEnumerable<TestCollection> GetTestCollections();
    }
}
