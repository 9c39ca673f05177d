using System;
using System.Diagnostics;
using System.Threading;

namespace TechTalk.SpecRun.Framework
{
    public static class DebuggerUtils
    {
        public static readonly TimeSpan DebuggerAttachTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Waits until a debugger attaches to this process, or the timeout passes; true when one
        /// is attached.
        /// </summary>
        public static bool WaitForDebuggerToAttach()
        {
            var stopwatch = Stopwatch.StartNew();
            while (!Debugger.IsAttached && stopwatch.Elapsed < DebuggerAttachTimeout)
            {
                Thread.Sleep(100);
            }

            return Debugger.IsAttached;
        }
    }
}
