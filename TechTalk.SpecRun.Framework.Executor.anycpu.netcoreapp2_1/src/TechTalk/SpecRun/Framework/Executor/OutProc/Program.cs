/*
 * Starts the out-of-process executor: it logs unhandled exceptions to the console, calls
 * SubfolderAssemblyResolver.Enable, prints its PID, then passes the arguments to
 * OutOfProcessConsoleApp.Run.
 */
using System;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Registered first so that an exception thrown by any later step is still written to
            // the console.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine(e.ExceptionObject.ToString());

            SubfolderAssemblyResolver.Enable();

            var currPid = System.Diagnostics.Process.GetCurrentProcess().Id;
            Console.WriteLine($"[OutOfProcessExecutor] Out of process executor with PID {currPid} started");

            OutOfProcessConsoleApp.Run(args);
        }


    }
}
