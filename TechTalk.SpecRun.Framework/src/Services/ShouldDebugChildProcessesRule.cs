/*
 * Always answers false, so the reporting providers never append "--debug".
 */
namespace TechTalk.SpecRun.Framework.Services
{
    public class ShouldDebugChildProcessesRule : IShouldDebugChildProcessesRule
    {
        public bool ShouldDebugChildProcesses()
        {
            return false;
        }
    }
}
