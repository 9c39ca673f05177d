/*
 * Answers with a bool whether child processes should be debugged.
 */
namespace TechTalk.SpecRun.Framework.Services
{
    public interface IShouldDebugChildProcessesRule
    {
        bool ShouldDebugChildProcesses();
    }
}
