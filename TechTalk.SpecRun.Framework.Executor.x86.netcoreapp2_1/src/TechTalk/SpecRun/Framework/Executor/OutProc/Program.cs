/*
 * Starts the out-of-process executor: it prints unhandled exceptions, enables subfolder assembly
 * resolution, reports its process ID, then hands the arguments to OutOfProcessConsoleApp.Run.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using TechTalk.SpecRun.Framework.Executor;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Only prints the exception; the runtime still terminates the process afterwards.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine(e.ExceptionObject.ToString());

            SubfolderAssemblyResolver.Enable();

            var pid = Process.GetCurrentProcess().Id;
            Console.WriteLine($"[OutOfProcessExecutor] Out of process executor with PID {pid} started");

            OutOfProcessConsoleApp.Run(args);
        }
    }
}
