/*
 * Reports the current process's parent as an F# option, and whether a named parent or test agent
 * called it.
 */
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Services
{
    public interface IProcessInfoService
    {
        FSharpOption<Process> GetParentProcess();
        bool IsCalledByParentProcess(string parentProcessName);
        bool IsCalledByTestAgent();
    }
}
