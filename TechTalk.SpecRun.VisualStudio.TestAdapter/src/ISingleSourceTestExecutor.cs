/*
 * Runs one source with a filter, and stops the current run.
 */
using TechTalk.SpecRun.Framework.Filtering;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public interface ISingleSourceTestExecutor
    {
        void Run(string source, FilterItem filter);
        void Cancel();
    }
}
