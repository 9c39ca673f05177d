using System;
using System.Diagnostics;

namespace TechTalk.SpecRun.ConsoleRunner
{
    /// <summary>
    /// Messages that tell the user or the calling tool about debugging.
    /// </summary>
    public static class SpecRunMessageUtils
    {
        public static void SendDebugReadyMessage()
        {
            Console.WriteLine("Waiting for a debugger to attach to process {0}...", Process.GetCurrentProcess().Id);
        }

        public static void SendDebugSkipMessage()
        {
            Console.WriteLine("Debugging skipped: no test thread runs in this process.");
        }
    }
}
