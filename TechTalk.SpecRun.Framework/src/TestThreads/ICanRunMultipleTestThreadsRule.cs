/*
 * Answers with a bool whether the run may use more than one test thread.
 */
namespace TechTalk.SpecRun.Framework.TestThreads
{
    public interface ICanRunMultipleTestThreadsRule
    {
        bool CanRunMultipleTestThreads();
    }
}
