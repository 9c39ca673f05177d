/*
 * Starts the out-of-process executor. It prints unhandled exceptions, enables subfolder assembly
 * resolution, reports its process ID on the console, then passes the command-line arguments to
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
            // Registered first so that exceptions thrown by any later step are still printed.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                                                              {
                                                                  Console.WriteLine(e.ExceptionObject.ToString());
                                                              };

            SubfolderAssemblyResolver.Enable();
            var pid = Process.GetCurrentProcess().Id;
            Console.WriteLine(String.Format("[OutOfProcessExecutor] Out of process executor with PID {0} started", pid));
            OutOfProcessConsoleApp.Run(args);
        }
    }
}
