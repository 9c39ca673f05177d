using System.Collections.Generic;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Execution
{
    /// <summary>
    /// The test cases vstest asked to run.
    /// </summary>
    public class MultiTestCaseTestExecutorConfiguration
    {
        public IEnumerable<TestCase> TestCasesToTest { get; set; }
    }
}
