/*
 * Runs a whole test request, and stops it when cancelled.
 */
namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public interface IMultiSourceTestExecutor
    {
        void Run();
        void Cancel();
    }
}
