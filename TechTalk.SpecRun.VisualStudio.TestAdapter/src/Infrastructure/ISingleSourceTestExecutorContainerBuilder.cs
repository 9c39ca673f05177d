/*
 * Builds a dependency container for single-source execution around a given test run tracer.
 */
using BoDi;
using TechTalk.SpecRun.Framework.Logging;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure
{
    public interface ISingleSourceTestExecutorContainerBuilder
    {
        IObjectContainer Build(ITestRunTracer testRunTracer);
    }
}
