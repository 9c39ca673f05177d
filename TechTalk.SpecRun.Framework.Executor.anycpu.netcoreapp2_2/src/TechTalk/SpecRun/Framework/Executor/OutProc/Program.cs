/*
 * Process entry point: enables the subfolder assembly resolver first, then passes the command-line
 * arguments unchanged to the out-of-process console app.
 */
using TechTalk.SpecRun.Framework.Executor.OutProc;

namespace TechTalk.SpecRun.Framework.Executor.OutProc
{
    static class Program
    {
        static void Main(string[] args)
        {
            SubfolderAssemblyResolver.Enable();
            OutOfProcessConsoleApp.Run(args);
        }
    }
}
