using System;
using System.Diagnostics;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProc
{
    public interface IOutProcExecutorManager
    {
        IOutProcExecutorProcessInfoProvider ProcessInfoProvider { get; set; }

        /// <summary>
        /// Starts the executor program; each line it writes to its output or error goes to the
        /// action.
        /// </summary>
        Process StartExecutor(ExecutorProcessStartInfo executorProcessStartInfo, Action<string> outputAction);
    }

    /// <summary>
    /// One instance serves all test threads, so a provider set for one deployment stays in effect.
    /// </summary>
    public class OutProcExecutorManager : IOutProcExecutorManager
    {
        public OutProcExecutorManager(IOutProcExecutorProcessInfoProvider processInfoProvider)
        {
            ProcessInfoProvider = processInfoProvider;
        }

        public IOutProcExecutorProcessInfoProvider ProcessInfoProvider { get; set; }

        public Process StartExecutor(ExecutorProcessStartInfo executorProcessStartInfo, Action<string> outputAction)
        {
            var startInfo = ProcessInfoProvider.GetProcessStartInfo(executorProcessStartInfo);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            var process = new Process { StartInfo = startInfo };
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) outputAction(e.Data); };
            process.ErrorDataReceived += (sender, e) => { if (e.Data != null) outputAction(e.Data); };
            process.Start();
            // Both streams are read as they come, so the executor never blocks on a full pipe.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }
    }
}
