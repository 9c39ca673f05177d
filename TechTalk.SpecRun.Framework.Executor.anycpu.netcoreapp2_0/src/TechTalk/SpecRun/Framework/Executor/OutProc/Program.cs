/*
 * Entry point for the separate executor process: it logs unhandled exceptions to the console,
 * enables subfolder assembly resolution, prints its own process ID, then passes its arguments to
 * OutOfProcessConsoleApp.Run.
 */
using System;
using System.Diagnostics;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    static class Program
    {
        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // This handler only logs the exception, and the process still terminates
                // afterwards.
                Console.WriteLine(e.ExceptionObject.ToString());
            };

            SubfolderAssemblyResolver.Enable();

            var ownProcId = Process.GetCurrentProcess().Id;
            Console.WriteLine(string.Format(
                "[OutOfProcessExecutor] Out of process executor with PID {0} started", ownProcId));

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
