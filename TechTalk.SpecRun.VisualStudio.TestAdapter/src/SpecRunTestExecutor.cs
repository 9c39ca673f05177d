using System.Collections.Generic;
using BoDi;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Execution;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// vstest's entry for execution: runs whole sources (with the run's test case filter) or the
    /// given test cases, one source after the other; Cancel stops the source that is running and
    /// starts no later one.
    /// </summary>
    [ExtensionUri(ExecutorUri)]
    public class SpecRunTestExecutor : ITestExecutor
    {
        public const string ExecutorUri = "executor://specrun/testadapter";

        private IMultiSourceTestExecutor _multiSourceTestExecutor;

        public void RunTests(IEnumerable<string> sources, IRunContext runContext, IFrameworkHandle frameworkHandle)
        {
            using (var container = new TestAdapterContainerBuilder().BuildForExecution(runContext, frameworkHandle))
            {
                container.RegisterInstanceAs(new MultiAssemblyTestExecutorConfiguration { AssembliesToTest = sources });
                Run(container.Resolve<MultiAssemblyTestExecutor>());
            }
        }

        public void RunTests(IEnumerable<TestCase> tests, IRunContext runContext, IFrameworkHandle frameworkHandle)
        {
            using (var container = new TestAdapterContainerBuilder().BuildForExecution(runContext, frameworkHandle))
            {
                container.RegisterInstanceAs(new MultiTestCaseTestExecutorConfiguration { TestCasesToTest = tests });
                Run(container.Resolve<MultiTestCaseTestExecutor>());
            }
        }

        public void Cancel()
        {
            _multiSourceTestExecutor?.Cancel();
        }

        private void Run(IMultiSourceTestExecutor multiSourceTestExecutor)
        {
            _multiSourceTestExecutor = multiSourceTestExecutor;
            multiSourceTestExecutor.Run();
        }
    }
}
