using System;
using System.Diagnostics;
using System.IO;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Services
{
    /// <summary>
    /// The parent process is read from /proc/&lt;pid&gt;/stat ("pid (name) state ppid ..."); where
    /// that file does not exist it is unknown. The test agent is vstest's console, which starts
    /// the test host.
    /// </summary>
    public class ProcessInfoService : IProcessInfoService
    {
        public FSharpOption<Process> GetParentProcess()
        {
            var statFile = $"/proc/{Process.GetCurrentProcess().Id}/stat";
            if (!File.Exists(statFile))
                return FSharpOption<Process>.None;

            // The name may hold spaces and parentheses, so the fields are read after its last ')'.
            var stat = File.ReadAllText(statFile);
            var parentId = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
            try
            {
                return FSharpOption<Process>.Some(Process.GetProcessById(parentId));
            }
            catch (ArgumentException)
            {
                return FSharpOption<Process>.None;
            }
        }

        public bool IsCalledByParentProcess(string parentProcessName)
        {
            var parent = GetParentProcess();
            return parent.IsSome() && string.Equals(parent.Value.ProcessName, parentProcessName, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsCalledByTestAgent() => IsCalledByParentProcess("vstest.console");
    }
}
