/*
 * Out-of-process executor entry point: prints unhandled exceptions to the console, calls the
 * subfolder resolver's Enable, prints this process's PID, then hands the arguments to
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
            // The handler only prints the exception; it does not keep the process from
            // terminating.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                {
                    Console.WriteLine(e.ExceptionObject.ToString());
                };

            SubfolderAssemblyResolver.Enable();
            int pid = Process.GetCurrentProcess().Id;
            Console.WriteLine(string.Format("[OutOfProcessExecutor] Out of process executor with PID {0} started", pid));

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
