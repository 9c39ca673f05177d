/*
 * Starts the out-of-process executor: prints unhandled exceptions to the console, calls
 * SubfolderAssemblyResolver.Enable, prints its process ID, then passes the arguments to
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
            // Registered first, so an unhandled exception from any later step, including Run, is
            // printed.
            AppDomain.CurrentDomain.UnhandledException += (s,e) =>
            {
                Console.WriteLine(e.ExceptionObject.ToString());
            };
            SubfolderAssemblyResolver.Enable();

            var processId = Process.GetCurrentProcess().Id;

            Console.WriteLine($"[OutOfProcessExecutor] Out of process executor with PID {processId} started");

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
