using System.Collections.Generic;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Execution
{
    /// <summary>
    /// The sources vstest asked to run in full.
    /// </summary>
    public class MultiAssemblyTestExecutorConfiguration
    {
        public IEnumerable<string> AssembliesToTest { get; set; }
    }
}
