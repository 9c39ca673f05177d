/*
 * Starts the out-of-process executor: logs unhandled exceptions to the console, enables the
 * subfolder assembly resolver, prints its process ID, then passes the arguments to
 * OutOfProcessConsoleApp.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    internal static class Program
    {
        static void Main(string[] args)
        {
            // The handler only prints the exception; it does not stop the runtime from ending the
            // process.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine(e.ExceptionObject.ToString());
            // Runs before OutOfProcessConsoleApp.Run so the resolver is registered before that
            // code executes.
            SubfolderAssemblyResolver.Enable();

            int processId = Process.GetCurrentProcess().Id;
            Console.WriteLine($"[OutOfProcessExecutor] Out of process executor with PID {processId} started");

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
