/*
 * Process entry point: it prints unhandled exceptions to the console, calls
 * SubfolderAssemblyResolver.Enable, prints its own process ID, then passes the arguments to
 * OutOfProcessConsoleApp.Run.
 */
using System;
using System.Diagnostics;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Registered first, so exceptions that escape any later call, Run included, are also
            // written to standard output.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine(e.ExceptionObject.ToString());
            SubfolderAssemblyResolver.Enable();

            int pid = Process.GetCurrentProcess().Id;
            Console.WriteLine($"[OutOfProcessExecutor] Out of process executor with PID {pid} started");

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
